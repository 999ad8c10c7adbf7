/*
 * Lists the rewards of the current league. OnStart shows a spinner and asks the leagues service
 * for the rewards, and OnDataObtained builds one entry per reward range under the scrolled
 * content. On failure the spinner is hidden and the view is marked as not initialized.
 */
using System.Collections.Generic;
using UnityEngine;
using wordox.model.dto;
using wordox.services;

public class Leagues_RewardsView : WordoxViewManager
{
    private long _currentLeague;

    [SerializeField]
    private GameObject _rewardEntryPrefab;

    [SerializeField]
    private RectTransform _scrolledTransform;

    private List<Leagues_RewardsEntry> _rewardsEntries;

    protected override void OnAwake()
    {
    }

    protected override void OnStart()
    {
        // The LoadRewards spinner key is hidden on both the success path and the failure path.
        Svc<SvcSpinner>.Instance.showSpinner("LoadRewards", true);
        Svc<SvcLeagues>.Instance.GetCurrentLeagueRewardsNowOrLater(OnDataObtained, () =>
        {
            Svc<SvcSpinner>.Instance.hideSpinner("LoadRewards", true, true);
            setInitialized(false);
        });
    }

    //Create one entry per reward range, the last one without separator
    private void OnDataObtained(LeagueClientRewardsDto oRewards)
    {
        // A new list is created on every call, so entries from an earlier call are no longer
        // tracked.
        _rewardsEntries = new List<Leagues_RewardsEntry>();
        int count = oRewards.rewards.Count;
        for (int i = 0; i < count; i++)
        {
            var reward = oRewards.rewards[i];
            Leagues_RewardsEntry entry = Instantiate(_rewardEntryPrefab).GetComponent<Leagues_RewardsEntry>();
            entry.transform.SetParent(_scrolledTransform, false);
            // i == count - 1 marks the last range, whose separator is hidden; with no rewards, no
            // entry is built.
            entry.setRewardsEntry(reward.startRanking, reward.endRanking, reward.nbCoins, reward.nbJoker, i == count - 1);
            _rewardsEntries.Add(entry);
        }
        setInitialized(true);
        Svc<SvcSpinner>.Instance.hideSpinner("LoadRewards", true, true);
    }

    public void OnBackPressed()
    {
        WordoxAppRoot.root.GoBack();
    }
}
