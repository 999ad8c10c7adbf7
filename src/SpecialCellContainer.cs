/*
 * Cell container whose button is disabled whenever SetLetter runs, even with null, and re-enabled
 * when the letter is removed or vortexed.
 */
using UnityEngine;
using UnityEngine.UI;

public class SpecialCellContainer : CellContainer
{
    [SerializeField]
    protected Button _button;

    public override void SetLetter(LetterObject letter)
    {
        _button.interactable = false;
        base.SetLetter(letter);
    }

    public override void VortexLetter()
    {
        _button.interactable = true;
        base.VortexLetter();
    }

    public override void RemoveLetter()
    {
        _button.interactable = true;
        base.RemoveLetter();
    }
}
