/*
 * Keeps the local player's league status from the server and stores end-of-league rewards and
 * level-change details in user preferences so popups can show them later. CreateRequest sends the
 * status request. Its callback writes those stored values, sets the league-end and reward-wait
 * timers, picks the league skin and starts downloading it, then hands the dto to OnDataDtoLoaded.
 * CheckEndOfLeague reads the stored flags, shows one popup and clears the flags. FixedUpdate polls
 * the reward-wait timer and reloads when it expires. LeagueRankingLoaded updates rank and zone
 * from ranking lists, and the nested Rules and Rewards helpers fetch per-league data by league id.
 */
using network;
using System.Collections.Generic;
using UnityEngine;
using System.Collections;
using System;
using wordox.globals;
using wordox.model.dto;
using wordox.utils;
using com.selrilio.core.services;
using com.selrilio.core.preferences;
using UnityEngine.Events;
using wordox.model;

/// <summary>
/// The cached status lives in the inherited data field, and LoadData, OnDataDtoLoaded and
/// FixedUpdate come from the base class typed on LeagueClientPlayerStatusDto.
/// </summary>
public class SvcLeagues : SvcPlayerDataDtoBase<SvcLeagues, LeagueClientPlayerStatusDto>
{

    private const string LEAGUE_CURRENTSTATUS = "/league/player/status";
    private const string LEAGUE_RULES = "/league/rules";
    private const string LEAGUE_REWARDS = "/league/rewards";
    /// <summary>
    /// Request parameter name shared by the nested Rules and Rewards helpers to pass the league id.
    /// </summary>
    private const string LEAGUE_ID_PARAMETER_KEY = "leagueId";

	private const string DEFAULT_SKIN_PATH = "AssetBundle/Skins/DefaultAllLanguage";

    /// <summary>
    /// Helpers for per-league rules and rewards; ClearData empties both before the base clears the
    /// status.
    /// </summary>
    private readonly Rules _leaguesRules = new Rules();
    private readonly Rewards _leaguesRewards = new Rewards();

    /// <summary>
    /// Local clock time when the league ends, computed in the status callback; a default DateTime
    /// means unknown.
    /// </summary>
    private System.DateTime _endDateLeague;
    private System.DateTime _startDateLeague;
    /// <summary>
    /// Local clock time after which FixedUpdate reloads status to pick up pending rewards.
    /// </summary>
    private System.DateTime _waitRewardsTime;
    private IRequest _leagueRewardsRequest;
    private IRequest _leagueRulesRequest;

    /// <summary>
    /// Becomes true only in DownloadCurrentSkin after the skin is ready. Cleared on logout and by
    /// EndDateLeague once the end date passes.
    /// </summary>
    private bool _hasCurrentLeague;
    /// <summary>
    /// Guards FixedUpdate: _waitRewardsTime defaults to DateTime.MinValue, which is always in the
    /// past, so this flag decides whether the timer is live.
    /// </summary>
    private bool _waitRewards;

    /// <summary>
    /// Tutorial popup instance, created lazily by ShowTuto and destroyed by HideTuto.
    /// </summary>
    private GameObject _tutoView;

    /// <summary>
    /// Preference keys for values that must outlive this service instance. They are read and
    /// written through static properties, so CheckEndOfLeague can run after the status callback has
    /// finished.
    /// </summary>
    private static string HAS_REWARDS_KEY = "hasRewards";
    private static string REWARDS_RANK_KEY = "rewardsRankKey";
    private static string REWARDS_POOL_KEY = "rewardsPoolKey";
    private static string REWARDS_COINS_KEY = "rewardsCoinsKey";
    private static string REWARDS_JOKERS_KEY = "rewardsJokersKey";
    private static string REWARDS_SCORE_KEY = "rewardsScoreKey";
    private static string REWARDS_IDLEAGUE_KEY = "rewardsIdLeague";
    private static string REWARDS_LEVELLEAGUE_KEY = "rewardsLevelLeague";
    private static string REWARDS_DIRECTION_KEY = "rewardsDirection";
    private static string BE_ABSENT_KEY = "beLeagueAbsent";
    private static string ABS_LASTLEVEL_KEY = "absLastLevel";
    private static string ABS_NEXTLEVEL_KEY = "absNextLevel";
    private static string REWARDS_CUP_KEY = "rewardsCup";

    /// <summary>
    /// The skin name and url are kept so the same asset can be unloaded later by ResetWaitRewards
    /// and OnApplicationQuit.
    /// </summary>
    private SkinLeague _currentskin;
    private string _urlCurrentSkin;
    private string _nameCurrentSkin;
    private string _jsonCurrentSkin;

