/*
 * Drives the profile picture menu. Opening it shows the remove button only when the local player
 * has a picture URL, and registers a back-button action that closes the menu. Taking or picking a
 * picture first checks an Android storage permission. If granted, a one-shot handler is subscribed
 * to the plugin's chooser event; the handler switches to the ProfilePictureEdit level with the
 * file URL and a flag saying whether to reopen the profile. Removing asks for confirmation,
 * notifies the profile service and raises OnDeletingPicture with the placeholder texture. Every
 * path that closes the menu removes the back-button action.
 */
using UnityEngine;
using UnityEngine.UI;

using wordox.model;
using wordox.game.util;

using wordox.globals;

public class ProfilePicturePopup : MonoBehaviour
{

	#region INSPECTOR

	[SerializeField] protected Animator _profilePictureAnimator;

	[SerializeField] protected GameObject _removePictureButton;

	[SerializeField] protected Image _takePictureBackground;

	/// <summary>
	/// Sent as the "profile" parameter so the edit view reopens the profile when it closes.
	/// </summary>
	[SerializeField] protected bool _isProfilePopup;

	[SerializeField] protected RawImage[] _modifiedPictures;
	/// <summary>
	/// Placeholder passed with OnDeletingPicture, together with true, after a removal.
	/// </summary>
	[SerializeField] protected Texture2D _unknownPicture;
	[SerializeField] protected Sprite _background_Top;
	[SerializeField] protected Sprite _background_Middle;

	#endregion

	#region Events

	[SerializeField] public SvcProfile.ProfilePictureEvent OnDeletingPicture;

	#endregion

	/// <summary>
	/// One key is shared by both permission-denied popups, so each close callback finds whichever
	/// popup is shown.
	/// </summary>
	private const string _POPUP_PERMISSION_DENIED_KEY = "PopupPermissionDeniedKey";

	public void OnProfilePicturePressed ()
	{
		if ( string.IsNullOrEmpty( AppContext.instance.localPlayer.pictureUrl ) )
		{
			_removePictureButton.SetActive( false );
			_takePictureBackground.sprite = _background_Top;
		}
		else
		{
			_removePictureButton.SetActive( true );
			_takePictureBackground.sprite = _background_Middle;
		}
		// Resetting the opposite trigger keeps a pending Close from firing right after Open; the
		// closing paths do the reverse.
		_profilePictureAnimator.SetTrigger( Animator.StringToHash( "Open" ));
		_profilePictureAnimator.ResetTrigger( Animator.StringToHash( "Close" ));

		// The back button cancels through OnCancelPicturePressed on layer "Profile_Popup" until
		// one of the closing paths removes the action.
		Svc<SvcBackButton>.Instance.AddActionToLayer( OnCancelPicturePressed, "Profile_Popup" );
	}

	public void OnRemovePicturePressed()
	{
		Svc<SvcPopup>.Instance.ShowAskConfirmationPopup( "ConfirmRemovePicture",
		                                                 LocaleUtils.Get( "Txt.Popup.RemoveProfilePicture.Title" ),
			                                             LocaleUtils.Get( "Txt.Popup.RemoveProfilePicture.Message" ),
			                                             OnRemovePictureValidate, 
			                                             LocaleUtils.Get( "Txt.Popup.RemoveProfilePicture.Yes" ), 
			                                             OnRemovePictureCancelled,
			                                             LocaleUtils.Get( "Txt.Popup.RemoveProfilePicture.No" ));
	}

	public void OnRemovePictureValidate()
	{
		// The back action goes first, because the menu closes at the end of this handler.
		Svc<SvcBackButton>.Instance.RemoveActionFromLayer( OnCancelPicturePressed, "Profile_Popup" );
		Svc<SvcPopup>.Instance.ClosePopup( "ConfirmRemovePicture", true );
		Svc<SvcProfile>.Instance.ProfilePictureDeleting();
		OnDeletingPicture.Invoke( _unknownPicture, true );
		_profilePictureAnimator.SetTrigger( Animator.StringToHash( "Close" ));
		_profilePictureAnimator.ResetTrigger( Animator.StringToHash( "Open" ));
		Svc<SvcProfile>.Instance.HideEditPicture();
	}

	public void OnRemovePictureCancelled()
	{
		Svc<SvcPopup>.Instance.ClosePopup( "ConfirmRemovePicture", false );
	}

