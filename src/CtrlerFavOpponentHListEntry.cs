/*
 * Shows one favourite opponent in a horizontal list. SetWithDto keeps the stats item, writes the
 * opponent's name and starts loading the avatar picture from its URL. A click opens the BetChoice
 * level with a friend-code parameter built from the stored item's id, name, picture and level, so
 * SetWithDto must run before any click.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;


public class CtrlerFavOpponentHListEntry : MonoBehaviour
{
	#region serialize
	[SerializeField] protected RawImageLoader _rawimgloader;
	[SerializeField] protected Text           _textOpponent;
	#endregion

	#region behavior attributes
	protected wordox.model.dto.FriendsStatsListItemDto _dto;
	#endregion


	public wordox.model.dto.FriendsStatsListItemDto Dto { get { return _dto; } }



	public void SetName(string str) {
		_textOpponent.text = str;
	}

	public string GetName() {
		return _textOpponent.text;
	}

	public void LoadAvatarFromUrl(string url) {
		// The loader is switched to its loaded-picture mode before the download starts, so the
		// fetched image is what gets displayed.
		_rawimgloader.SetDisplayMode( RawImageLoader.EDisplayMode.LOADED_PICTURE );
		_rawimgloader.LoadFromUrl(url);
	}

	public void HandleButtonClick()
	{
		WordoxAppRoot.root.switchToLevel("BetChoice", BetChoiceView.CreateInitFriendCodeParam(
			                                 _dto.publicId,
			                                 _dto.opponentName,
			                                 _dto.opponentPictureUrl,
			                                 _dto.opponentLevel,
			                                 false,
			                                 true),
			new wordox.globals.ViewConstants.LoadOption[] {});
	}

	#region pipe
	public void SetWithDto(wordox.model.dto.FriendsStatsListItemDto dto) {
		_dto = dto;
		
		SetName(       dto.opponentName );
		LoadAvatarFromUrl( dto.opponentPictureUrl );
	}
	
	#endregion
}