    /// <summary>
    /// Subscribes to ranking loads so rank and zone can be refreshed between status requests.
    /// </summary>
    protected override void OnLoggedIn(Player player)
    {
        base.OnLoggedIn(player);
        Svc<SvcLeagueHistory>.Instance.OnLeagueRankingLoaded.AddListener(LeagueRankingLoaded);
    }

    /// <summary>
    /// Only the has-rewards flag is cleared on logout; the stored reward and absence values stay in
    /// preferences until ResetRewards, ResetBeAbsent or ResetAbsentData runs.
    /// </summary>
    protected override void OnLoggedOut()
    {
        Svc<SvcLeagueHistory>.Instance.OnLeagueRankingLoaded.RemoveListener(LeagueRankingLoaded);
        ResetHasRewarded();
        base.OnLoggedOut();
        _hasCurrentLeague = false;
        _endDateLeague = new System.DateTime();
        _startDateLeague = new System.DateTime();
        _waitRewardsTime = new System.DateTime();
    }

    /// <summary>
    /// Updates the cached rank and zone only when the ranking belongs to the current league and is
    /// newer, meaning its remainingTime is smaller than the cached one.
    /// </summary>
    private void LeagueRankingLoaded(LeagueClientRankingDto historyData)
    {
        if (historyData != null && data != null && data.remainingTime > historyData.remainingTime && historyData.leagueId == data.currentLeagueId)
        {
            // Find returns null when the local player is not in the ranking list, and the cached
            // rank and zone are then kept.
            LeagueClientPlayerRankDto playerRank = historyData.ranking.Find(lcpr => lcpr.publicId == AppContext.instance.localPlayer.publicId);
            if (playerRank == null)
            {
                return;
            }
            data.rank = playerRank.rank;

            // Promotion is tested first, so it wins if the two ranges overlap. Example with
            // maxPlayers 30, nbRankPromoted 3 and nbRankRelegate 5: ranks 1–3 are PROMOTION, 26–30
            // are RELEGATION, and 4–25 are STAY.
            if (data.rank <= historyData.rules.nbRankPromoted)
            {
                data.leagueZone = LeagueZoneDto.PROMOTION;
            }
            else if (data.rank > historyData.rules.maxPlayers - historyData.rules.nbRankRelegate)
            {
                data.leagueZone = LeagueZoneDto.RELEGATION;
            }
            else
            {
                data.leagueZone = LeagueZoneDto.STAY;
            }
        }
    }

    /// <summary>
    /// Stored as "1" or "0". A missing value or any other string reads as false.
    /// </summary>
    public static bool HAS_REWARDS_TO_SHOW
    {
        get
        {
            bool ret = false;
            UserPreferenceService prefsvc = ServiceRepository.GetService<UserPreferenceService>(true);
            string boolint = prefsvc.LoadValue(HAS_REWARDS_KEY);
            if (boolint != null)
            {
                ret = boolint.Equals("1");
            }

            return ret;
        }
        private set
        {
            UserPreferenceService prefsvc = ServiceRepository.GetService<UserPreferenceService>(true);
            prefsvc.SaveValue(HAS_REWARDS_KEY, value ? "1" : "0");
        }
    }

    /// <summary>
    /// A missing key gives 0. int.TryParse also leaves 0 for a value it cannot parse, so a garbled
    /// entry reads as rank 0, which CheckEndOfLeague treats as nothing to show.
    /// </summary>
    public static int REWARDS_RANK
    {
        get
        {
            int ret = 0;
            UserPreferenceService prefsvc = ServiceRepository.GetService<UserPreferenceService>(true);
            string receivedrank = prefsvc.LoadValue(REWARDS_RANK_KEY);
            if (receivedrank != null)
            {
                int.TryParse(receivedrank, out ret);
            }

            return ret;
        }
        private set
        {
            UserPreferenceService prefsvc = ServiceRepository.GetService<UserPreferenceService>(true);
            prefsvc.SaveValue(REWARDS_RANK_KEY, value.ToString());
        }
    }

    /// <summary>
    /// Same storage pattern as REWARDS_RANK, with 0 when missing or unparsable.
    /// </summary>
    public static int REWARDS_POOL
    {
        get
        {
            int ret = 0;
            UserPreferenceService prefsvc = ServiceRepository.GetService<UserPreferenceService>(true);
            string receivedpool = prefsvc.LoadValue(REWARDS_POOL_KEY);
            if (receivedpool != null)
            {
                int.TryParse(receivedpool, out ret);
            }

            return ret;
        }
        private set
        {
            UserPreferenceService prefsvc = ServiceRepository.GetService<UserPreferenceService>(true);
            prefsvc.SaveValue(REWARDS_POOL_KEY, value.ToString());
        }
    }

