/*
 * One cell of the fixed nine-by-nine board. SetParameters derives the cell's coordinates,
 * special-cell flags and row and column neighbours from its own name and the scene hierarchy, then
 * paints a checkerboard background. While a dragged letter is over the cell, every cell in its row
 * and column is flagged as over and recoloured. Dropping a letter plays a sound, records the board
 * position on the LetterState and asks BoardLettersBuilder to place the letter's object.
 */
using UnityEngine;
using UnityEngine.UI;

[ExecuteInEditMode]
public class FixedCellBuilder : AbstractLetterDropHandler, ICellBuilder {

	[SerializeField]
	private Graphic _background;

	[SerializeField]
	private int _w;
	[SerializeField]
	private int _h;
	[SerializeField]
	public bool _isVortex;
	[SerializeField]
	public bool _isStar;
	[SerializeField]
	public bool _isStart;
    [SerializeField]
    private BoardLettersBuilder _boardLettersBuilder;

	[SerializeField]
	public FixedCellBuilder[] _rowNeighboor;
	[SerializeField]
	public FixedCellBuilder[] _colNeighboor;

    private bool _isOver = false;
    private ColorChooser.WordoxColorKey _lightColor = ColorChooser.WordoxColorKey.GAMEBOARD_LIGHT;
    private ColorChooser.WordoxColorKey _darkColor = ColorChooser.WordoxColorKey.GAMEBOARD_DARK;
    private ColorChooser.WordoxColorKey _lightOverColor = ColorChooser.WordoxColorKey.GAMEBOARD_LIGHT_OVER;
    private ColorChooser.WordoxColorKey _darkOverColor = ColorChooser.WordoxColorKey.GAMEBOARD_DARK_OVER;

    void Update()
    {
    }

	/// <summary>
	/// The row comes from the single character at index 5 of the object's name and the column from
	/// index 7, so each must be one digit from 0 to 8.
	/// </summary>
	void SetParameters()
	{
		_w = int.Parse(gameObject.name.Substring(7, 1));
		_h = int.Parse(gameObject.name.Substring(5, 1));
        _background = transform.GetChild(0).GetComponent<Graphic>();
		// Vortex cells are the four corners; the start cell is the centre (4,4).
		_isVortex = (_h == 0 || _h == 8) && (_w == 0 || _w == 8);
		_isStart = (_h == 4 && _w == 4);
		
		if(transform.childCount > 1)
        {
			GameObject letterStar = transform.GetChild(1).gameObject;
                
			// A cell counts as a star only when its second child is named "star".
			_isStar = letterStar.name.Equals("star");
		}

        ApplyColor();

		_rowNeighboor = new FixedCellBuilder[9];
		_colNeighboor = new FixedCellBuilder[9];
		for(int i =0;i<9;i++)
		{
			// Row neighbours are the nine children of this cell's parent row, this cell included.
			_rowNeighboor[i] = transform.parent.GetChild(i).gameObject.GetComponent<FixedCellBuilder>() ;
		}
		for(int y = 0; y<9;y++)
		{
			// Column neighbours are the child at this cell's column index in each of the nine rows
			// under the grandparent, this cell included.
			_colNeighboor[y] = transform.parent.parent.GetChild(y).GetChild(_w).gameObject.GetComponent<FixedCellBuilder>();	
		}

        _boardLettersBuilder = GetComponentInParent<BoardLettersBuilder>();
	}

    private bool isDark
    {
        get
        {
            // Dark when row and column parity differ, giving a checkerboard: (0,1) is dark and
            // (1,1) is light.
            return !(((_h & 1) == (_w & 1)));
        }
    }

    private void ApplyColor()
    {
        // Picks one of four colours from the parity and the over flag; for instance a dark cell
        // under a hovering letter uses GAMEBOARD_DARK_OVER.
        _background.color = ColorChooser.COLORS[
            isDark ? (_isOver ? _darkOverColor : _darkColor) : (_isOver ? _lightOverColor : _lightColor)
        ];
    }

    public bool isOver
    {
        get { return _isOver; }
        set
        {
            _isOver = value;
            ApplyColor();
        }
    }
    
	public bool HasLetter()
	{
        // Reads the CellContainer on the same GameObject.
        return GetComponent<CellContainer>().hasLetter;
	}


	public int w
	{
		get
		{
			return _w;
		}
	}

	public int h
	{
		get
		{
			return _h;
		}
	}
	
	public bool isVortex
	{
		get
		{
			return _isVortex;
		}
	}
	
	public bool isStar
	{
		get
		{
			return _isStar;
		}
	}
	
	public bool isStart
	{
		get
		{
			return _isStart;
		}
	}

    #region ILetterDropHandler implementation

    public override bool Drop(LetterState letter)
    {
        Svc<SvcSound>.Instance.OnDropLetterOnBoard();

        letter.DropOnBoard(w, h);
        // Uses the letter's w and h, which DropOnBoard has just set to this cell's coordinates.
        _boardLettersBuilder.PositionLetter(letter.gameObject, letter.w, letter.h, true);
        return true;
    }

    public override void OnLetterEnter()
    {
        // Highlights the whole row and column through the crossing point; OnLetterExit clears both
        // again.
        SetRowOver(true);
        SetColumnOver(true);
    }

    public override void OnLetterExit()
    {
        SetRowOver(false);
        SetColumnOver(false);
    }

    private void SetRowOver(bool isOver)
    {
        int nbItems = _rowNeighboor.Length;
        for (int idx = 0; idx < nbItems; idx++)
        {
            _rowNeighboor[idx].isOver = isOver;
        }
    }

    private void SetColumnOver(bool isOver)
    {
        int nbItems = _colNeighboor.Length;
        for (int idx = 0; idx < nbItems; idx++)
        {
            _colNeighboor[idx].isOver = isOver;
        }
    }



    #endregion

    #region ICellBuilder implementation

    GameObject ICellBuilder.gameObject
    {
        get { return gameObject; }
    }

    #endregion
}
