/*
 * Drags a letter tile between board and rack. OnBeginDrag detaches the letter from its cell,
 * remembers that cell as _origin, switches the letter to a fixed drag layout and reparents it to
 * the current view. It is also registered in a static set that limits dragging to one letter at a
 * time. Each move repositions the tile and hit-tests the rack, then the board, tracking the area
 * under the pointer and the area that will receive the drop. OnEndDrag drops into that area,
 * falling back to the rack, or restores the saved layout under _origin. The static methods let
 * other code cancel or destroy letters that are mid-drag.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using System.Collections.Generic;

/**
 * Manage drag & drop event into the game
 */ 
[RequireComponent(typeof(RectTransform))]
[RequireComponent(typeof(CanvasGroup))]
[RequireComponent(typeof(LetterState))]
public class LetterDragHandler : MonoBehaviour, IDragHandler, IBeginDragHandler, IEndDragHandler {
    /// <summary>
    /// While dragging, the tile is anchored at its parent's center with offsets of -75 to 75, which
    /// gives a 150 by 150 box.
    /// </summary>
    [SerializeField]
    private Vector2 _draggingMinAnchor = new Vector2(0.5f, 0.5f);
    [SerializeField]
    private Vector2 _draggingMaxAnchor = new Vector2(0.5f, 0.5f);
    [SerializeField]
    private Vector2 _draggingMinOffset = new Vector2(-75, -75);
    [SerializeField]
    private Vector2 _draggingMaxOffset = new Vector2(75, 75);
	/// <summary>
	/// Added in local space after following the pointer, so the tile sits 40 units above the touch
	/// point.
	/// </summary>
	[SerializeField]
	private Vector3 _draggingOffset = new Vector3(0, 40f, 0);

    /// <summary>
    /// Filled by ExtractFromCell and put back in OnEndDrag. The offsets are restored only when the
    /// drop did not succeed.
    /// </summary>
    private Vector2 _origMinAnchor = new Vector2(0.0f, 0.0f);
    private Vector2 _origMaxAnchor = new Vector2(1.0f, 1.0f);
    private Vector2 _origMinOffset = Vector2.zero;
    private Vector2 _origMaxOffset = Vector2.zero;

     /// <summary>
     /// The cell the letter came from. A non-null value means this instance is mid-drag, which
     /// OnDrag and OnEndDrag check. Hovering a rack cell can retarget it.
     /// </summary>
     private GameObject _origin = null;
	private ABoardBuilder _boardBuilder;
	private RackLettersBuilder _rackBuilder;

	private RackDropHandler _rackDropHandler;

	private BoardLettersBuilder _boardLettersBuilder;

     /// <summary>
     /// The area found under the pointer, which may be an occupied cell. Once set, it stops further
     /// scanning until the pointer leaves it.
     /// </summary>
     private IDropLetterArea _currentDropArea;
     /// <summary>
     /// The area that will receive the drop and currently shows the enter highlight. It is changed
     /// only through ValidDropOnCurrentDropArea.
     /// </summary>
     private IDropLetterArea _currentValidDropArea;

    /// <summary>
    /// Shared by all instances. OnBeginDrag refuses to start while it is non-empty.
    /// </summary>
    private static HashSet<GameObject> draggingLetter = new HashSet<GameObject>();

    /// <summary>
    /// Removes the highlight if the tile is destroyed mid-drag.
    /// </summary>
    void OnDestroy () {
       if (_currentValidDropArea != null) {
          _currentValidDropArea.OnLetterExit();
       }
    }

	/// <summary>
	/// Keeps raycast blocking, interactability and this component's enabled state in step with
	/// LetterState.IsDraggable.
	/// </summary>
	public void RefreshDraggable()
	{
		bool pIsDraggable = base.gameObject.GetComponent<LetterState>().IsDraggable();
		CanvasGroup pCanvasGroup = base.gameObject.GetComponent<CanvasGroup>();
		bool pDraggable = pIsDraggable;
		pCanvasGroup.blocksRaycasts = pDraggable;
		pCanvasGroup.interactable = pDraggable;
		this.enabled = pDraggable;
	}

