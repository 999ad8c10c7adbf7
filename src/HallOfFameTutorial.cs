/*
 * Drives the hall-of-fame tutorial overlay and stores its completion as "1" in user preferences.
 * Animator states report their exits through OnStateExit: parameter 0 logs the next step and
 * captures the content area into a screenshot shown on the capture image, and parameter 1 marks
 * the tutorial done and removes the overlay. Disabling the object destroys it.
 */
using UnityEngine;
using com.selrilio.core.preferences;
using com.selrilio.core.services;

public class HallOfFameTutorial : MonoBehaviour {


	#region Tutorial done
	
	static string IsHofTutorialDoneKey = "isHofTutorialDone";
	public static bool IsHofTutorialDone {
		get {
			var userPreference = ServiceRepository.GetService<UserPreferenceService>(true);
			string tutoStr     = userPreference.LoadValue(IsHofTutorialDoneKey);
			// Any stored value other than "1", including a missing one, reads as not done.
			bool isTutoDone    = tutoStr != null && tutoStr.Equals("1");
			
			return isTutoDone;
		}
		private set {
			var userPreference = ServiceRepository.GetService<UserPreferenceService>(true);
			userPreference.SaveValue(IsHofTutorialDoneKey, value ? "1" : "0");
		}
	}
	
	#endregion
	
	#region Serialized Items
	[SerializeField] RectTransform           _contentRectTransform;
	[SerializeField] UnityEngine.UI.RawImage _contentCaptureImage;
	[SerializeField] Animator                _contentAnimator;
	#endregion


	private void OnDisable() {
		Destroy(gameObject);
	}

	/// <summary>
	/// Start logs step 1, so the first OnStateExit with parameter 0 logs step 2.
	/// </summary>
	int _currentTutorialStep = 1;
    // Use this for initialization
    protected void Start () {
		WordoxEvents.HOFTutorialStep(_currentTutorialStep++);
	}


	public void OnStateExit (int parameter)
	{
		switch (parameter) {
		case 0:
			WordoxEvents.HOFTutorialStep(_currentTutorialStep++);
			ScreenCapture();
			break;
		case 1:
			SetTutorialDone();
			break;
		default :
			break;
		}
	}


	void SetTutorialDone ()
	{
		Screenshots.RemoveScreenshot("hallOfFameScreenshot");
		IsHofTutorialDone = true;
		
		gameObject.SetActive(false);
		Destroy(gameObject);
	}

	void ScreenCapture ()
	{
		// Any earlier screenshot under this name is removed before the new capture, and the
		// texture is shown only once the coroutine delivers it.
		Screenshots.RemoveScreenshot("hallOfFameScreenshot");

		StartCoroutine(Screenshots.TakeScreenshotFromRect("hallOfFameScreenshot", 
		                                         (Texture2D tex) => {
			
			_contentCaptureImage.texture = tex;
			_contentAnimator.SetTrigger("screenShotTaken");
			
		}, _contentRectTransform, 1f));
	}
}
