/*
 * Loads the local player's league history from the "/league/history" endpoint and keeps it through
 * the base player-data service, with an expiration time read from the config service. Rankings for
 * individual leagues are fetched separately through the nested History cache, keyed by league id.
 * Each ranking that arrives is handed first to the caller and then to OnLeagueRankingLoaded
 * listeners. ClearData empties the ranking cache as well as the base history data.
 */
using System.Collections.Generic;
using wordox.model;
using network;
using wordox.model.dto;
using UnityEngine.Events;
using System;

public class SvcLeagueHistory : SvcPlayerDataDtoBase<SvcLeagueHistory, LeagueClientHistoryDto> {

    public SvcLeagueHistory() { }

    private const string LEAGUE_HISTORY = "/league/history";
    private const string LEAGUE_HISTORY_CHECK = "/league/history/check";
    private const string LEAGUE_RANKING = "/league/ranking";
    private const string LEAGUE_ID_PARAMETER_KEY = "leagueId";
    /// <summary>
    /// A struct field. Callers reading ElementsColors get a copy, so only code in this class can
    /// change the stored values.
    /// </summary>
    private elementsColored _elementsColors;
    public elementsColored ElementsColors { get { return _elementsColors; } }

    protected override String GetLogColor() {
        return "#00FBA5";
    }
    
    public LeagueClientRankingEvent OnLeagueRankingLoaded = new LeagueClientRankingEvent();
    /// <summary>
    /// Assigns the short codes straight to the field, not through the property, so the stored
    /// struct is updated before history is requested.
    /// </summary>
    public void InitFromCtrlPanel(UnityAction<LeagueClientHistoryDto> onDataReady, UnityAction onFailed) {
        _elementsColors.bck_caption_nav = "bcn";
        _elementsColors.txt_nav = "tn";
        _elementsColors.bck_list = "bl";
        _elementsColors.txt_list_desc = "tld";
        _elementsColors.bck_me_info = "bmi";
        _elementsColors.txt_me_info = "tmi";
        _elementsColors.txt_caption = "tc";
        GetDataNowOrLater(onDataReady, onFailed, false);
    }

    private readonly History _leaguesHistory = new History();

    /// <summary>
    /// Read from the config service on each access, so a config change takes effect without
    /// rebuilding this service.
    /// </summary>
    protected override double ExpirationTime {
        get {
            return Svc<SvcConfigManager>.Instance.LeagueHistoryRefreshTime;
        }
    }

    public bool HasHistoric
    {
        get
        {
            // True with two or more leagues, or with exactly one whose status is
            // FINISHED_AND_REWARDABLE. With a single league in any other status, or with none, it
            // is false.
            return data.leagues.Count > 1 || (data.leagues.Count > 0 && data.leagues[0].status == LeagueClientStatusDto.FINISHED_AND_REWARDABLE) ? true : false;
        }
    }

    protected override IRequest CreateRequest() {
        Dictionary<string, object> parameters = new Dictionary<string, object>();
        parameters.Add("playerId", AppContext.instance.localPlayerId);
        return Svc<SvcNetwork>.Instance.Send<LeagueClientHistoryDto, ErrorResponseDto>(LEAGUE_HISTORY, parameters,
            OnDataDtoLoaded, OnDefaultRetryError);
    }

    protected override void ClearData() {
        _leaguesHistory.ClearData();
        base.ClearData();
    }

    /// <summary>
    /// Linear scan that returns the first league with a matching id, or null if there is none.
    /// </summary>
    public LeagueClientLeagueInfoDto GetLeagueInfoById(long idLeague)
    {
        foreach (var league in data.leagues)
        {
            if(league.leagueId == idLeague)
            {
                return league;
            }
        }

        return null;
    }

    public void GetLeagueRankingInfoNowOrLater(long leagueId, UnityAction<LeagueClientRankingDto> onDataReady, UnityAction onFailed) {
        // The caller's callback runs before the event, so listeners see the data after the
        // requester has handled it.
        _leaguesHistory.GetDataNowOrLater(leagueId, data => { 
            onDataReady(data);
            OnLeagueRankingLoaded.Invoke(data);
        }, onFailed);
    }

    public void LeagueInfoError(long leagueId) {
        _leaguesHistory.ClearCachedData(leagueId);
    }

    public static void Refresh()
    {
        Svc<SvcLeagueHistory>.Instance.LoadData();
    }
    public class LeagueClientRankingEvent : UnityEvent<LeagueClientRankingDto>
    {

    }

    private class History : AdditionnalDtoWithKey<LeagueClientRankingDto, long> {
        /// <summary>
        /// Stores only rankings that are finished and rewardable. Rankings in any other status are
        /// not added to _dataStore here.
        /// </summary>
        protected override void CacheData(long key, LeagueClientRankingDto dto) {
            if (dto.status == LeagueClientStatusDto.FINISHED_AND_REWARDABLE) {
                _dataStore.Add(key, dto);
            }
        }

        /// <summary>
        /// Any error response is reduced to a call to onError with no arguments, so callers cannot
        /// see its details.
        /// </summary>
        protected override IRequest CreateRequest(long leagueId, UnityAction<LeagueClientRankingDto> onSuccess, UnityAction onError) {
            Dictionary<string, object> parameters = new Dictionary<string, object>();
            parameters.Add("playerId", AppContext.instance.localPlayerId);
            parameters.Add(LEAGUE_ID_PARAMETER_KEY, leagueId);
            return Svc<SvcNetwork>.Instance.Send<LeagueClientRankingDto, ErrorResponseDto>(LEAGUE_RANKING, parameters, data => {
                onSuccess(data);
            }, err => {
                onError();
            });
        }
    }

    public struct elementsColored
    {
        public string bck_caption_nav;
        public string txt_nav;
        public string bck_list;
        public string txt_list_desc;
        public string bck_me_info;
        public string txt_me_info;
        public string txt_caption;
    }
}