    /// <summary>
    /// Same storage pattern as REWARDS_RANK.
    /// </summary>
    public static int REWARDS_COINS
    {
        get
        {
            int ret = 0;
            UserPreferenceService prefsvc = ServiceRepository.GetService<UserPreferenceService>(true);
            string receivedcoins = prefsvc.LoadValue(REWARDS_COINS_KEY);
            if (receivedcoins != null)
            {
                int.TryParse(receivedcoins, out ret);
            }

            return ret;
        }
        private set
        {
            UserPreferenceService prefsvc = ServiceRepository.GetService<UserPreferenceService>(true);
            prefsvc.SaveValue(REWARDS_COINS_KEY, value.ToString());
        }
    }

    /// <summary>
    /// Same storage pattern as REWARDS_RANK.
    /// </summary>
    public static int REWARDS_JOKERS
    {
        get
        {
            int ret = 0;
            UserPreferenceService prefsvc = ServiceRepository.GetService<UserPreferenceService>(true);
            string receivedjokers = prefsvc.LoadValue(REWARDS_JOKERS_KEY);
            if (receivedjokers != null)
            {
                int.TryParse(receivedjokers, out ret);
            }

            return ret;
        }
        private set
        {
            UserPreferenceService prefsvc = ServiceRepository.GetService<UserPreferenceService>(true);
            prefsvc.SaveValue(REWARDS_JOKERS_KEY, value.ToString());
        }
    }

    /// <summary>
    /// Returns true only when it opened a popup. It needs player stats because every popup receives
    /// the player's level. At most one popup is chosen, in this order: rewards with a level change,
    /// rewards alone, then level change alone.
    /// </summary>
    public bool CheckEndOfLeague()
    {
        if (!Svc<SvcPlayerStats>.Instance.IsAvailable)
        {
            return false;
        }
        else
        {
            //Affiche popup si reward
            if (BE_ABSENT_TO_SHOW && HAS_REWARDS_TO_SHOW)
            {
                // A rank of 0 means no stored reward, so nothing is shown and both flags stay set.
                if (REWARDS_RANK > 0)
                {
                    Svc<SvcPopup>.Instance.ShowLeagueEndOfLeaguePopup(
                        delegate ()
                        {
                            // Stored values are wiped only when the popup is closed.
                            Svc<SvcPopup>.Instance.CloseLeagueEndOfLeaguePopup();
                            ResetRewards();
                            ResetBeAbsent();
                        },
                        Svc<SvcPlayerStats>.Instance.data.level,
                        REWARDS_RANK,
                        REWARDS_POOL,
                        REWARDS_COINS,
                        REWARDS_JOKERS,
                        REWARDS_LEVELLEAGUE,
                        (int)ABS_NEXTLEVEL);
                    // Flags are cleared as soon as the popup opens, so another call while it is
                    // still open does not show it again.
                    ResetHasRewarded();
                    ResetBeAbsent();
                    return true;
                }
                else
                {
                    return false;
                }
            }
            else if (HAS_REWARDS_TO_SHOW)
            {
                if (REWARDS_RANK > 0)
                {
                    PopupEndOfLeagueController.EndOfLeagueType ending;
                    // Rank 1 is always CHAMPION whatever the direction. Otherwise the sign of
                    // REWARDS_DIRECTION decides: with level 3 and nextLevel 4 the direction is 1,
                    // giving PROMOTION; with nextLevel 2 it is -1, giving RELEGATION; with the
                    // same level it is MAINTAIN.
                    if (REWARDS_RANK == 1)
                    {
                        ending = PopupEndOfLeagueController.EndOfLeagueType.CHAMPION;
                    }
                    else if (REWARDS_DIRECTION > 0)
                    {
                        ending = PopupEndOfLeagueController.EndOfLeagueType.PROMOTION;
                    }
                    else if (REWARDS_DIRECTION < 0)
                    {
                        ending = PopupEndOfLeagueController.EndOfLeagueType.RELEGATION;
                    }
                    else
                    {
                        ending = PopupEndOfLeagueController.EndOfLeagueType.MAINTAIN;
                    }

                    Svc<SvcPopup>.Instance.ShowLeagueEndOfLeaguePopup(
                        delegate ()
                        {
                            Svc<SvcPopup>.Instance.CloseLeagueEndOfLeaguePopup();
                            // Closing this popup resets only reward data; absence flags are not
                            // involved on this path.
                            ResetRewards();
                        },
                        Svc<SvcPlayerStats>.Instance.data.level,
                        REWARDS_LEVELLEAGUE,
                        REWARDS_RANK,
                        REWARDS_POOL,
                        REWARDS_COINS,
                        REWARDS_JOKERS,
                        ending);
                    ResetHasRewarded();
                    return true;
                }
                else
                {
                    return false;
                }
            }
            //Affiche popup si absence
            else if (BE_ABSENT_TO_SHOW)
            {
                // Level-change-only popup. The stored long levels are narrowed to int for the
                // popup call.
                Svc<SvcPopup>.Instance.ShowLeagueEndOfLeaguePopup(
                        delegate ()
                        {
                            Svc<SvcPopup>.Instance.CloseLeagueEndOfLeaguePopup();
                            ResetBeAbsent();
                        },
                        Svc<SvcPlayerStats>.Instance.data.level,
                        (int)ABS_LASTLEVEL,
                        (int)ABS_NEXTLEVEL);
                ResetBeAbsent();
                return true;
            }
            else
            {
                return false;
            }
        }
    }

