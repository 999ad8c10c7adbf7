/*
 * Shows the current league's rules text with its start and end days inserted. OnStart shows a
 * spinner and requests the rules; OnLeagueRulesObtained then marks the view initialized, hides the
 * spinner and localizes the rule with the two day descriptions.
 */
using UnityEngine;
using UnityEngine.UI;
using wordox.utils;

public class Leagues_RulesView : WordoxViewManager
{

    [SerializeField]
    private UGuiLocalize _rule;

    protected override void OnAwake()
    {
    }

    private void OnLeagueRulesObtained(wordox.model.dto.LeagueClientRulesDto leagueInfo)
    {
        setInitialized(true);
        Svc<SvcSpinner>.Instance.hideSpinner("LoadRules", true, true);

        // Both dates are turned into day descriptions by DateTimeToStringUtils.DescDay and passed
        // as the two format arguments.
        string startDate = DateTimeToStringUtils.DescDay(leagueInfo.startDate);
        string endDate = DateTimeToStringUtils.DescDay(leagueInfo.endDate);

        _rule.Localize(new object[] { startDate, endDate });
    }

    protected override void OnStart()
    {
        Svc<SvcSpinner>.Instance.showSpinner("LoadRules", true);
        // On failure the "LoadRules" spinner is hidden and the view is marked as not initialized.
        Svc<SvcLeagues>.Instance.GetCurrentLeagueRulesNowOrLater(OnLeagueRulesObtained, () =>
        {
            Svc<SvcSpinner>.Instance.hideSpinner("LoadRules", true, true);
            setInitialized(false);
        });

    }

    public void OnBackPressed()
    {
        WordoxAppRoot.root.GoBack();
    }

}
