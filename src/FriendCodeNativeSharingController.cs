/*
 * Opens the Android native share sheet with text from ShareConfigService: OnShare uses the Twitter
 * text and OnInvite the deep-link text. Each shows a keyed spinner while the text loads. The
 * spinner is hidden in the success callback or in a one-shot failure handler that passes the error
 * to the app's error handler.
 */
using UnityEngine;
using wordox.model.dto;
using wordox.services;
using wordox.game.util;
using com.selrilio.core.services;
using wordox.utils;
using network;
using wordox.model;

public class FriendCodeNativeSharingController: MonoBehaviour {
	
	public string eventSourceName = string.Empty;
	
	public void OnShare (){
		WordoxEvents.MyProfileShare ();
		Svc<SvcSpinner>.Instance.showSpinner("ShareFriendCode");		
		
		ShareConfigService scs = ServiceRepository.GetService<ShareConfigService>();

		// Declared null first so the lambda can unsubscribe itself. Both paths remove it, so it
		// does not fire for a later request.
		OnServiceError<ErrorResponseDto> OnLoadFailed = null;
		OnLoadFailed = (ErrorResponseDto errResponse) => {
			Svc<SvcSpinner>.Instance.hideSpinner("ShareFriendCode");
			scs.OnLoadFailed -= OnLoadFailed;
			WordoxAppRoot.root.errorResponseHandler.handleError(errResponse);
		};
		scs.OnLoadFailed +=OnLoadFailed;
		
		scs.getTwitterText((string message) => {
			// The key must match the one shown above, since SvcSpinner tracks each key separately.
			Svc<SvcSpinner>.Instance.hideSpinner("ShareFriendCode");
			scs.OnLoadFailed -= OnLoadFailed;
			NativeShare(message);
		});
	}

	void sentCallback (string result) {}

	private void NativeShare(string message){
		EtceteraAndroid.shareWithNativeShareIntent( message, LocaleUtils.Get ("Txt.NativeShare.Title"), LocaleUtils.Get ("Txt.NativeShare.ChooserText"),null);
		sentCallback("android");	
	}
	
	/// <summary>
	/// Same flow as OnShare with its own spinner key, so both requests can be pending at once.
	/// </summary>
	public void OnInvite (){
		Svc<SvcSpinner>.Instance.showSpinner("InviteFriendCode");
		
		ShareConfigService scs = ServiceRepository.GetService<ShareConfigService>();
		
		OnServiceError<ErrorResponseDto> OnLoadFailed = null;
		OnLoadFailed = (ErrorResponseDto errResponse) => {
			Svc<SvcSpinner>.Instance.hideSpinner("InviteFriendCode");
			scs.OnLoadFailed -= OnLoadFailed;
			WordoxAppRoot.root.errorResponseHandler.handleError(errResponse);
		};
		scs.OnLoadFailed +=OnLoadFailed;
		
		scs.getDeeplinkText((string message) => {
			Svc<SvcSpinner>.Instance.hideSpinner("InviteFriendCode");
			scs.OnLoadFailed -= OnLoadFailed;
			NativeShare(message);
		});
		
	}

}