    /// <summary>
    /// Must run before any drag, because the hit-testing and drop paths dereference these builders.
    /// The board builder is taken from the board letters builder.
    /// </summary>
    public void SetBuilders(BoardLettersBuilder blb, RackLettersBuilder rlb, RackDropHandler rdh) {
		this._rackBuilder = rlb;
		this._boardLettersBuilder = blb;
        this._boardBuilder = blb.GetBoardBuilder();
		this._rackDropHandler = rdh;
    }

    #region Drag static methods

    /// <summary>
    /// Registering the same object twice only logs a warning, as does removing one that is absent.
    /// </summary>
    private static void AddDraggingLetter(GameObject go) {
       if (!draggingLetter.Contains(go)) {
          draggingLetter.Add(go);
       } else {
          Debug.LogWarning("cannot reregister dragging letter");
       }
    }

	private static void RemoveDraggingLetter(GameObject go) {
       if (draggingLetter.Contains(go)) {
          draggingLetter.Remove(go);
       } else {
          Debug.LogWarning("dragging letter not registered");
       }
	}

    /// <summary>
    /// Destroy is deferred until the end of the frame, so iterating the set while destroying is
    /// fine. The set is then emptied without any drop or restore.
    /// </summary>
    public static void KillAllDraggingLetters() {
		foreach (GameObject go in draggingLetter) {
           GameObject.Destroy(go);
        }
        draggingLetter.Clear();
    }

    public static void CancelDraggingLetters() {
        int nb = draggingLetter.Count;
        if (nb == 0) {
           return;
        }
        // The set is copied first because each CancelDrag reaches RemoveDraggingLetter, which
        // would change the set under an active enumerator.
        GameObject[] dtrArr = new GameObject[nb];
        draggingLetter.CopyTo(dtrArr);
        for (int i = 0; i < nb; i++) {
           dtrArr[i].GetComponent<LetterDragHandler>().CancelDrag();
        }
     }

     public static bool HasDraggingLetters() {
        return (draggingLetter.Count > 0);
     }

	#endregion

    #region --- Private methods

    /// <summary>
    /// The letter's parent becomes _origin, and the letter is removed from that cell's container
    /// before the layout is saved and swapped.
    /// </summary>
    private void ExtractFromCell(Transform toContainer) {
        _origin = this.gameObject.transform.parent.gameObject;
        CellContainer cell = _origin.GetComponent<CellContainer>();
        cell.RemoveLetter();
        AddDraggingLetter(this.gameObject);

        RectTransform rectOfDraggingLetter = transform as RectTransform;
        this._origMinAnchor = rectOfDraggingLetter.anchorMin;
        this._origMaxAnchor = rectOfDraggingLetter.anchorMax;
        this._origMinOffset = rectOfDraggingLetter.offsetMin;
        this._origMaxOffset = rectOfDraggingLetter.offsetMax;
        rectOfDraggingLetter.anchorMin = _draggingMinAnchor;
        rectOfDraggingLetter.anchorMax = _draggingMaxAnchor;
        rectOfDraggingLetter.offsetMin = _draggingMinOffset;
        rectOfDraggingLetter.offsetMax = _draggingMaxOffset;
		// Passing worldPositionStays true keeps the tile visually in place while it moves under
		// the view.
		this.transform.SetParent(toContainer, true);
    }

    #endregion

    #region --- IDragHandler

    /// <summary>
    /// Only one letter can be dragged at a time, so a second pointer's drag is ignored.
    /// </summary>
    public void OnBeginDrag(PointerEventData eventData) {
        if (LetterDragHandler.HasDraggingLetters()) {
            return;
        }
		LetterState letter = this.gameObject.GetComponent<LetterState> ();
		if (!letter.IsDraggable ()) {
			Debug.LogWarning ("Try to drag undraggable letter");
			// Clearing pointerDrag keeps the event system from sending OnDrag and OnEndDrag to
			// this tile.
			eventData.dragging = false;
			eventData.pointerDrag = null;
			return;
		}

		ExtractFromCell (WordoxAppRoot.root.currentViewGameObject.transform);

		// A board letter starts with its own cell as the valid target, highlighting that cell's
		// row and column. A drop without moving therefore puts it back.
		if (letter.isOnBoard) {
			this._currentValidDropArea = this._currentDropArea = _origin.GetComponent<IDropLetterArea>();
			this._currentDropArea.OnLetterEnter();
			if (_boardLettersBuilder != null)
				_boardLettersBuilder.OnLetterDrag.Invoke();
		}

		if (letter.isOnRack && _rackBuilder != null) {
			_rackBuilder.OnLetterDrag.Invoke ();
		}

		CanvasGroup canvasGroup = this.gameObject.GetComponent<CanvasGroup>();
		// Raycasts pass through the dragged tile, so the areas underneath still receive pointer
		// hits.
		canvasGroup.blocksRaycasts = false;
		SetDraggedPosition(eventData);

		letter.Drag();

    }

