/*
 * A list row for one coin reward. SetReward stores the reward, shows "+coins" and re-enables the
 * button, which disables itself on click. Remove triggers the removal animation and keeps an
 * optional callback. OnAnimRemovingDone then runs that callback once and destroys the row.
 */
using System;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using wordox.model.dto;

public class CtrlerListEntryReward : MonoBehaviour
{
	[SerializeField]
	private Text _textDescription;

	[SerializeField]
	private Text _textAmount;

	[SerializeField]
	private Button _btnAccept;

	private Action _onAnimRemovingDone;

	private RewardDto _reward;

	public RewardDto Reward => _reward;

	private void Awake()
	{
		_btnAccept.onClick.AddListener(delegate
		{
			_btnAccept.interactable = false;
		});
	}

	public void SetReward(RewardDto rewardDto)
	{
		_reward = rewardDto;
		_textAmount.gameObject.SetActive(value: true);
		_textAmount.text = "+" + _reward.coins;
		_btnAccept.interactable = true;
	}

	public void SetBtnAcceptHandle(UnityAction cb)
	{
		_btnAccept.onClick.AddListener(cb);
	}

	public void Remove(Action onAnimRemovingDone = null)
	{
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
		Debug.LogFormat("Destroy Entry Reward");
		UnityEngine.Object.Destroy(base.gameObject);
	}
}
