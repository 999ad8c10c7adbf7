/*
 * Lets the player rename their profile and shows the name in every linked Text label. The popup
 * path raises the profile name event with the entered text. OnSubmitName sends a new name to the
 * server and stores it on the local player once the request succeeds. An unchanged name, or a
 * failed request, puts the stored name back in the labels.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using wordox.model.dto;
using wordox.utils;
using wordox.model;

public class ChangeNameController : MonoBehaviour{

	public Text[] playerNameTexts;

	public string eventSourceName;

	/// <summary>
	/// Write-only; assigning a value copies it into every label in playerNameTexts.
	/// </summary>
	string finalPlayerName {
		set {
			for(int i = playerNameTexts.Length -1 ; i >= 0; --i){
				playerNameTexts [i].text = value;
			}
		}
	}

	public void OnCallChangeNamePopup (){
		PopupEditNameController penc = Svc<SvcPopup>.Instance.ShowPrefabPopup<PopupEditNameController> (PopupEditNameController.KEY, "prefabs/Popups/PopupEditNamePrefab");
		penc.Configure (false);
		UnityAction<string> OnValidName = null;
		// The handler unsubscribes itself on its first call, so one popup triggers it once. It is
		// declared as null first so the lambda can refer to itself.
		OnValidName = (string txt) => {
			penc.OnEditNameEnd -= OnValidName;
			// Unity's overloaded equality makes a destroyed component compare equal to null.
			if(this == null){
				// if the currentView was change since we ask for the name
				return;
			}
			if(!string.IsNullOrEmpty(txt)){
				finalPlayerName = txt;
				Svc<SvcProfile>.Instance.profileNameChanged.Invoke(txt);
			}
		};
		penc.OnEditNameEnd += OnValidName;
	}

	public void OnSubmitName (string txt){

		Player localPlayer = AppContext.instance.localPlayer;

		// A blank or unchanged name sends no request and only restores the labels. txt must not be
		// null, since Trim is called on it.
		if (string.IsNullOrEmpty(txt.Trim()) || txt.Equals(localPlayer.name)) {
			Debug.Log (string.Format ("name submit : no change"));
			finalPlayerName = localPlayer.name;
			return;
		}

		Svc<network.SvcNetworkServices>.Instance.UpdatePlayerName(
			txt,
			(DefaultResponseDto response) => {
				Debug.Log (string.Format ("player name save success: {0}", txt));
				Svc<SvcParse>.Instance.ChangeName ();
				AppContext.instance.localPlayer.name = txt;
				UserPreferenceUtils.setDoneEditNickName();
			},
			this.onUpdateError
		);

	}

	void onUpdateError (ErrorResponseDto errResponse)
    {
		string errorMessage = wordox.game.util.LocaleUtils.Get ("Txt.Popup.Message.UpdatePlayerNameError");
        WordoxAppRoot.root.showErrorCanvasPopup(
			errorMessage,
			() => {
				finalPlayerName = AppContext.instance.localPlayer.name;
			}
		);
    }
}
