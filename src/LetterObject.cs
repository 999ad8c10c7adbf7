/*
 * Groups the four letter components required on this GameObject; each property calls GetComponent
 * on every access, and container is a public CellContainer field set from outside.
 */
using UnityEngine;

[RequireComponent(typeof(LetterDragHandler))]
[RequireComponent(typeof(LetterAnim))]
[RequireComponent(typeof(LetterBuilder))]
[RequireComponent(typeof(LetterState))]
public class LetterObject : MonoBehaviour
{
    public CellContainer container;

    public LetterBuilder letterBuilder {
        get { return gameObject.GetComponent<LetterBuilder>(); }
    }

    public LetterState letterState {
        get { return gameObject.GetComponent<LetterState>(); }
    }

    public LetterAnim letterAnim {
        get { return gameObject.GetComponent<LetterAnim>(); }
    }

    public LetterDragHandler letterDragHandler {
        get { return gameObject.GetComponent<LetterDragHandler>(); }
    }
}
