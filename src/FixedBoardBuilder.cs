/*
 * Fixed nine-by-nine board whose rows and cells come from serialized arrays set up in the scene.
 */
using UnityEngine;
using wordox.model.dto;
using UnityEngine.Events;
using wordox.model;

public class FixedBoardBuilder : ABoardBuilder
{
    private const int _width = 9;
    private const int _height = 9;

    [SerializeField]
    private GameObject[] rows;

    [SerializeField]
    private GameObject[] _cells;

    public override int width {
        get {
            return _width;
        }
    }

    public override int height {
        get {
            return _height;
        }
    }

    public override GameObject GetRow(int h)
    {
        return rows[h];
    }

    public override ICellBuilder GetCell(int w, int h)
    {
        // Cells are stored row by row, so column 2 of row 3 is element 2 + 3*9 = 29.
        int i = w + h * 9;
        return _cells[i].GetComponent<ICellBuilder>();
    }

}
