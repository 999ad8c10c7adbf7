/*
 * Opens and closes the profile popups, which are an opponent's profile, the player's own profile,
 * a wide picture and a picture editor, under the object tagged ProfileContainer. Each popup
 * registers a hide action on its own back-button layer. An open profile closes when the view
 * loader reports a new view, unless IgnoreNextViewChange was called just before. The class also
 * holds pending picture and name edits and exposes the name and picture change events.
 */
using UnityEngine;
using UnityEngine.Events;
using wordox.game;
using network;
using wordox.model.dto;


public class SvcProfile : Svc<SvcProfile> {
	[System.Serializable]
	public class ProfilePictureEvent : UnityEvent<Texture2D, bool> {}
	[System.Serializable]
	public class ProfileNameEvent : UnityEvent<string> {}

	private const string LAYER_WIDE_PICTURE = "Profile_Wide_Picture";
	private const string LAYER_PROFILE_PICTURE_EDIT = "MyProfile_Edit_Picture";
	private const string LAYER_PROFILE = "Profile";

	/// <summary>
	/// The one profile popup currently shown, either an opponent's or the player's own; null when
	/// none is open.
	/// </summary>
	private GameObject _profileView;
	private GameObject _editPicturePopupView;
	private GameObject _widePicturePopupView;
	private UnityEvent _readyProfil = new UnityEvent();
	/// <summary>
	/// Set while an opponent stats request is in flight, so further ShowProfile calls are dropped
	/// until it answers.
	/// </summary>
	private bool _loadingProfile;
	/// <summary>
	/// One-shot flag, read and cleared by _OnViewChanged.
	/// </summary>
	private bool _ignoreNextViewChange;

	private SvcProfile.ProfilePictureEvent _profilePictureChanged = new SvcProfile.ProfilePictureEvent();

	public bool IsProfileVisible {
		// True when a profile view is held.
		get { return _profileView != null;}
	}

	public SvcProfile.ProfilePictureEvent profilePictureChanged {
		get { return _profilePictureChanged; }
	}

	/// <summary>
	/// Pending edits: tempPicture and tempName hold unsaved values, and deletingPicture marks a
	/// picture to be removed. ResetTempPicture clears all three.
	/// </summary>
	public Texture2D tempPicture { get; set; }

	public bool deletingPicture { get; set; }

	public string tempName { get; set; }

	public void ProfilePictureDeleting() {
		tempPicture = null;
		deletingPicture = true;
		// Also switches a visible own-profile picture to the unknown image right away.
		_removeProfileMePicture();
	}

	private SvcProfile.ProfileNameEvent _profileNameChanged = new SvcProfile.ProfileNameEvent();

	public SvcProfile.ProfileNameEvent profileNameChanged {
		get { return _profileNameChanged; }
	}

	/// <summary>
	/// Raised each time the own profile has loaded its data and is shown.
	/// </summary>
	public UnityEvent ReadyProfil {
		get { return _readyProfil; }
	}

	public void ResetTempPicture() {
		tempPicture = null;
		deletingPicture = false;
		tempName = null;
	}

	public void ShowProfile(string friendCode, string avatarName, bool isPlayVisible, bool isAutoAddAvailable = true) {
		if (_loadingProfile) {
			return; // Already loading a new profile
		}

		_loadingProfile = true; // Keep track of loading state to avoid concurrent loading

		// Get opponent stats
		Svc<network.SvcNetworkServices>.Instance.GetOpponentStats(friendCode,
			(PlayerProfileResponseDto response) => {

				// Cleared on both success and error so a later call can load again.
				_loadingProfile = false;

				// Handle current profile
				if (_profileView == null) {
					// No current profile, listen to events
					WordoxAppRoot.root.ViewLoaderManager._onViewInited += _OnViewChanged;
					Svc<SvcBackButton>.Instance.AddActionToLayer(Svc<SvcProfile>.Instance.HideProfile, LAYER_PROFILE);
				} else {
					// A profile was opened, destroy it
					Destroy(_profileView);
					// Destroy only takes effect at the end of the frame, so the field is cleared
					// at once before the new popup is stored.
					_profileView = null;
				}

				// Instanciate new opponent profile
				_profileView = (GameObject)GameObject.Instantiate(Resources.Load("prefabs/Popups/PopupProfileOther"));
				_profileView.transform.SetParent(_GetProfileContainer().transform, false);
				_profileView.GetComponent<PopupProfileOtherController>().Init(friendCode, avatarName, response, isPlayVisible, isAutoAddAvailable);
			},
			(ErrorResponseDto error) => {

				_loadingProfile = false;

				// Handle error
				WordoxAppRoot.root.errorResponseHandler.handleError(error);
			});
	}