    /// <summary>
    /// Same storage pattern as REWARDS_RANK.
    /// </summary>
    public static int REWARDS_SCORE
    {
        get
        {
            int ret = 0;
            UserPreferenceService prefsvc = ServiceRepository.GetService<UserPreferenceService>(true);
            string receivedscore = prefsvc.LoadValue(REWARDS_SCORE_KEY);
            if (receivedscore != null)
            {
                int.TryParse(receivedscore, out ret);
            }

            return ret;
        }
        private set
        {
            UserPreferenceService prefsvc = ServiceRepository.GetService<UserPreferenceService>(true);
            prefsvc.SaveValue(REWARDS_SCORE_KEY, value.ToString());
        }
    }

    /// <summary>
    /// A missing key reads as 0, while ResetRewards stores -1.
    /// </summary>
    public static long REWARDS_IDLEAGUE
    {
        get
        {
            long ret = 0;
            UserPreferenceService prefsvc = ServiceRepository.GetService<UserPreferenceService>(true);
            string receivedp = prefsvc.LoadValue(REWARDS_IDLEAGUE_KEY);
            if (receivedp != null)
            {
                long.TryParse(receivedp, out ret);
            }

            return ret;
        }
        private set
        {
            UserPreferenceService prefsvc = ServiceRepository.GetService<UserPreferenceService>(true);
            prefsvc.SaveValue(REWARDS_IDLEAGUE_KEY, value.ToString());
        }
    }

    public static int REWARDS_LEVELLEAGUE
    {
        get
        {
            int ret = 0;
            UserPreferenceService prefsvc = ServiceRepository.GetService<UserPreferenceService>(true);
            string receivedp = prefsvc.LoadValue(REWARDS_LEVELLEAGUE_KEY);
            if (receivedp != null)
            {
                int.TryParse(receivedp, out ret);
            }

            return ret;
        }
        private set
        {
            UserPreferenceService prefsvc = ServiceRepository.GetService<UserPreferenceService>(true);
            prefsvc.SaveValue(REWARDS_LEVELLEAGUE_KEY, value.ToString());
        }
    }

    /// <summary>
    /// Sign of the level move computed in the status callback: positive when nextLevel is above
    /// level, negative when below, 0 when unchanged.
    /// </summary>
    public static long REWARDS_DIRECTION
    {
        get
        {
            long ret = 0;
            UserPreferenceService prefsvc = ServiceRepository.GetService<UserPreferenceService>(true);
            string receivedp = prefsvc.LoadValue(REWARDS_DIRECTION_KEY);
            if (receivedp != null)
            {
                long.TryParse(receivedp, out ret);
            }

            return ret;
        }
        private set
        {
            UserPreferenceService prefsvc = ServiceRepository.GetService<UserPreferenceService>(true);
            prefsvc.SaveValue(REWARDS_DIRECTION_KEY, value.ToString());
        }
    }

    /// <summary>
    /// Private, so only this class can read or change the level-change popup flag; encoded as "1"
    /// or "0" like HAS_REWARDS_TO_SHOW.
    /// </summary>
    private static bool BE_ABSENT_TO_SHOW
    {
        get
        {
            bool ret = false;
            UserPreferenceService prefsvc = ServiceRepository.GetService<UserPreferenceService>(true);
            string boolint = prefsvc.LoadValue(BE_ABSENT_KEY);
            if (boolint != null)
            {
                ret = boolint.Equals("1");
            }

            return ret;
        }
        set
        {
            UserPreferenceService prefsvc = ServiceRepository.GetService<UserPreferenceService>(true);
            prefsvc.SaveValue(BE_ABSENT_KEY, value ? "1" : "0");
        }
    }

