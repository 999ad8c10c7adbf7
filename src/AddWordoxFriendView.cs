/*
 * View where the player enters a friend's code. It shows the local player's own public id and
 * limits typing to uppercase letters and digits. A valid code switches to the BetChoice level,
 * carrying that code.
 */
using UnityEngine;
using UnityEngine.UI;
using wordox.globals;
using wordox.model;

public class AddWordoxFriendView : WordoxViewManager
{
    const string STARTING_VALUE = "";

	[SerializeField]
    protected InputField _friendCodeInput;
	[SerializeField]
    protected Text _myCodeText;

    protected override void OnAwake()
    {
        _friendCodeInput.onValidateInput = OnFriendCodeValidateInput;
    }

	protected override void OnStart ()
    {
        setInitialized(true);
        _myCodeText.text = AppContext.instance.localPlayer.publicId;
	}

    private char OnFriendCodeValidateInput(string text, int charIndex, char addedChar)
    {
        // A–Z and 0–9 pass unchanged, and a–z is uppercased ('b' becomes 'B'). Any other character
        // returns char 0, which InputField treats as rejecting the keystroke.
        if (addedChar >= 'A' && addedChar <= 'Z' || addedChar >= '0' && addedChar <= '9')
        {
            return addedChar;
        }

        if (addedChar >= 'a' && addedChar <= 'z')
        {
            return (char)(addedChar - 'a' + 'A');
        }

        return (char)0;
    }

    protected Player player
    {
        get 
        {
            return AppContext.instance.localPlayer;
        }
    }

    public void onFriendCodeValidate(string txt)
    {
        // A non-empty code shorter than 6 characters is ignored and the field keeps what was
        // typed. Empty input falls through to the clearing branch.
        if (!string.IsNullOrEmpty(txt) && txt.Length < 6)
        {
            return;
        }

        // A code equal to the player's own public id is refused and the field is cleared.
        if (!string.IsNullOrEmpty(txt) && !txt.Equals(player.publicId) && !txt.Equals(string.Empty))
        {
            application.switchToLevel("BetChoice", BetChoiceView.CreateInitFriendCodeParam(txt, null, null, 0, false, true));
        } 
        else 
        {
            _friendCodeInput.text = string.Empty;
        }
    }
}
