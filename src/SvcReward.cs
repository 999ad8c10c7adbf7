/*
 * Player-data service holding the rewards available to the player, loaded through the network
 * service and retried by the base class on error. Accepting a reward asks the server first. On
 * success it removes every local entry with that id, passes the returned reward to the caller,
 * refreshes the inventory and raises the data-changed event.
 */
using System;
using System.Collections.Generic;
using com.selrilio.core.services;
using network;
using UnityEngine;
using wordox.model.dto;

public class SvcReward : SvcPlayerDataDtoBase<SvcReward, ListRewardDto>
{
	public const string REWARD_FACEBOOK_WELCOME_GIFT = "FACEBOOK_WELCOME_GIFT";

    public List<RewardDto> GetAvailableRewards()
	{
		if (data == null || data.rewards == null)
		{
			// Before a load, callers get a new empty list rather than null.
			return new List<RewardDto>();
		}

		return data.rewards;
	}

	public int GetFacebookRewardCount()
	{

		return GetAvailableRewards().FindAll(dto => REWARD_FACEBOOK_WELCOME_GIFT.Equals(dto.type)).Count;
	}

	public void AcceptReward(long rewardId, OnSuccess<RewardDto> onSuccess) {

		Svc<SvcNetworkServices>.Instance.GetReward(rewardId, (AcceptRewardDto dto) => {
			int count = data.rewards.RemoveAll(reward => reward.id == rewardId);
			Debug.LogFormat("[AcceptReward] Remove |{0}| with id#{1}",count, rewardId);
			if(onSuccess != null) {
				onSuccess(dto.reward);
			}
			SvcPlayerInventory.Refresh();
			onPlayerDataChanged.Invoke();
		}, errorDto => {
			LogError("Error when try to accept reward#{0}. Code: {1}, msg: {2}", rewardId, errorDto.code, errorDto.message);
		});
	}

	protected override IRequest CreateRequest()
	{
		return Svc<SvcNetworkServices>.Instance.GetRewardList(
			OnDataDtoLoaded, errorDto => {
				LogError("Error when try to get reward list. Code: {0}, msg: {1}", errorDto.code, errorDto.message);
				OnDefaultRetryError(errorDto);
			});
	}
}
