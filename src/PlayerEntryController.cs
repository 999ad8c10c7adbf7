/*
 * Shows one player row in a scrolling list. The SetData overloads copy a friend, an opponent, a
 * stats item or raw values into a private Friend record. ApplyImmediateData then writes the name
 * and score text, and ApplyDelayedData starts loading the picture from its URL. SetData must run
 * before either apply method. The record keeps a single id whose meaning depends on isFacebook.
 */
using UnityEngine;
using UnityEngine.UI;

using wordox.model.dto;

public class PlayerEntryController : ItemInScrollableList
{
	/// <summary>
	/// This is a value type, so SetData overwrites the fields of _data in place. meScore and
	/// opponentScore matter only while hasScore is true.
	/// </summary>
	protected struct Friend
	{
		public string name;
		public string picture;
		public bool hasScore;
		public int meScore;
		public int opponentScore;
		public bool isFacebook;
		public string publicId;
	}

	#region Inspector serializable UnityEngine Object
	///////////////////////////////////////////////////////////////////////////
	///////////// Inspector serializable UnityEngine Object  //////////////////
	///////////////////////////////////////////////////////////////////////////
	[SerializeField()]
	protected RawImageLoader _friendImage;

	[SerializeField()]
	protected Text _friendName;

	[SerializeField()]
	protected Text _score;
	#endregion


	#region Private Fields
	///////////////////////////////////////////////////////////////////////////
	///////////////////////   Private Fields //////////////////////////////////
	///////////////////////////////////////////////////////////////////////////
	protected Friend _data = new Friend();
	#endregion


	#region Public model Methods
	///////////////////////////////////////////////////////////////////////////
	////////////////////////  Public model Methods ////////////////////////////
	///////////////////////////////////////////////////////////////////////////
	public void SetData(FriendDto value) {
		// Friend entries mark the stored id as a Facebook id. Earlier scores stay in the record
		// but are hidden because hasScore is false.
		_data.name = value.name;
		_data.picture = value.picture;
		_data.hasScore = false;
		_data.isFacebook = true;
		_data.publicId = value.fbid;
	}

	public void SetData(OpponentDto value) {
		_data.name = value.name;
		_data.picture = value.picture;
		_data.hasScore = false;
		_data.isFacebook = false;
		_data.publicId = value.publicId;
	}

	public void SetData(FriendsStatsListItemDto value) {
		_data.name = value.opponentName;
		_data.picture = value.opponentPictureUrl;
		_data.hasScore = true;
		_data.meScore = value.playerScore;
		_data.opponentScore = value.opponentScore;
		_data.isFacebook = false;
		_data.publicId = value.publicId;
	}

	public void SetData(string name, string pictureUrl, bool isFacebook, string publicId) {
		_data.name = name;
		_data.picture = pictureUrl;
		_data.hasScore = false;
		_data.isFacebook = isFacebook;
		_data.publicId = publicId;
	}

	public string Name {
		get {
			return _data.name;
		}
	}

	public string Picture {
		get {
			return _data.picture;
		}
	}

	/// <summary>
	/// Returns null for non-Facebook entries, so FbId and PublicId never both return the stored id.
	/// </summary>
	public string FbId {
		get {
			if (_data.isFacebook) {
				return _data.publicId;
			}
			return null;
		}
	}

	public string PublicId {
		get {
			if (!_data.isFacebook) {
				return _data.publicId;
			}
			return null;
		}
	}
	#endregion

	#region Interaction
	public override void ApplyImmediateData() {
		_friendName.text = _data.name;
		// The score label is optional. Without it, only the name is written.
		if (_score != null) {
			_score.gameObject.SetActive(_data.hasScore);
			if (_data.hasScore) {
				string format;
				// The opponent's score is printed first. The higher score is bolded, and ties bold
				// the opponent. For example, opponent 12 and me 30 gives "12 - <b>30</b>".
				if (_data.opponentScore >= _data.meScore) {
					format = "<b>{0}</b> - {1}";
				} else {
					format = "{0} - <b>{1}</b>";
				}
				_score.text = string.Format(format, _data.opponentScore, _data.meScore);
			}
		}
	}

	public override void ApplyDelayedData() {
		// Uses whatever URL the last SetData stored, which may be null or empty if the source had
		// none.
		_friendImage.LoadFromUrl(_data.picture, null); 
	}
	#endregion
}
