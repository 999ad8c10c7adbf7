/*
 * Holds at most one LetterObject per board or rack cell and keeps the letter's back-reference in
 * step, so a letter belongs to a single container at a time. AddLetter also reparents the letter's
 * transform under this cell and stretches it to fill; SetLetter only updates the links.
 * RemoveLetter and VortexLetter clear them, and VortexLetter also hides the letter's GameObject.
 */
using UnityEngine;

public class CellContainer : MonoBehaviour
{
    public LetterObject letter { get; set; }

    public void AddLetter(LetterObject letter)
    {
        if (letter == null)
        {
            return;
        }

        // SetLetter is virtual, so subclass overrides also run when a letter is added here.
        SetLetter(letter);
        letter.transform.SetParent(transform, false);
        (letter.transform as RectTransform).offsetMin = Vector2.zero;
        (letter.transform as RectTransform).offsetMax = Vector2.zero;
        letter.transform.SetAsLastSibling();
    }

    public virtual void SetLetter(LetterObject letter)
    {
        this.letter = letter;
        if (letter == null)
        {
            return;
        }

        // Clears the previous container's field; without this both cells would report holding the
        // same letter.
        if (letter.container != null && letter.container != this)
        {
            letter.container.letter = null;
        }
        letter.container = this;
    }

    public virtual void RemoveLetter()
    {
        if (letter != null)
        {
            letter.container = null;
            letter = null;
        }
    }

    public virtual void VortexLetter()
    {
        // Captured before RemoveLetter nulls the field, so the letter can still be hidden
        // afterwards.
        LetterObject obj = letter;

        RemoveLetter();

        if (obj != null)
        {
            obj.gameObject.SetActive(false);
        }
    }

    public bool hasLetter
    {
        get
        {
            return letter != null;
        }
    }

    public LetterBuilder containedLetterBuilder
    {
        get
        {
            if (letter != null)
            {
                return letter.letterBuilder;
            }
            return null;
        }
    }

    public LetterState containedLetterState
    {
        get
        {
            if (letter != null)
            {
                return letter.letterState;
            }
            return null;
        }
    }

    public LetterAnim containedLetterAnim
    {
        get
        {
            if (letter != null)
            {
                return letter.letterAnim;
            }
            return null;
        }
    }
}