    /// <summary>
    /// Level before a league level change, stored as long and cast to int when shown.
    /// </summary>
    public static long ABS_LASTLEVEL
    {
        get
        {
            long ret = 0;
            UserPreferenceService prefsvc = ServiceRepository.GetService<UserPreferenceService>(true);
            string receivedp = prefsvc.LoadValue(ABS_LASTLEVEL_KEY);
            if (receivedp != null)
            {
                long.TryParse(receivedp, out ret);
            }

            return ret;
        }
        private set
        {
            UserPreferenceService prefsvc = ServiceRepository.GetService<UserPreferenceService>(true);
            prefsvc.SaveValue(ABS_LASTLEVEL_KEY, value.ToString());
        }
    }

    /// <summary>
    /// Level after a league level change.
    /// </summary>
    public static long ABS_NEXTLEVEL
    {
        get
        {
            long ret = 0;
            UserPreferenceService prefsvc = ServiceRepository.GetService<UserPreferenceService>(true);
            string receivedp = prefsvc.LoadValue(ABS_NEXTLEVEL_KEY);
            if (receivedp != null)
            {
                long.TryParse(receivedp, out ret);
            }

            return ret;
        }
        private set
        {
            UserPreferenceService prefsvc = ServiceRepository.GetService<UserPreferenceService>(true);
            prefsvc.SaveValue(ABS_NEXTLEVEL_KEY, value.ToString());
        }
    }

    /// <summary>
    /// Localization key built from the current level; level 2 gives "Txt.League.Level.2".
    /// </summary>
    public string LevelLabelKey
    {
        get
        {
            if (data == null)
                return "Txt.League.Level.None";
            else return "Txt.League.Level." + data.level;
        }
    }

    /// <summary>
    /// Uses the finished league's level, falling back to the None key when there is no finished
    /// league.
    /// </summary>
    public string OldLevelLabelKey
    {
        get
        {
            if (data == null || data.finishedDto == null)
                return "Txt.League.Level.None";
            else return "Txt.League.Level." + data.finishedDto.level;
        }
    }

    /// <summary>
    /// Unlike the two keys above, returns null rather than a None key when no status is loaded.
    /// </summary>
    public string LevelShotLabelKey
    {
        get
        {
            if (data == null)
                return null;
            else return "Txt.League.Level.Short." + data.level;
        }
    }

    /// <summary>
    /// Closing the presentation popup also moves to the Leagues_Main level.
    /// </summary>
    public void ShowLeaguePresentation()
    {
        Svc<SvcPopup>.Instance.ShowLeaguePresentationPopup(delegate ()
        {
            Svc<SvcPopup>.Instance.CloseLeaguePresentationPopup();
            WordoxAppRoot.root.switchToLevel("Leagues_Main");
        });
    }

    /// <summary>
    /// Defaults to -1 when the key is missing, but a stored value that cannot be parsed reads as 0,
    /// because int.TryParse overwrites the out value on failure.
    /// </summary>
    public static int REWARDS_CUP
    {
        get
        {
            int ret = -1;
            UserPreferenceService prefsvc = ServiceRepository.GetService<UserPreferenceService>(true);
            string receivedcup = prefsvc.LoadValue(REWARDS_CUP_KEY);
            if (receivedcup != null)
            {
                int.TryParse(receivedcup, out ret);
            }

            return ret;
        }
        private set
        {
            UserPreferenceService prefsvc = ServiceRepository.GetService<UserPreferenceService>(true);
            prefsvc.SaveValue(REWARDS_CUP_KEY, value.ToString());
        }
    }

    /// <summary>
    /// The prefab is created once and reparented under the ProfileContainer on every call. The back
    /// button is wired to HideTuto under the TutoLeague layer.
    /// </summary>
    public void ShowTuto()
    {
        if (_tutoView == null)
        {
            _tutoView = (GameObject)Instantiate(Resources.Load("prefabs/Popups/LeaguesPresentation"));
        }

        _tutoView.transform.SetParent(GameObject.FindGameObjectWithTag("ProfileContainer").transform, false);
        Svc<SvcBackButton>.Instance.AddActionToLayer(Svc<SvcLeagues>.Instance.HideTuto, "TutoLeague");
    }

