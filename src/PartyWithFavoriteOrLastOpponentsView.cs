/*
 * A single-list opponent picker for starting a game, in one of two modes set by the ViewMode init
 * parameter: favourite opponents or last opponents. OnStart localizes the title and empty-list
 * text for the mode and requests the matching data. The response feeds a shared generic list
 * builder with per-mode setter and click delegates. Clicking a row logs the mode's selection event
 * and opens the bet-choice level for that opponent.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using System.Collections.Generic;
using wordox.globals;
using wordox.model;
using wordox.model.dto;
using wordox.game.util;

public class PartyWithFavoriteOrLastOpponentsView : WordoxViewManager
{
    public const string FAVORITE_OPPONENTS = "FavoriteOpponents";
    public const string LAST_OPPONENTS = "LastOpponents";

#pragma warning disable 649

	[SerializeField]
	private GameObject _friendEntryPrefab;

	[SerializeField]
	private Text _textTitle;
	[SerializeField]
	private string _textTitleFavoriteOpponentsLocalizationKey;
	[SerializeField]
	private string _textTitleLastOpponentsLocalizationKey;

	[SerializeField]
	private Text _textNoContent;
	[SerializeField]
	private string _textNoContentFavoriteOpponentsLocalizationKey;
	[SerializeField]
	private string _textNoContentLastOpponentsLocalizationKey;

	[SerializeField]
	private ScrollRect _listScroller;
	[SerializeField]
	private RectTransform _listMarkInsertion;
#pragma warning restore 649

    /// <summary>
    /// The mode used when no valid ViewMode parameter is given.
    /// </summary>
    string _viewMode = LAST_OPPONENTS;

    /// <summary>
    /// Per-mode delegates let FillOpponentsList build rows from either DTO type without knowing its
    /// fields.
    /// </summary>
    private delegate void OnDtoClick<Dto>(Dto dto);
	private delegate void SetWithDto<Dto>(CtrlerPlayerEntryList entry, Dto dto);

    protected override void OnAwake ()
    {
    }

    protected override void OnStart()
    {
        switch(_viewMode)
        {
            case FAVORITE_OPPONENTS:
                _textTitle.text = Localization.Localize(_textTitleFavoriteOpponentsLocalizationKey);
                _textNoContent.text = Localization.Localize(_textNoContentFavoriteOpponentsLocalizationKey);
                // OnFavoriteOpponentsReceived is passed as a method group and does its own
                // destroyed-view check.
                Svc<SvcPlayerFriendsStats>.Instance.GetDataNowOrLater(
                    OnFavoriteOpponentsReceived,
                    () => {
                        if( this == null){
                            return;
                        }
                        setInitialized(false);
                    },
                    false
                );
                break;
            case LAST_OPPONENTS:
                _textTitle.text = Localization.Localize(_textTitleLastOpponentsLocalizationKey);
                _textNoContent.text = Localization.Localize(_textNoContentLastOpponentsLocalizationKey);
                Svc<SvcLastOpponents>.Instance.GetDataNowOrLater(
                    OnLastOpponentsReceived, 
                    () => {
                        if( this == null){
                            return;
                        }
                        setInitialized(false);
                    },
                    true
                );
                break;
        }
    }

    protected override bool parseInitParam(string key, string val)
    {
        switch(key)
        {
            case "ViewMode":
                // Unknown values are rejected and the mode stays as it was; keys other than
                // ViewMode also return false.
                if(val != FAVORITE_OPPONENTS && val != LAST_OPPONENTS)
                    return false;
                _viewMode = val;
                return true;
        }
        return false;
    }

    public static string CreateInitFavoriteOpponentsParam()
    {
        // Key and value match parseInitParam and the constants; this string yields _viewMode ==
        // FAVORITE_OPPONENTS.
        return "ViewMode=FavoriteOpponents";
    }

    public static string CreateInitLastOpponentsParam()
    {
        return "ViewMode=LastOpponents";
    }

	void OnFavoriteOpponentsReceived (FriendsStatsListResponseDto response)
	{
        if( this == null){
            return;
        }
		Svc<SvcPlayerFriendsStats>.Instance.data = response;		
		// Sorts by opponent name with string.CompareTo; an entry that is null or has a null name
		// compares as greater, so such entries gather toward the end.
		response.items.Sort (
			(FriendsStatsListItemDto x, FriendsStatsListItemDto y) => {
					if (x == null || x.opponentName == null) return 1;
					if (y == null || y.opponentName == null) return -1;
					return x.opponentName.CompareTo (y.opponentName);
				});

		FillOpponentsList<FriendsStatsListItemDto> (
			response.items,
			(CtrlerPlayerEntryList entry, FriendsStatsListItemDto dto) => {
				entry.SetWithDto (dto);
			},
			(FriendsStatsListItemDto dto) => {
				OnEntryClick (dto.publicId, dto.opponentName, dto.opponentPictureUrl, dto.opponentLevel);
			}
		);
		setInitialized(true);
	}

	void OnLastOpponentsReceived (OpponentsHistoryResponseDto response)
	{
        if( this == null){
            return;
        }
		FillOpponentsList<OpponentDto> (
			response.opponents,
			(CtrlerPlayerEntryList entry, OpponentDto dto) => {
				entry.SetWithDto (dto);
			},
			(OpponentDto dto) => {
				OnEntryClick (dto.publicId, dto.name, dto.picture, dto.level);
			}
		);
		setInitialized(true);
	}


	void FillOpponentsList<Dto> (List<Dto> opponents, SetWithDto<Dto> setter , OnDtoClick<Dto> onClick)
	{
		Debug.Log (String.Format ("FillOpponentsList: opponents.Count={0}", opponents.Count));
		if (_textNoContent != null)
        {
			_textNoContent.gameObject.SetActive (false);
		}
		// Removes the previous rows: every child strictly between index 0 and the insertion mark,
		// walking backwards so the remaining indices stay valid. Child 0 and the mark itself are
		// kept.
		for (int i = _listMarkInsertion.transform.GetSiblingIndex() - 1; i >= 1; --i) {
			GameObject child = _listScroller.content.transform.GetChild(i).gameObject;
			Destroy (child);
		}
		if (opponents.Count > 0)
        {
			// Every row takes the scroller's background colour.
			Color colorBg = _listScroller.GetComponent<Image> ().color;
			foreach(Dto dto in opponents)
			{
				GameObject entry = Instantiate (_friendEntryPrefab.gameObject) as GameObject;
				CtrlerPlayerEntryList entryCtrler = entry.GetComponent<CtrlerPlayerEntryList>();
				setter (entryCtrler, dto);

				entryCtrler.transform.SetParent(_listScroller.content.transform, false);
				entryCtrler.gameObject.SetActive(true);
				// Each row moves to the mark's current index, which pushes the mark down one, so
				// rows land before the mark in list order: [0, mark] becomes [0, A, mark], then
				// [0, A, B, mark].
				entryCtrler.transform.SetSiblingIndex(_listMarkInsertion.transform.GetSiblingIndex());
				Dto opponentDto = dto;
				// The click closure captures this iteration's dto, so each button reports its own
				// row.
				entryCtrler.SetBtnAction(()=>{ onClick(opponentDto);});
				entryCtrler.ColorBg = colorBg;
			}
		} else if (_textNoContent != null) {
			_textNoContent.gameObject.SetActive (true);
		}
	}

	void OnEntryClick(string friendCode, string name, string pictureUrl, int level)
    {
        if( this == null){
            return;
        }

        // The mode decides which selection event is logged; anything other than favourites counts
        // as last opponents.
        if( _viewMode.Equals(FAVORITE_OPPONENTS))
        {
            WordoxEvents.NewGameFavoritesOpponentsSelect();
        }
        else
        {
            WordoxEvents.NewGameLastOpponentsSelect();
        }

		// The row's publicId arrives as the friendCode argument and is passed on with name,
		// picture and level to build the bet-choice init parameters.
		application.switchToLevel(ViewConstants.LevelName.BetChoice, BetChoiceView.CreateInitFriendCodeParam(friendCode, name, pictureUrl, level, false, false));
	}
}
