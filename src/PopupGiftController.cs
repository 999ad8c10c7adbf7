/*
 * Friend-selection popup whose mode is set by the sibling send and ask components, with one of
 * them enabled at a time. ListInitialized rebuilds the scroll list with one toggle entry per
 * friend. Each toggle change then updates the select-all toggle and the validate button, and
 * Selected returns the checked friends.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using wordox.game.util;
using wordox.model;
using wordox.model.dto;
using System.Collections.Generic;

[RequireComponent(typeof(PopupGiftSendController))]
[RequireComponent(typeof(PopupGiftAskController))]
public class PopupGiftController : CanvasPopupController
{
    [SerializeField]
	private FriendSelectorController _friendSelectorPrefab;

	[SerializeField]
	private ScrollRect _listScroller;

	[SerializeField]
	private Text _textNoContent;

	[SerializeField]
	private Toggle _selectAll;

	[SerializeField]
	private Button _validButton;

	private bool _userAction = true;

	/// <summary>
	/// Sets the type of the gift popup.
    /// ie. Send gift or ask for gifs.
	/// </summary>
	/// <param name="isSend">If set to <c>true</c> is send.</param>
	/// <param name="isAuto">If set to <c>true</c> is auto.</param>
	public void SetGiftType(bool isSend, bool isAuto)
	{
		PopupGiftSendController send = GetComponent<PopupGiftSendController>();
		PopupGiftAskController ask = GetComponent<PopupGiftAskController>();

		send.isAuto = ask.isAuto = isAuto;
		send.enabled = isSend;
		ask.enabled = !isSend;
	}

	public void ListInitialized(List<IFriend> data){
		// Unity treats a destroyed component as equal to null, so a list that arrives after the
		// popup is gone is ignored.
		if(this == null)
		{
			return;
		}
		if(_textNoContent != null)
		{
			_textNoContent.gameObject.SetActive(false);
		}

		// Old entries lose their toggle listeners before they are destroyed, so they no longer
		// call OnEntrySelectionChange or play the click sound.
		for(int i = _listScroller.content.transform.childCount - 1; i >= 0; --i)
		{
			GameObject child = _listScroller.content.transform.GetChild(i).gameObject;
			FriendSelectorController controller = child.GetComponent<FriendSelectorController>();
			controller.GetComponent<Toggle>().onValueChanged.RemoveAllListeners();
			Destroy(child);
		}

		// With no friends and a no-content text field, validation and select-all are disabled and
		// the enabled mode's text key, if set, is shown; without that field nothing changes.
		if(data.Count > 0)
		{
			_selectAll.interactable = true;
			foreach(IFriend friend in data)
			{
				GameObject feGameObject = GameObject.Instantiate(_friendSelectorPrefab.gameObject);
				FriendSelectorController fe = feGameObject.GetComponent<FriendSelectorController>();
				fe.data = friend;

				fe.transform.SetParent(_listScroller.content, false);
				fe.gameObject.SetActive(true);
				Toggle fet = fe.GetComponent<Toggle>();
				fet.onValueChanged.AddListener(OnEntrySelectionChange);
				fet.onValueChanged.AddListener(SoundOnToggle);
			}
		}
		else if(_textNoContent != null)
		{
			_validButton.interactable = false;
			_selectAll.isOn = false;
			_selectAll.interactable = false;

			PopupGiftSendController send = GetComponent<PopupGiftSendController>();
			PopupGiftAskController ask = GetComponent<PopupGiftAskController>();

			string key = null;
			if(send.enabled)
			{
				key = send.noContentTextKey;
			}else if(ask.enabled){
				key = ask.noContentTextKey;
			}

			if(!string.IsNullOrEmpty(key))
			{
				_textNoContent.text = LocaleUtils.Get(key);
				_textNoContent.gameObject.SetActive(true);
			}
		}
	}

	public void OnEntrySelectionChange(bool s){
		// Starts from all selected and none selected. With 3 entries and 2 checked, select-all
		// turns off and validate stays enabled; an empty list gives select-all on and validate
		// off.
		bool allSelected = true;
		bool anySelected = false;

		foreach(Transform t in _listScroller.content)
		{
			FriendSelectorController fsc = t.gameObject.GetComponent<FriendSelectorController>();
			allSelected &= fsc.selected;
			anySelected |= fsc.selected;
		}

		// _userAction stays false while _selectAll is being set, so SelectAll returns early and
		// leaves each entry's own choice alone.
		_userAction = false;
		_selectAll.isOn = allSelected;
		_validButton.interactable = anySelected;
		_userAction = true;
	}

	public List<IFriend> Selected()
	{
		List<IFriend> result = new List<IFriend>(_listScroller.content.childCount);
		foreach(Transform t in _listScroller.content)
		{
			FriendSelectorController fsc = t.gameObject.GetComponent<FriendSelectorController>();
			if(fsc.selected)
			{
				result.Add(fsc.data);
			}
		}

		return result;
	}

	public void SelectAll(bool isSelected)
	{
		if(!_userAction){
			return;
		}

		foreach(Transform t in _listScroller.content)
		{
			FriendSelectorController fsc = t.gameObject.GetComponent<FriendSelectorController>();
			fsc.selected = isSelected;
		}
	}
}