    /// <summary>
    /// Always switches to Leagues_Main; the back-button layer is cleaned up only when a tutorial
    /// view exists.
    /// </summary>
    public void HideTuto()
    {
        WordoxAppRoot.root.switchToLevel("Leagues_Main");
        if (_tutoView != null)
        {
            Destroy(_tutoView);
            _tutoView = null;
            Svc<SvcBackButton>.Instance.RemoveActionFromLayer(Svc<SvcLeagues>.Instance.HideTuto, "TutoLeague");
            Svc<SvcBackButton>.Instance.RemoveLayer("TutoLeague");
        }
    }
        
    /// <summary>
    /// Builds the status request for the local player. The success callback persists rewards and
    /// absence data, sets timers and the skin, and only then calls OnDataDtoLoaded.
    /// </summary>
    protected override IRequest CreateRequest()
    {
        Dictionary<string, object> parameters = new Dictionary<string, object>();
        parameters.Add("playerId", AppContext.instance.localPlayerId);

        return Svc<SvcNetwork>.Instance.Send<LeagueClientPlayerStatusDto, ErrorResponseDto>(
            LEAGUE_CURRENTSTATUS,
            parameters,
            delegate (LeagueClientPlayerStatusDto dto)
            {
                bool mustSave = false;
                // A differing last and next level is recorded for the level-change popup; the flag
                // is raised only after both levels are stored.
                if (dto.levelEvolve != null && dto.levelEvolve.lastLevel != dto.levelEvolve.nextLevel && dto.levelEvolve.lastLevel != dto.levelEvolve.nextLevel)
                {
                    ABS_LASTLEVEL = dto.levelEvolve.lastLevel;
                    ABS_NEXTLEVEL = dto.levelEvolve.nextLevel;
                    BE_ABSENT_TO_SHOW = true;
                }

                // Reward details are copied into preferences. Coins and jokers are overwritten
                // only when a reward object is present; otherwise earlier stored values remain.
                if (dto.finishedDto != null && dto.finishedDto.status == LeagueClientStatusDto.FINISHED_AND_REWARDABLE)
                {
                    REWARDS_RANK = dto.finishedDto.playerRank.rank;
                    REWARDS_IDLEAGUE = dto.finishedDto.leagueId;
                    if (dto.finishedDto.reward != null)
                    {
                        REWARDS_COINS = dto.finishedDto.reward.nbCoins;
                        REWARDS_JOKERS = dto.finishedDto.reward.nbJoker;
                    }
                    REWARDS_SCORE = dto.finishedDto.playerRank.score;
                    REWARDS_LEVELLEAGUE = dto.finishedDto.level;
                    // The pool size comes from config, not from the dto.
                    REWARDS_POOL = Svc<SvcConfigManager>.Instance.LeaguesPoolMaxNumber;
                    REWARDS_DIRECTION = -(dto.finishedDto.level - dto.finishedDto.nextLevel);
                    // Any pending wait state is cleared, and the skin unloaded, before the rewards
                    // flag is raised.
                    ResetWaitRewards();
                    HAS_REWARDS_TO_SHOW = true;
                }
                else if (dto.finishedDto != null && dto.finishedDto.status == LeagueClientStatusDto.WAIT_REWARDS)
                {
                    _waitRewards = true;
                    _waitRewardsTime = DateTime.Now;
                    // The remaining time is treated as milliseconds: one millisecond is 10,000
                    // ticks of 100 ns, so 90,000 ms becomes 900,000,000 ticks, which is 90 seconds
                    // from now.
                    _waitRewardsTime = _waitRewardsTime.AddTicks(dto.finishedDto.remainingRewardTime * 10000);
                    mustSave = true;
                }

                if (dto != null)
                {
                    // An end date is set while a league runs (positive id) or rewards are pending,
                    // using the same millisecond-to-tick conversion.
                    if (dto.currentLeagueId > 0 || (dto.finishedDto != null && dto.finishedDto.status == LeagueClientStatusDto.WAIT_REWARDS))
                    {
                        _endDateLeague = DateTime.Now;
                        _endDateLeague = _endDateLeague.AddTicks(dto.remainingTime * 10000);
                        mustSave = true;
                    }
                }

                // The skin is updated only when one of the timers was set. An empty theme name
                // falls back to "Default" plus the level, for example "Default2".
                if (mustSave)
                {
                    _urlCurrentSkin = dto.theme.androidAssetBundleUrl;
					if (String.IsNullOrEmpty(dto.theme.name))
					{
						_nameCurrentSkin = "Default" + dto.level;
					}
					else
					{
						_nameCurrentSkin = dto.theme.name;
					}
					_jsonCurrentSkin = dto.theme.colors;
					// When the theme carries no colors, the skin manager supplies the colors JSON
					// by skin name.
					if (String.IsNullOrEmpty(_jsonCurrentSkin))
					{
						Svc<SvcSkinManager>.Instance.GetSkinLeagueJSON(_nameCurrentSkin, out _jsonCurrentSkin);
					}
                    // The download runs on the shared coroutine launcher, so it may finish after
                    // OnDataDtoLoaded has already run.
                    Svc<SvcLeagues>.coroutineLauncher.StartCoroutine(DownloadCurrentSkin(_nameCurrentSkin, _urlCurrentSkin));
                }

                OnDataDtoLoaded(dto);
            },
            OnDefaultRetryError);
    }