    public void OnDrag(PointerEventData eventData) {
        if (_origin != null) {
            SetDraggedPosition(eventData);
        }
    }

    /// <summary>
    /// eventData is null when the call comes from CancelDrag. The letter is then read from this
    /// object and the position is not updated.
    /// </summary>
    public void OnEndDrag(PointerEventData eventData) {
        if ((_origin != null) && (eventData != null)) {
            SetDraggedPosition(eventData);
        }
        // Clears the hover highlight before any drop is attempted.
        if (_currentValidDropArea != null) {
           _currentValidDropArea.OnLetterExit();
        }
        if (_origin != null) {
            CanvasGroup canvasGroup = this.gameObject.GetComponent<CanvasGroup>();
		    canvasGroup.blocksRaycasts = true;
            LetterState letter = null;
            if (eventData != null) {
                letter = eventData.pointerDrag.GetComponent<LetterState>();
            } else {
                letter = this.gameObject.GetComponent<LetterState>();
            }
			bool isDropped = false;
            
            // When no valid area is set, the rack becomes the target, so a letter released over
            // nothing heads back to the rack.
            if (letter.isDragging) {
               if (_currentValidDropArea == null) {
                  PrepareDropInRack();
               }
               if (_currentValidDropArea != null) {
                  // Drop can return false, for example when RackDropHandler finds no free slot.
                  // The letter then goes back to _origin below.
                  isDropped = _currentValidDropArea.Drop(letter);
					_rackBuilder.Flattern();
               } else {
                  letter.CancelDrag();
               }
            }

            // Anchors are restored in every case. Only a failed or cancelled drop also reparents
            // the tile to _origin with its saved offsets, because a successful Drop has already
            // positioned it through the builder's PositionLetter.
            RectTransform rectOfDraggingLetter = transform as RectTransform;
            rectOfDraggingLetter.anchorMin = _origMinAnchor;
            rectOfDraggingLetter.anchorMax = _origMaxAnchor;
			if (!isDropped) {
				this.gameObject.transform.SetParent (_origin.transform, false); 
				rectOfDraggingLetter.offsetMin = _origMinOffset;
				rectOfDraggingLetter.offsetMax = _origMaxOffset;
			}
			_origin = null;
			RemoveDraggingLetter(this.gameObject);
        }
        _currentDropArea = _currentValidDropArea = null;
    }

    #endregion

    #region Public methods

    /// <summary>
    /// Targets the rack and then runs the normal end-of-drag path with no event data.
    /// </summary>
    public void CancelDrag() {
        PrepareDropInRack();
        OnEndDrag(null);
    }

    public void MoveTo(Vector3 position) {
		RectTransform pRectTransform = base.transform as RectTransform;
		pRectTransform.position = position;
		// For example, a point that maps to local (100, 200) ends at (100, 240) with the default
		// offset.
		Vector3 pNewLocalPosition = pRectTransform.localPosition + _draggingOffset;
		pRectTransform.localPosition = pNewLocalPosition;
    }

    #endregion

    /// <summary>
    /// Moves the tile and keeps the current area while the pointer stays inside it. Otherwise it
    /// rescans, testing the rack before the board.
    /// </summary>
    private void SetDraggedPosition(PointerEventData data) {
        Vector3 position = data.position;
        MoveTo(position);
        
        // Skip drop area asking for not necessary iteration
        if ((_currentDropArea != null) && (!_currentDropArea.IsInDropArea(position, data.pressEventCamera))) {
           _currentDropArea = null;
        }

        if (_currentDropArea == null) {
            if (_rackDropHandler.IsInDropArea(position, data.pressEventCamera)) {
				DraggingOnRack(data);
			} else if (RectTransformUtility.RectangleContainsScreenPoint(_boardBuilder.gameObject.transform as RectTransform, position, data.pressEventCamera)) {
				DraggingOnBoard(data);
			}
        }
    }

