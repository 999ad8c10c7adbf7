/*
 * A list row for one received gift. SetWithDto stores the message, localizes the sender name,
 * loads the sender's picture and picks the currency. A non-zero coins value shows the wox icon
 * with "+coins"; otherwise the joker icon shows "+jokers", so coins 0 and jokers 3 display "+3"
 * with the joker icon. The row starts in accept mode. Remove triggers the removal animation, and
 * OnAnmRemovingDone destroys the row and notifies subscribers.
 */
using System;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using wordox.model.dto;

public class CtrlerListEntryGift : MonoBehaviour
{
	public enum DisplayMode
	{
		DEFAULT_BY_COLOR,
		LOADED_PICTURE,
		UNKNOW
	}

	[SerializeField]
	protected Text _textGiftSource;

	[SerializeField]
	protected Text _textGiftAmount;

	[SerializeField]
	protected Image _imgGiftTypeJoker;

	[SerializeField]
	protected Image _imgGiftTypeWox;

	[SerializeField]
	protected Button _btnAccept;

	[SerializeField]
	protected GameObject _goRtGiftDetails;

	[SerializeField]
	protected PlayerImageController _playerImage;

	protected CtrlerListEntryGift.DisplayMode _displayMode = CtrlerListEntryGift.DisplayMode.UNKNOW;

	protected GiftMessageDto _dto;

	protected bool _loadedPicture;

	protected string _url;

	protected int _tryCount;

	protected bool _needReload;

	/// <summary>
	/// Initialized with an empty delegate so the event can be raised without subscribers.
	/// </summary>
	public event Action onAnmRemovingDone = delegate
	{
	};

	public GiftMessageDto Dto => _dto;

	public string TextGiftSource
	{
		get
		{
			return _textGiftSource.text;
		}
		set
		{
			_textGiftSource.text = value;
		}
	}

	public string TextGiftAmount
	{
		get
		{
			return _textGiftAmount.text;
		}
		set
		{
			_textGiftAmount.text = value;
		}
	}

	public void SetWoxOrJokerType(bool isWoxType)
	{
		_imgGiftTypeWox.gameObject.SetActive(isWoxType);
		_imgGiftTypeJoker.gameObject.SetActive(!isWoxType);
	}

	public void SetAcceptOrReward(bool isAccept)
	{
		_btnAccept.gameObject.SetActive(isAccept);
		// The accept button and the details block are mutually exclusive.
		_goRtGiftDetails.SetActive(!isAccept);
	}

	public void SetWithDto(GiftMessageDto dto)
	{
		_dto = dto;
		_textGiftSource.GetComponent<UGuiLocalize>().Localize(dto.senderName);
		_playerImage.SetWithDto(dto);
		if (dto.coins != 0)
		{
			SetWoxOrJokerType(isWoxType: true);
			TextGiftAmount = "+" + dto.coins;
		}
		else
		{
			SetWoxOrJokerType(isWoxType: false);
			TextGiftAmount = "+" + dto.jokers;
		}
		SetAcceptOrReward(isAccept: true);
	}

	public void SetBtnAcceptHandle(UnityAction cb)
	{
		_btnAccept.onClick.AddListener(cb);
	}

	public void Remove()
	{
		GetComponent<Animator>().SetTrigger("isRemoving");
	}

	public void OnAnmRemovingDone()
	{
		// Unity delays Object.Destroy until the end of the frame, so handlers of the event still
		// find the object alive.
		UnityEngine.Object.Destroy(base.gameObject);
		onAnmRemovingDone();
	}

	public void SwitchOffAllSubAnimator()
	{
		// Only the animators under each direct child are disabled, including inactive ones; an
		// Animator on the row's own object is left running.
		foreach (Transform item in base.transform)
		{
			Animator[] componentsInChildren = item.GetComponentsInChildren<Animator>(includeInactive: true);
			Animator[] array = componentsInChildren;
			foreach (Animator animator in array)
			{
				animator.enabled = false;
			}
		}
	}
}