    /// <summary>
    /// Waits for the download, then takes the loaded skin. HasCurrentLeague turns true only after
    /// that, and only if the cached status has a positive league id.
    /// </summary>
    private IEnumerator DownloadCurrentSkin(string oName, string url)
    {
        yield return Svc<SvcLeagues>.coroutineLauncher.StartCoroutine(Svc<SvcSkinManager>.Instance.DownloadSkinLeague(oName, url));
        _currentskin = Svc<SvcSkinManager>.Instance.GetSkinLeague(oName, url);

        if (data.currentLeagueId > 0)
        {
            _hasCurrentLeague = true;
        }
    }

    public SkinLeague CurrentSkinLeague
    {
        get
        {
            return _currentskin;
        }
    }

    public bool WaitRewards
    {
        get
        {
            return _waitRewards;
        }
    }
    /// <summary>
    /// Also unloads the current league skin using the stored name and url.
    /// </summary>
    public void ResetWaitRewards()
    {
        _waitRewards = false;
        _waitRewardsTime = new DateTime();
        Svc<SvcSkinManager>.Instance.UnloadSkinLeague(_nameCurrentSkin, _urlCurrentSkin, true);
    }

    public void ResetHasRewarded()
    {
        HAS_REWARDS_TO_SHOW = false;
    }

    /// <summary>
    /// Resets every stored reward value except REWARDS_CUP. The league id is set to -1 rather than
    /// 0.
    /// </summary>
    public void ResetRewards()
    {
        REWARDS_RANK = 0;
        REWARDS_COINS = 0;
        REWARDS_JOKERS = 0;
        REWARDS_IDLEAGUE = -1;
        REWARDS_DIRECTION = 0;
        REWARDS_LEVELLEAGUE = 0;
        REWARDS_POOL = 0;
        REWARDS_SCORE = 0;
    }

    public void ResetBeAbsent()
    {
        BE_ABSENT_TO_SHOW = false;
    }

    /// <summary>
    /// Cleared separately from the BE_ABSENT flag, which only controls whether the popup shows.
    /// </summary>
    public void ResetAbsentData()
    {
        ABS_LASTLEVEL = 0;
        ABS_NEXTLEVEL = 0;
    }

    /// <summary>
    /// Formats the reward wait deadline using DescTimer.
    /// </summary>
    public string WaitRewardTimeStr
    {
        get
        {
            return DateTimeToStringUtils.DescTimer(WaitRewardTimer);
        }
    }

    public DateTime WaitRewardTimer
    {
        get
        {
            return _waitRewardsTime;
        }
    }
    

    /// <summary>
    /// Helper caches are cleared before the base clears the main status.
    /// </summary>
    protected override void ClearData()
    {
        _leaguesRules.ClearData();
        _leaguesRewards.ClearData();
        base.ClearData();
    }

    protected override string GetLogColor()
    {
        return "#00FBB5";
    }

    // State
    #region state

    public bool HasCurrentLeague
    {
        get
        {
            return _hasCurrentLeague;
        }
    }

    /// <summary>
    /// Reads data directly, so a status must already be loaded.
    /// </summary>
    public long CurrentLeagueId
    {
        get
        {
            return data.currentLeagueId;
        }
    }

    /// <summary>
    /// Reading this can trigger a reload: the first read after the end date passes clears
    /// _hasCurrentLeague and calls Refresh. Because the flag is cleared, later reads only return a
    /// default DateTime without reloading.
    /// </summary>
    public DateTime EndDateLeague
    {
        get
        {
            if (HasCurrentLeague && _endDateLeague >= DateTime.Now)
            {
                return _endDateLeague;
            }
            else
            {
                if (_hasCurrentLeague)
                {
                    _hasCurrentLeague = false;
                    Refresh();
                }
                return new DateTime();
            }
        }
    }