	public void OnTakePicturePressed ()
	{
		Svc<SvcPermission>.Instance.CheckAndroidGivenPermission( "android.permission.WRITE_EXTERNAL_STORAGE", (cancontinue) => 
		{
			if ( cancontinue )
			{ 
				// Subscribed just before the prompt; the handler unsubscribes itself, so each
				// prompt delivers at most one callback. A cancelled chooser leaves the handler
				// subscribed until the next prompt or until this menu is destroyed.
				EtceteraAndroidManager.photoChooserSucceededEvent -= OnPictureTaken;
				EtceteraAndroidManager.photoChooserSucceededEvent += OnPictureTaken;
				EtceteraAndroid.promptToTakePhoto( "photo" );
			}
			else
			{
				// The only action offered is closing this same popup by its key.
				Svc<SvcPopup>.Instance.ShowConfirmationMessagePopup( _POPUP_PERMISSION_DENIED_KEY,
					                                                      LocaleUtils.Get( "Txt.Popup.Title.Confirmation" ), 
				                                                          LocaleUtils.Get( "Txt.Popup.Permission.message.Denied" ),
					                                                      () =>
					{ 
						Svc<SvcPopup>.Instance.ClosePopupImmediatlyIfExist( _POPUP_PERMISSION_DENIED_KEY );
					} );
			}
		} );
	}

	public void OnPictureTaken ( string url )
	{
		EtceteraAndroidManager.photoChooserSucceededEvent -= OnPictureTaken;
		// The plugin returns a file path; the prefix turns it into a URL that ProfilePictureEdit's
		// WWW download can load.
		GoToPictureEdit( "File:///" + url );
		Svc<SvcProfile>.Instance.HideEditPicture();
	}

	public void OnPickPicturePressed ()
	{
		Svc<SvcPermission>.Instance.CheckAndroidGivenPermission( "android.permission.WRITE_EXTERNAL_STORAGE", (cancontinue) => 
		{
			if ( cancontinue )
			{
				EtceteraAndroidManager.albumChooserSucceededEvent -= OnPicturePicked;
				EtceteraAndroidManager.albumChooserSucceededEvent += OnPicturePicked;
				EtceteraAndroid.promptForPictureFromAlbum( "ProfilePicture" );
			} 
			else
			{
				Svc<SvcPopup>.Instance.ShowConfirmationMessagePopup( _POPUP_PERMISSION_DENIED_KEY,
					                                                 LocaleUtils.Get( "Txt.Popup.Title.Confirmation" ), 
					                                                 LocaleUtils.Get( "Txt.Popup.Permission.message.Denied" ),
					                                                 () =>
					{ 
						Svc<SvcPopup>.Instance.ClosePopupImmediatlyIfExist( _POPUP_PERMISSION_DENIED_KEY );
					} );
			}
		} );
	}

	public void OnPicturePicked ( string url )
	{
		EtceteraAndroidManager.albumChooserSucceededEvent -= OnPicturePicked;
		// Same handling as a taken photo, with the album event unsubscribed instead.
		GoToPictureEdit( "File:///" + url );
		Svc<SvcProfile>.Instance.HideEditPicture();
	}

	private void GoToPictureEdit ( string url )
	{
		Svc<SvcBackButton>.Instance.RemoveActionFromLayer( OnCancelPicturePressed, "Profile_Popup" );

		// Read by ProfilePictureEdit.parseInitParam; bool.ToString gives "True" or "False".
		var param = new System.Collections.Generic.Dictionary<string, string>();
		param.Add( "url", url );
		param.Add( "profile", _isProfilePopup.ToString());

		WordoxAppRoot.root.switchToLevel( "ProfilePictureEdit", param );
		Svc<SvcProfile>.Instance.HideEditPicture();
	}

	public void OnCancelPicturePressed ()
	{
		Svc<SvcBackButton>.Instance.RemoveActionFromLayer( OnCancelPicturePressed, "Profile_Popup" );
		_profilePictureAnimator.SetTrigger( Animator.StringToHash( "Close" ));
		_profilePictureAnimator.ResetTrigger( Animator.StringToHash( "Open" ));
		Svc<SvcProfile>.Instance.HideEditPicture();
	}

	private void OnDestroy ()
	{
		// Both plugin events are static, so handlers left subscribed would otherwise be called on
		// a destroyed object.
		EtceteraAndroidManager.photoChooserSucceededEvent -= OnPictureTaken;
		EtceteraAndroidManager.albumChooserSucceededEvent -= OnPicturePicked;
	}
}
