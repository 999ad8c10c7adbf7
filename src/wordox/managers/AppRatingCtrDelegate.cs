/*
 * Asks the rating service whether to suggest rating the app. If so, it shows a localized
 * three-choice popup under one key, and each button records the player's choice with the rating
 * service and then closes that same popup.
 */
using System;

namespace wordox.managers
{
	public class AppRatingCtrDelegate
	{
		const string SCORE_POPUP_KEY = "popupRating";

		public AppRatingCtrDelegate ()
		{
		}

		public bool checkRatingIsNeeded()
		{
			// The method returns true only when the popup was opened, so the caller can tell
			// whether it showed anything.
			if (Svc<SvcAppRating>.Instance.NeedToSuggestRating ()) {

				Svc<SvcPopup>.Instance.ShowMultipleChoicePopup (
					SCORE_POPUP_KEY,
					game.util.LocaleUtils.Get ("Txt.Popup.Title.Rating"),
					game.util.LocaleUtils.Get ("Txt.Popup.Message.Rating"),
					false,
					new commons.system.Tuple<string, PopupMultipleController.ButtonType, UnityEngine.Events.UnityAction>[] {
						new commons.system.Tuple<string, PopupMultipleController.ButtonType, UnityEngine.Events.UnityAction> (
							game.util.LocaleUtils.Get ("Txt.Popup.ButtonOk.Rating"),
							PopupMultipleController.ButtonType.FRONTWARD,
							Handle_buttonRatingNowClicked),
						new commons.system.Tuple<string, PopupMultipleController.ButtonType, UnityEngine.Events.UnityAction> (
							game.util.LocaleUtils.Get ("Txt.Popup.ButtonNotNow.Rating"),
							PopupMultipleController.ButtonType.BACKWARD,
							Handle_buttonRatingNotNowClicked),
						new commons.system.Tuple<string, PopupMultipleController.ButtonType, UnityEngine.Events.UnityAction> (
						game.util.LocaleUtils.Get ("Txt.Popup.ButtonNeverAgain.Rating"),
						PopupMultipleController.ButtonType.BACKWARD,
						Handle_buttonRatingNeverClicked)
					});

				return true;
			}

			return false;
		}

		void Handle_buttonRatingNowClicked ()
		{
			Svc<SvcAppRating>.Instance.Rate ();

			// The popup is closed with the key it was opened under; this path passes true, while
			// the two decline paths pass false.
			Svc<SvcPopup>.Instance.ClosePopup (SCORE_POPUP_KEY, true);
		}

		void Handle_buttonRatingNotNowClicked ()
		{
			Svc<SvcAppRating>.Instance.DontRateNow ();

			Svc<SvcPopup>.Instance.ClosePopup (SCORE_POPUP_KEY, false);
		}

		void Handle_buttonRatingNeverClicked ()
		{
			Svc<SvcAppRating>.Instance.DontRemindRating ();

			Svc<SvcPopup>.Instance.ClosePopup (SCORE_POPUP_KEY, false);
		}
	}
}