    /// <summary>
    /// Releases the league skin asset when the application quits.
    /// </summary>
    public void OnApplicationQuit()
    {
        Svc<SvcSkinManager>.Instance.UnloadSkinLeague(_nameCurrentSkin, _urlCurrentSkin, true);
    }

    public string EndDateLeagueStr
    {
        get
        {
            return DateTimeToStringUtils.DescTimer(EndDateLeague);
        }
    }

    #endregion

    /// <summary>
    /// The refresh interval for the base class comes from config.
    /// </summary>
    protected override double ExpirationTime
    {
        get
        {
            return Svc<SvcConfigManager>.Instance.LeagueRefreshTime;
        }
    }

    /// <summary>
    /// Uses CurrentLeagueId, so the status must be loaded first.
    /// </summary>
    public void GetCurrentLeagueRewardsNowOrLater(UnityAction<LeagueClientRewardsDto> onDataReady, UnityAction onFailed)
    {
        GetLeagueRewardsNowOrLater(CurrentLeagueId, onDataReady, onFailed);
    }

    /// <summary>
    /// Delegates to the rewards helper by league id.
    /// </summary>
    public void GetLeagueRewardsNowOrLater(long leagueId, UnityAction<LeagueClientRewardsDto> onDataReady, UnityAction onFailed)
    {
        _leaguesRewards.GetDataNowOrLater(leagueId, onDataReady, onFailed);
    }

    public void GetCurrentLeagueRulesNowOrLater(UnityAction<LeagueClientRulesDto> onDataReady, UnityAction onFailed)
    {
        GetLeagueRulesNowOrLater(CurrentLeagueId, onDataReady, onFailed);
    }

    /// <summary>
    /// Delegates to the rules helper by league id.
    /// </summary>
    public void GetLeagueRulesNowOrLater(long leagueId, UnityAction<LeagueClientRulesDto> onDataReady, UnityAction onFailed)
    {
        _leaguesRules.GetDataNowOrLater(leagueId, onDataReady, onFailed);
    }

    /// <summary>
    /// Static entry point that reloads the status through the singleton.
    /// </summary>
    public static void Refresh()
    {
        Svc<SvcLeagues>.Instance.LoadData();
    }

    public override void FixedUpdate()
    {
        base.FixedUpdate();

        // When the reward wait deadline has passed, the wait is cleared before reloading, so the
        // next frame does not trigger the reload again.
        if (_waitRewardsTime <= DateTime.Now && _waitRewards)
        {
            ResetWaitRewards();
            Refresh();
        }
    }

    /// <summary>
    /// Fetches a league's rules for the local player. Server errors are reduced to the
    /// parameterless onError.
    /// </summary>
    private class Rules : AdditionnalDtoWithKey<LeagueClientRulesDto, long>
    {
        protected override IRequest CreateRequest(
            long leagueId,
            UnityAction<LeagueClientRulesDto> onSuccess,
            UnityAction onError)
        {
            Dictionary<string, object> parameters = new Dictionary<string, object>();
            parameters.Add("playerId", AppContext.instance.localPlayerId);
            parameters.Add(LEAGUE_ID_PARAMETER_KEY, leagueId);

            return Svc<SvcNetwork>.Instance.Send<LeagueClientRulesDto, ErrorResponseDto>(
                LEAGUE_RULES,
                parameters,
                delegate (LeagueClientRulesDto data)
                {
                    onSuccess(data);
                },
                delegate (ErrorResponseDto err)
                {
                    onError();
                });
        }
    }
    /// <summary>
    /// Same shape as Rules, sent to the rewards endpoint.
    /// </summary>
    private class Rewards : AdditionnalDtoWithKey<LeagueClientRewardsDto, long>
    {
        protected override IRequest CreateRequest(
            long leagueId,
            UnityAction<LeagueClientRewardsDto> onSuccess,
            UnityAction onError)
        {
            Dictionary<string, object> parameters = new Dictionary<string, object>();
            parameters.Add("playerId", AppContext.instance.localPlayerId);
            parameters.Add(LEAGUE_ID_PARAMETER_KEY, leagueId);

            return Svc<SvcNetwork>.Instance.Send<LeagueClientRewardsDto, ErrorResponseDto>(
                LEAGUE_REWARDS,
                parameters,
                delegate (LeagueClientRewardsDto data)
                {
                    onSuccess(data);
                },
                delegate (ErrorResponseDto err)
                {
                    onError();
                });
        }
    }
}
