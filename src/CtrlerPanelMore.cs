/*
 * Routes the buttons of a More menu to services or scene switches, most of them first calling a
 * WordoxEvents method. The league-history path shows a spinner keyed "LoadLeagueHistory" and
 * requests the history. It hides that same spinner key on failure, on an empty result and on a
 * non-empty one. Only a non-empty league list opens the rankings scene.
 */
using UnityEngine;
using wordox.globals;
using wordox.model.dto;

public class CtrlerPanelMore : MonoBehaviour
{
	void Start() {
		Svc<SvcSupport>.Instance.UpdateSupportCount();
	}

	public void HandleBtnMyProfile() {
		Svc<SvcProfile>.Instance.ShowMyProfile();
	}
	public void HandleBtnFriends() {
		WordoxEvents.MoreOpponents();
		WordoxAppRoot.root.switchToLevel("Opponents");
	}
	public void HandleBtnShop() {
		WordoxEvents.MoreShop();
		WordoxAppRoot.root.switchToLevel("Shop");
	}
	public void HandleBtnTutorial() {
		WordoxEvents.MoreHowToPlay();
		WordoxAppRoot.root.switchToLevel("Tutorial");
	}

	public void HandleBtnSupport() {
		WordoxEvents.MoreSupport();
		Svc<SvcSupport>.Instance.ShowFAQ();
	}

	public void HandleBtnDico() {
		WordoxEvents.MoreDictionary();
		Svc<SvcSupport>.Instance.ReportMissingWord();
	}

	public void HandleBtnSettings() {
		WordoxEvents.MoreOptions();
		WordoxAppRoot.root.switchToLevel("Settings");
	}

	public void RequestLeagueHistory() {
		Svc<SvcSpinner>.Instance.showSpinner("LoadLeagueHistory", true, false);
		// On failure an error is logged and the spinner shown above is hidden.
		Svc<SvcLeagueHistory>.Instance.InitFromCtrlPanel(OnDataObtained, delegate {
			Debug.LogError("Historic fail");
			Svc<SvcSpinner>.Instance.hideSpinner("LoadLeagueHistory", true, true);
		});
	}

	private void OnDataObtained(LeagueClientHistoryDto dto) {
		// A null list and an empty list are treated alike: they get a confirmation popup, closed
		// by its own "NoLeagueHistory" key, instead of navigation.
		if (dto.leagues == null || dto.leagues.Count == 0) {
			Svc<SvcSpinner>.Instance.hideSpinner("LoadLeagueHistory", true, true);
			Svc<SvcPopup>.Instance.ShowConfirmationMessagePopup("NoLeagueHistory", Localization.instance.Get("Error_LeagueHistoric_EmptyTitle"), Localization.instance.Get("Error_LeagueHistoric_EmptyMessage"), delegate {
				Svc<SvcPopup>.Instance.ClosePopupImmediatly("NoLeagueHistory");
			});
		} else {
			Svc<SvcSpinner>.Instance.hideSpinner("LoadLeagueHistory", true, true);
			// Concatenating a bool yields "Nav=True", because bool converts to a capitalized
			// string.
			WordoxAppRoot.root.switchToLevel("Leagues_Rankings", "Nav=" + true);
		}
	}

	public void HandleBtnLeagues() {
		WordoxEvents.MoreLeagueHistory();
		RequestLeagueHistory();
	}
}
