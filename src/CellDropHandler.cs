/*
 * Drop target for one board cell. Hovering lights up the cell's whole row and column on the board
 * builder found in the parents. Dropping a letter plays a sound, gives the letter this cell's
 * coordinates and asks BoardLettersBuilder to position it.
 */
using UnityEngine;
using UnityEngine.EventSystems;

[RequireComponent(typeof(ICellBuilder))]
public class CellDropHandler : AbstractLetterDropHandler {
    /// <summary>
    /// Looked up through the parents on every access rather than cached.
    /// </summary>
    private ABoardBuilder _boardBuilder {
        get {
            return base.GetComponentInParent<ABoardBuilder>();
        }
    }

    private BoardLettersBuilder _boardLettersBuilder {
        get {
            return base.GetComponentInParent<BoardLettersBuilder>();
        }
    }

    #region --- AbstractLetterDropHandler

    /// <summary>
    /// Always reports success. The letter takes the cell's w and h before PositionLetter reads them
    /// back from the letter.
    /// </summary>
    public override bool Drop(LetterState letter) {
		Svc<SvcSound>.Instance.OnDropLetterOnBoard();
		ICellBuilder cell = base.GetComponent<ICellBuilder>();
		letter.DropOnBoard(cell.w, cell.h);
		_boardLettersBuilder.PositionLetter (letter.gameObject, letter.w, letter.h, true);
		return true;
    }

    /// <summary>
    /// Highlights a cross through the cell. For example, cell (w=3, h=5) on a 15 by 15 board flags
    /// 15 cells in row 5 and 15 in column 3, and the cell itself is set twice.
    /// </summary>
    public override void OnLetterEnter() {
        SetRowOver(true);
        SetColumnOver(true);
    }

    public override void OnLetterExit() {
        SetRowOver(false);
        SetColumnOver(false);
    }

    #endregion

    #region --- Private methods

    /// <summary>
    /// Does nothing when there is no board builder in the parents. Otherwise it walks every column
    /// index at the cell's fixed h.
    /// </summary>
    private void SetRowOver(bool isOver) {
        if (_boardBuilder == null) {
            return;
        }
        ICellBuilder cell = base.GetComponent<ICellBuilder>();
        int nb = _boardBuilder.width;
        for (int i = 0; i < nb; i++) {
            _boardBuilder.GetCell(i, cell.h).isOver = isOver;
        }
    }

	/// <summary>
	/// Same as SetRowOver, but it walks every row index at the cell's fixed w.
	/// </summary>
	private void SetColumnOver(bool isOver) {
        if (_boardBuilder == null) {
            return;
        }
        ICellBuilder cell = base.GetComponent<ICellBuilder>();
        int nb = _boardBuilder.height;
        for (int i = 0; i < nb; i++) {
            _boardBuilder.GetCell(cell.w, i).isOver = isOver;
        }
    }

    #endregion
}