	public void ShowWidePicture(Texture texture) {
		// Added on every call, even when the popup is reused.
		Svc<SvcBackButton>.Instance.AddActionToLayer(HideWidePicture, LAYER_WIDE_PICTURE);

		if (_widePicturePopupView == null) {
			_widePicturePopupView = (GameObject)GameObject.Instantiate(Resources.Load("prefabs/Profile/WidePicturePopup"));
		}

		WidePictureController wpc = _widePicturePopupView.GetComponent<WidePictureController>();
		wpc.SetImage(texture);

		_widePicturePopupView.transform.SetParent(_GetProfileContainer().transform, false);
		// Moves the popup last among its siblings so it draws above the profile.
		_widePicturePopupView.transform.SetAsLastSibling();
	}

	public void HideWidePicture() {
		// Removed before the null check, so the back action is cleared even when no popup exists.
		Svc<SvcBackButton>.Instance.RemoveActionFromLayer(HideWidePicture, LAYER_WIDE_PICTURE);
		if (_widePicturePopupView == null) {
			return;
		}
		GameObject.Destroy(_widePicturePopupView);
		_widePicturePopupView = null;
	}

	/// <summary>
	/// Reuses an open own-profile view; an open opponent profile is destroyed and replaced. The view
	/// listener and back-button action are added on every call.
	/// </summary>
	public void ShowMyProfile() {
		// An opponent profile cannot be reused here, so it is destroyed and a PopupProfileMe is
		// created in its place.
		if (_profileView != null && _profileView.GetComponent<PopupProfileMeController>() == null) {
			Destroy(_profileView);
			_profileView = null;
		}
		if (_profileView == null) {
			_profileView = (GameObject)GameObject.Instantiate(Resources.Load("prefabs/Popups/PopupProfileMe"));
		}
		_profileView.transform.SetParent(_GetProfileContainer().transform, false);
		_profileView.GetComponent<PopupProfileMeController>().InitBeforeShow();

		WordoxAppRoot.root.ViewLoaderManager._onViewInited += _OnViewChanged;
		Svc<SvcBackButton>.Instance.AddActionToLayer(Svc<SvcProfile>.Instance.HideProfile, LAYER_PROFILE);
	}

	public void HideProfile() {
		if (_profileView == null) {
			return;
		}

		GameObject.Destroy(_profileView);
		_profileView = null;

		WordoxAppRoot.root.ViewLoaderManager._onViewInited -= _OnViewChanged;
		Svc<SvcBackButton>.Instance.RemoveActionFromLayer(Svc<SvcProfile>.Instance.HideProfile, LAYER_PROFILE);
		// Removes the whole profile layer after removing its action.
		Svc<SvcBackButton>.Instance.RemoveLayer(LAYER_PROFILE);
	}

	public void IgnoreNextViewChange() {
		// Lets one view change pass without closing the profile.
		_ignoreNextViewChange = true;
	}

	public void ShowEditPicture() {
		if (_editPicturePopupView == null) {
			_editPicturePopupView = (GameObject)GameObject.Instantiate(Resources.Load("prefabs/ProfilePicture/ProfilePicturePopup"));
		}
		_editPicturePopupView.transform.SetParent(_GetProfileContainer().transform, false);
		_editPicturePopupView.transform.SetAsLastSibling();

		Svc<SvcBackButton>.Instance.AddActionToLayer(Svc<SvcProfile>.Instance.HideEditPicture, LAYER_PROFILE_PICTURE_EDIT);
	}

	public void HideEditPicture() {
		Svc<SvcBackButton>.Instance.RemoveActionFromLayer(Svc<SvcProfile>.Instance.HideEditPicture, LAYER_PROFILE_PICTURE_EDIT);
		if (_editPicturePopupView == null) {
			return;
		}
		GameObject.Destroy(_editPicturePopupView);
		_editPicturePopupView = null;
	}

	private void _OnViewChanged(WordoxViewManager viewNew, WordoxViewManager viewFrom, bool isForcedReload) {
		// Example: after IgnoreNextViewChange, the first view change keeps the profile open and
		// resets the flag, and the second one closes it.
		if (!_ignoreNextViewChange) {
			HideProfile ();
		} else {
			_ignoreNextViewChange = false;
		}
	}

	private GameObject _GetProfileContainer() {
		// Looked up on each call, so popups attach to whichever tagged container is present at
		// that moment.
		return GameObject.FindGameObjectWithTag("ProfileContainer");
	}

	private void _removeProfileMePicture() {
		// Does nothing when no ProfileMe object or MyProfileController is present.
		GameObject myProfileGo = GameObject.FindGameObjectWithTag("ProfileMe");
		if (myProfileGo == null) {
			return;
		}

	 	MyProfileController mpc = myProfileGo.GetComponent<MyProfileController>();
		if (mpc == null) {
			return;
		}
	
		mpc.SetUnknownPicture();
	}

}
