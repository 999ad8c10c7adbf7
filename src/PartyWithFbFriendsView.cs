/*
 * Merges two friend sources into one sorted list for the friend picker: friends from the network
 * service and invitable friends from SvcInvitableFriends. Each answer sets its own flag. Only when
 * both have arrived is the list published through OnFriendListReady and the view marked
 * initialized. _AddFriend builds the sort keys that place each entry under its section header, and
 * clicks open BetChoice for the chosen friend.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using wordox.game.util;
using wordox.model;
using wordox.model.dto;

public class PartyWithFbFriendsView : WordoxViewManager
{
	[System.Serializable]
	public class FacebookFriendsDataEvent : UnityEvent<SortedList<string, FacebookFriendsScrollData>>
	{
	}

	[SerializeField]
	private GameObject _friendEntryPrefab;

	[SerializeField]
	private Text _textNoContent;

	[SerializeField]
	private InputField _searchInput;

	[SerializeField]
	private FacebookFriendsDataEvent OnFriendListReady;

	private bool _invitableLoaded;

	private bool _friendsLoaded;

	private readonly SortedList<string, FacebookFriendsScrollData> _friendsList = new SortedList<string, FacebookFriendsScrollData>();

	protected override void OnAwake()
	{
	}

	protected override void OnStart()
	{
		_invitableLoaded = (_friendsLoaded = false);
		RetrieveFriends();
	}

	public void OnEntryClick(CtrlerPlayerEntryList entry)
	{
		Debug.Log($"friend clicked : {entry.name} fbId={entry.DtoFriend.fbid}");
		application.switchToLevel("BetChoice", BetChoiceView.CreateInitFacebookParam(entry.DtoFriend));
	}

	public void OnEntryClick(FacebookFriendData entry)
	{
		Debug.Log($"friend clicked : {entry.name} fbId={entry.fbId}");
		application.switchToLevel("BetChoice", BetChoiceView.CreateInitFacebookParam(entry.fbId, entry.friendCode, entry.name, entry.pictureUrl, entry.level));
	}

	private void RetrieveFriends()
	{
		// Both requests run at once. A failed invitable request is handled as an empty answer, so
		// the list is still published.
		Svc<network.SvcNetworkServices>.Instance.GetFacebookFriends(AppContext.instance.localPlayerId, true, true, _OnFacebookGetFriendsSuccess, onResponseError);
		Svc<SvcInvitableFriends>.Instance.ForceRefreshWithPermission(_OnGotFacebookInvitableFriends, delegate
		{
			// Unity's == reports a destroyed object as null, so answers that arrive after the view
			// is gone are ignored.
			if (!(this == null))
			{
				_OnGotFacebookInvitableFriends(null);
			}
		});
	}

	private void _OnFacebookGetFriendsSuccess(FacebookFriendsResponseDto dto)
	{
		if (this == null)
		{
			return;
		}
		_friendsLoaded = true;
		if (dto == null || dto.friends == null)
		{
			Debug.LogWarning("onFacebookGetFriendsSuccess: no data");
		}
		else
		{
			int count = dto.friends.Count;
			for (int i = 0; i < count; i++)
			{
				FriendDto friendDto = dto.friends[i];
				_AddFriend(new FacebookFriendData
				{
					name = friendDto.name,
					fbId = friendDto.fbid,
					friendCode = friendDto.publicId,
					pictureUrl = friendDto.picture,
					level = friendDto.level
				});
			}
		}
		OneLoadIsFinished();
	}

	private void _OnGotFacebookInvitableFriends(List<SvcFacebook.InvitableFriend> invitableFriends)
	{
		if (this == null)
		{
			return;
		}
		_invitableLoaded = true;
		int count = 0;
		if (invitableFriends != null && (count = invitableFriends.Count) > 0)
		{
			for (int i = 0; i < count; i++)
			{
				SvcFacebook.InvitableFriend invitableFriend = invitableFriends[i];
				FacebookFriendData facebookFriendData = new FacebookFriendData();
				facebookFriendData.name = invitableFriend.name;
				facebookFriendData.fbId = invitableFriend.id;
				facebookFriendData.friendCode = null;
				facebookFriendData.pictureUrl = invitableFriend.pictureUrl;
				facebookFriendData.level = 0;
				FacebookFriendData d = facebookFriendData;
				_AddFriend(d);
			}
		}
		OneLoadIsFinished();
	}

	/// <summary>
	/// Keys make SortedList order produce sections, because a header key is a prefix of its
	/// entries' keys and sorts ahead of them. An entry whose friend code is null goes under its
	/// upper-cased initial prefixed "!", and all digit initials share "#". For example, "bob" with
	/// id 42 gets header key "!B" named "B" and entry key "!BOB42". Entries with a friend code
	/// share one header, key " ", named by the localized category text.
	/// </summary>
	private void _AddFriend(FacebookFriendData d)
	{
		if (string.IsNullOrEmpty(d.name))
		{
			return;
		}
		// The name is trimmed in place on the object passed in; a name made only of spaces is then
		// dropped by the length check.
		d.name = d.name.Trim();
		if (d.name.Length >= 1)
		{
			string key = string.Empty;
			if (d.friendCode == null)
			{
				string invitablePrefix = "!";
				string headerName = d.name.Substring(0, 1).ToUpper();
				int result = 0;
				if (int.TryParse(headerName, out result))
				{
					headerName = "#";
				}
				else
				{
					headerName = $"{d.name.Substring(0, 1).ToUpper()}";
				}
				key = $"{invitablePrefix}{headerName}";
				if (!_friendsList.ContainsKey(key))
				{
					FacebookFriendsHeaderData letterHeader = new FacebookFriendsHeaderData
					{
						name = headerName
					};
					_friendsList.Add(key, letterHeader);
				}
				key = $"{invitablePrefix}{d.name.ToUpper()}{d.fbId}";
			}
			else
			{
				string friendPrefix = " ";
				string categoryName = LocaleUtils.Get("Txt.PartyWithFbFriends.FriendsCategory");
				key = $"{friendPrefix}";
				if (!_friendsList.ContainsKey(key))
				{
					FacebookFriendsHeaderData friendsHeader = new FacebookFriendsHeaderData
					{
						name = categoryName
					};
					_friendsList.Add(key, friendsHeader);
				}
				key = $"{friendPrefix}{d.name.ToUpper()}{d.fbId}";
			}
			// The id in the key keeps equal names apart; a repeated key is logged and the first
			// entry is kept.
			if (!_friendsList.ContainsKey(key))
			{
				_friendsList.Add(key, d);
			}
			else
			{
				Debug.LogErrorFormat("Duplicate entry {0}, why ??", key);
			}
		}
	}

	private void OneLoadIsFinished()
	{
		// The no-content text and the search field are null-checked, so either may be left
		// unassigned.
		if (_friendsLoaded && _invitableLoaded)
		{
			if (_textNoContent != null)
			{
				_textNoContent.gameObject.SetActive(_friendsList.Count <= 0);
			}
			if (_searchInput != null)
			{
				_searchInput.interactable = _friendsList.Count > 0;
			}
			OnFriendListReady.Invoke(_friendsList);
			setInitialized(true);
		}
	}
}
