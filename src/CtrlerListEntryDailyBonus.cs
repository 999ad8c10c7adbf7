/*
 * A list entry that mirrors the daily bonus service, subscribing in Awake to its state and
 * remaining time. The description text shows only in the Wait state, and the accept button is
 * clickable only in the Available state. Remove stops those updates and starts the removal
 * animation. OnAnimRemovingDone then runs the stored callback once and destroys the entry.
 */
using System;
using UniRx;
using UnityEngine;
using UnityEngine.UI;
using wordox.utils;

public class CtrlerListEntryDailyBonus : MonoBehaviour
{
	[SerializeField]
	private Text _textDescription;

	[SerializeField]
	private UGuiLocalize _localizeDescription;

	[SerializeField]
	private Text _textAmount;

	[SerializeField]
	private Button _btnAccept;

	private Action _onAnimRemovingDone;

	private IDisposable _stateStream;

	private IDisposable _remainingTimeStream;

	private CompositeDisposable _compositeDisposable;

	public void Awake()
	{
		// This listener is registered in Awake, ahead of any handler added through
		// SetBtnAcceptHandle, and disables the button so a second click cannot fire during a
		// request.
		_btnAccept.onClick.AddListener(delegate
		{
			_btnAccept.interactable = false;
		});
		_compositeDisposable = new CompositeDisposable();
		// Both subscriptions go into one composite so they can be cleared together by Remove or
		// OnDestroy.
		SvcDailyBonus.Instance.State.Subscribe(_OnDailyBonusStateChange).AddTo(_compositeDisposable);
		SvcDailyBonus.Instance.RemainingTime.Subscribe(_OnRemainingTimeChange).AddTo(_compositeDisposable);
	}

	public void OnDestroy()
	{
		if (_compositeDisposable != null)
		{
			_compositeDisposable.Dispose();
		}
		_compositeDisposable = null;
	}

	public void SetNoGain()
	{
		_textAmount.gameObject.SetActive(value: false);
	}

	public void SetCoinsGain(int coins)
	{
		_textAmount.gameObject.SetActive(value: true);
		_textAmount.text = $"+{coins}";
	}

	public void SetBtnAcceptHandle(UnityEngine.Events.UnityAction cb)
	{
		_btnAccept.onClick.AddListener(cb);
	}

	public void Remove(Action onAnimRemovingDone = null)
	{
		if (_compositeDisposable != null)
		{
			// Clear disposes the subscriptions but leaves the composite usable, so state changes
			// stop toggling the button while the entry animates out.
			_compositeDisposable.Clear();
		}
		_onAnimRemovingDone = onAnimRemovingDone;
		GetComponent<Animator>().SetTrigger("isRemoving");
	}

	public void OnAnimRemovingDone()
	{
		if (_onAnimRemovingDone != null)
		{
			_onAnimRemovingDone();
			_onAnimRemovingDone = null;
		}
		UnityEngine.Object.Destroy(base.gameObject);
	}

	private void _OnDailyBonusStateChange(DailyBonusState dailyBonusState)
	{
		if (_textDescription != null)
		{
			_textDescription.gameObject.SetActive(DailyBonusState.Wait.Equals(dailyBonusState));
		}
		if (_btnAccept != null)
		{
			_btnAccept.interactable = DailyBonusState.Available.Equals(dailyBonusState);
		}
	}

	private void _OnRemainingTimeChange(long remainingTime)
	{
		if (!(_localizeDescription == null))
		{
			string arg = DateTimeToStringUtils.DescTimer(remainingTime);
			// The formatted remaining time is passed to the localizer as its argument.
			_localizeDescription.Localize(arg);
		}
	}
}
