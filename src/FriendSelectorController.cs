/*
 * Binds one friend entry in a scrollable list to an IFriend record. The immediate pass fills the
 * name, level and medal, and the delayed pass loads the picture from its URL.
 */
using UnityEngine;
using UnityEngine.UI;

using wordox.model;

public class FriendSelectorController : ItemInScrollableList {
	
	[SerializeField]
	private PlayerImageController _friendImageController;
    [SerializeField]
    private Text _friendName;

	[SerializeField]
	private Toggle _toggle;

	public bool selected
	{
		get
		{
			return _toggle.isOn;
		}
		set
		{
			_toggle.isOn = value;
		}
	}

	private IFriend _data;
	public IFriend data{
		get
		{
			return _data;
		}
		set
		{
			_data = value;
		}
	}

	public override void ApplyImmediateData() {
		_friendName.text = _data.name;
		// An id of -1 skips the level and medal, but ApplyDelayedData still loads that entry's
		// picture.
		if (_data.id != -1L) {
			_friendImageController.SetLevelAndMedal(data.level, data.currentMedal);
		}
	}

	public override void ApplyDelayedData() {
			_friendImageController.LoadImageFromURL(_data.picture);
	}
}
