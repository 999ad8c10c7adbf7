/*
 * Popup for changing the player's name. Input is limited to ASCII letters, digits, space, hyphen
 * and underscore, and SendName updates the name through the network service. Every exit goes
 * through Close, which reports the new name or null to OnEditNameEnd before closing.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

using wordox.model.dto;
using network;

public class PopupEditNameController : CanvasPopupController
{
	public static readonly string KEY = "EditName";
	[SerializeField]
	private InputField _nameInput;

	public UnityAction<string> OnEditNameEnd;

	public void Configure(bool editInPlace)
	{
		_nameInput.shouldHideMobileInput = editInPlace;
		if(!editInPlace)
		{
			RectTransform rt = transform as RectTransform;
			Vector2 pivot = rt.pivot;
			// A pivot x of 3.0 sits three widths from the left edge, which shifts the rect left of
			// its anchored position.
			pivot.x = 3.0f;
			rt.pivot = pivot;
		}
	}

	public static char OnNameValidateInput(string text, int charIndex, char addedChar)
	{
		// Returning '\0' makes the InputField drop the character, so 'é' or '!' is refused.
		return ((addedChar >= 'A' && addedChar <= 'Z') 
		        || (addedChar >= '0' && addedChar <= '9') 
		        || (addedChar >= 'a' && addedChar <= 'z')
		        || addedChar == ' ' 
		        || addedChar == '-' 
		        || addedChar == '_')? addedChar : '\0';
	}

	public override void PopupShown (){
		base.PopupShown ();
		_nameInput.onValidateInput = OnNameValidateInput;
		_nameInput.ActivateInputField();
		WordoxEvents.PopUpChangeName();
	}

	public void SendName()
	{
		string name = _nameInput.text;
		// A whitespace-only name closes without a request; otherwise the untrimmed text is sent.
		if (!string.IsNullOrEmpty(name.Trim()))
		{
			Svc<SvcNetworkServices>.Instance.UpdatePlayerName(name, delegate(DefaultResponseDto response) {
				wordox.model.AppContext.instance.localPlayer.name = name;
                Svc<SvcParse>.Instance.ChangeName();

				wordox.utils.UserPreferenceUtils.setDoneEditNickName();
				Close(name);
			}, delegate(ErrorResponseDto errResponse) {

				Close();
				WordoxAppRoot.root.showErrorCanvasPopup(wordox.game.util.LocaleUtils.Get("Txt.Popup.Message.UpdatePlayerNameError"));
			});
		}
		else
		{
			Close();
		}
	}

	protected override void OnBackPressed()
	{
		Cancel();
	}
	
	/// <summary>
	/// This hides the base Cancel, so no cancel event or animator trigger fires and the popup
	/// closes directly through SvcPopup.
	/// </summary>
	public new void Cancel()
	{
		_nameInput.DeactivateInputField();
		Close();
	}
	
	private void Close(string name = null)
	{
		if(OnEditNameEnd != null)
		{
			OnEditNameEnd(name);
		}
		Svc<SvcPopup>.Instance.ClosePopup(KEY);
	}
}