    /// <summary>
    /// Finds the row under the pointer first, then the cell within that row, and stops at the first
    /// hit.
    /// </summary>
    private void DraggingOnBoard(PointerEventData data) {
        Vector3 position = data.position;
        int nbHeight = _boardBuilder.height;
        int nbWidth = _boardBuilder.width;
        for (int h = 0; (h < nbHeight) && (_currentDropArea == null); h++) {
            RectTransform rowRect = _boardBuilder.GetRow(h).transform as RectTransform;
            if (RectTransformUtility.RectangleContainsScreenPoint(rowRect, position, data.pressEventCamera)) {
                for (int w = 0 ; (w < nbWidth) && (_currentDropArea == null) ; w++) {
					ICellBuilder cell = _boardBuilder.GetCell(w, h);
					IDropLetterArea dropLetterArea = cell.gameObject.GetComponent<IDropLetterArea>();
                    if (dropLetterArea.IsInDropArea(position, data.pressEventCamera)) {
						_currentDropArea = dropLetterArea;
                        // An occupied cell becomes the current area but not the valid one. The
                        // previous valid target and its highlight stay in place.
                        if (!cell.HasLetter()) {
                            ValidDropOnCurrentDropArea();
                        }
                    }
                }
            }
        }
    }

    /// <summary>
    /// Makes the whole-rack handler the valid target, moving the highlight from any earlier area.
    /// </summary>
    private void PrepareDropInRack() {
        _currentDropArea = _rackDropHandler;
        ValidDropOnCurrentDropArea();
    }

    /// <summary>
    /// Scans the rack cells in order and makes the first hit both the current and the valid area.
    /// </summary>
    private void DraggingOnRack(PointerEventData data) {
        Vector3 position = data.position;
		int nbCell = _rackBuilder.GetNbCell();
        for (int w = 0 ; (w < nbCell) && (_currentDropArea == null) ; w++) {
            CellContainer container = _rackBuilder.GetContainer(w, 0);
            RackCellDropHandler rdh = container.GetComponent<RackCellDropHandler>();
            if (rdh.IsInDropArea(position, data.pressEventCamera)) {
                // A letter taken from the rack follows the hovered slot, so a failed drop lands in
                // that slot rather than the old one.
                if (_origin.GetComponent<RackCellDropHandler>() != null) {
                    _origin = container.gameObject;
                }
                _currentDropArea = rdh;
                // An occupied slot is cleared by shifting letters one step at a time from the free
                // slot toward it. For example, free index 4 and hovered slot 1 give swaps (4,3),
                // (3,2) and (2,1), which moves the gap to slot 1.
                if (container.letter != null) {
                    int freeIndex = _rackBuilder.GetFreeIndex(true);
                    if (freeIndex != w) {
                        int increment = (freeIndex > w) ? -1 : 1;
                        int i = freeIndex;
                        while (i != w) {
                            _rackBuilder.Swap(i, i + increment);
                            i += increment;
                        }
                    }
                }
                ValidDropOnCurrentDropArea();
            }
        }
        // Over the rack but not over a cell, the rack handler becomes the valid target. The
        // current area is reset so the next move scans again.
        if (_currentDropArea == null) {
            _currentDropArea = _rackDropHandler;
            ValidDropOnCurrentDropArea();
            _currentDropArea = null;
        }
    }

	/// <summary>
	/// Expects _currentDropArea to be set. It exits the old target before entering the new one, so
	/// only one area is highlighted at a time.
	/// </summary>
	private void ValidDropOnCurrentDropArea()
	{
		if (_currentValidDropArea != null) {
			_currentValidDropArea.OnLetterExit ();
		}
		_currentValidDropArea = _currentDropArea;
		_currentValidDropArea.OnLetterEnter();
	}
}
