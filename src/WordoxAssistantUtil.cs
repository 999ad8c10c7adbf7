/*
 * Picks the label key for the first unfinished onboarding step, checked as first run, menu button,
 * tutorial or video, then gift button; the first-run branch also marks itself done.
 */
using wordox.model;
using wordox.utils;

public static class WordoxAssistantUtil {
	public static string getLabelAssistantText() {
		if (UserPreferenceUtils.isMyFirstRun()) {
			UserPreferenceUtils.setDoneFirstRun();
			return "labelAssistantSequence1";
		} else if (!UserPreferenceUtils.isMenuButtonAlreadyClicked()) {
			return "labelAssistantSequence2";
		} else if (!UserPreferenceUtils.isTutoOrVideoAlreadyViewed()) {
			return "labelAssistantSequence3";
		} else if (!UserPreferenceUtils.isGiftButtonAlreadyClicked()) {
			return "labelAssistantSequence4";
		}
		return string.Empty;
	}
}
