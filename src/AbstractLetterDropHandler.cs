/*
 * Base class for the letter drop targets. IsInDropArea hit-tests a screen point against this
 * object's own RectTransform. GetDraggingLetter gets the LetterState behind a pointer event, but
 * only while that letter is being dragged. Subclasses supply the hover feedback and the drop
 * itself.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public abstract class AbstractLetterDropHandler : MonoBehaviour, IDropLetterArea {
    #region --- IDropLetterArea

    public abstract void OnLetterEnter();
    public abstract void OnLetterExit();
    public abstract bool Drop(LetterState letter);

    #endregion

    #region --- Public methods

    /// <summary>
    /// Returns false when the point falls outside this object's rectangle, as seen from the given
    /// camera.
    /// </summary>
    public bool IsInDropArea(Vector3 position, Camera camera) {
        return RectTransformUtility.RectangleContainsScreenPoint(transform as RectTransform, position, camera);
    }

    #endregion

    #region --- Protected methods

    /// <summary>
    /// Returns null when the pointer drags nothing. It also returns null when the dragged object
    /// has a LetterState whose isDragging flag is false.
    /// </summary>
    protected LetterState GetDraggingLetter(PointerEventData data) {
        GameObject go = data.pointerDrag;
        if (go == null) {
            return null;
        }
        LetterState letter = go.GetComponent<LetterState>();
        if ((letter != null) && (!letter.isDragging)){
            letter = null;
        }
        return letter;
    }

    #endregion

    /// <summary>
    /// Explicit implementation, so code that holds only an IDropLetterArea reference can still
    /// reach the component's Transform.
    /// </summary>
    Transform IDropLetterArea.transform {
        get {
            return this.transform;
        }
    }
}
