/*
 * Configures a league button either as the entry to the leagues screen or as a pending-rewards
 * indicator, and keeps its texts current. SetSkin stores the kind, chooses which text children are
 * visible, and sets the title key and the logo. Localize fills the visible countdown and rank
 * texts from the SvcLeagues service, and it runs again on every FixedUpdate so the countdowns keep
 * ticking. OnLeaguesPressed does nothing while rewards are awaited; otherwise it opens either the
 * league presentation or the main leagues level, then logs an event.
 */
using UnityEngine;
using UnityEngine.UI;
using com.selrilio.core.services;
using wordox.model.dto;


public class CtrlerButtonLeague : MonoBehaviour
{
	public enum ButtonKind
	{
		LEAGUE,
		REWARD
	}

	[SerializeField] Button _button;

	[SerializeField] Image _backgroundImage;
	[SerializeField] Image _logoImage;
	[SerializeField] UGuiLocalize _titleLocalize;
	[SerializeField] UGuiLocalize _leagueRankLocalize;
	[SerializeField] UGuiLocalize _leagueCountdownLocalize;
	[SerializeField] UGuiLocalize _rewardsCountdownLocalize;
	[SerializeField] Image _arrowImage;

	/// <summary>
	/// Defaults to LEAGUE, the first enum value, so Awake and FixedUpdate fill the league texts
	/// even before SetSkin is called.
	/// </summary>
	private ButtonKind _kind;


	protected void Awake()
	{
		Localize();
	}


	protected void FixedUpdate()
	{
		Localize();
	}


	public void SetSkin(SkinLeague skin, ButtonKind kind)
	{
		this._kind = kind;
		// Only the LEAGUE kind is clickable; a REWARD button just displays the reward countdown.
		this._button.interactable = (kind == ButtonKind.LEAGUE);

		switch(kind) {
		case ButtonKind.LEAGUE:
			{
				this._titleLocalize.key = Svc<SvcLeagues>.Instance.LevelLabelKey;
				this._titleLocalize.gameObject.SetActive(true);
				this._leagueCountdownLocalize.gameObject.SetActive(true);
				this._leagueRankLocalize.gameObject.SetActive(true);
				this._rewardsCountdownLocalize.gameObject.SetActive(false);
				break;
			}

		case ButtonKind.REWARD:
			{			
				this._titleLocalize.key = Svc<SvcLeagues>.Instance.OldLevelLabelKey;
				this._titleLocalize.gameObject.SetActive(true);
				this._leagueCountdownLocalize.gameObject.SetActive(false);
				this._leagueRankLocalize.gameObject.SetActive(false);
				this._rewardsCountdownLocalize.gameObject.SetActive(true);
				break;
			}

		// Reached only by a value outside the two named kinds: all texts are hidden and the title
		// key is left as it was.
		default:
			{
				this._titleLocalize.gameObject.SetActive(false);
				this._leagueCountdownLocalize.gameObject.SetActive(false);
				this._leagueRankLocalize.gameObject.SetActive(false);
				this._rewardsCountdownLocalize.gameObject.SetActive(false);
			}
			break;
		}

		// The title is localized once here because its key changes only in SetSkin; the countdown
		// and rank texts are refreshed by Localize, here and on every FixedUpdate.
		this._titleLocalize.Localize();
		this._logoImage.sprite = skin.logoLeague;
		this.Localize();
	}


	public void OnLeaguesPressed()
	{
		// While rewards are awaited the press is ignored entirely, including the analytics event
		// at the end.
		if (Svc<SvcLeagues>.Instance.WaitRewards) {
			return;
		}

		if (PopupLeaguesPresentationController.IS_TUTORIAL_NEEDED) {
			Svc<SvcLeagues>.Instance.ShowLeaguePresentation();
		}
		else {
            WordoxAppRoot.root.switchToLevel(
                "Leagues_Main",
                new wordox.globals.ViewConstants.LoadOption[0]);
        }

		WordoxEvents.GamesLeagues();
	}


	private void Localize()
	{
		switch(this._kind) {
		case ButtonKind.LEAGUE:
		{
			_leagueCountdownLocalize.Localize(new object[] { Svc<SvcLeagues>.Instance.EndDateLeagueStr });

			var data = Svc<SvcLeagues>.Instance.data;
			// While the league data is null the rank text is skipped and keeps whatever it showed
			// before.
			if (data != null) {
				_leagueRankLocalize.Localize(new object[] { data.rank.ToString(), LocalizeLeagueZone(data.leagueZone) });
			}
			break;
		}

		case ButtonKind.REWARD:
		{
			_rewardsCountdownLocalize.Localize(new object[] { Svc<SvcLeagues>.Instance.WaitRewardTimeStr });
			break;
		}
		}
	}



	#region Localization
	private string LocalizeLeagueZone(LeagueZoneDto leagueZone) {
		var localizationKey = LabelKeyConstants.LeagueZoneKey(leagueZone);
		// A zone with no localization key yields an empty string instead of a lookup.
		return localizationKey == null ? string.Empty : Localization.instance.Get(localizationKey);
	}
	#endregion
}
