/*
 * Abstract board component that exposes grid width and height, row objects by index and cell
 * builders by column and row.
 */
using UnityEngine;
using wordox.model.dto;
using UnityEngine.Events;
using wordox.model;

public abstract class ABoardBuilder : MonoBehaviour
{

	public abstract int width { get; }
	public abstract int height { get; }
    
    public abstract GameObject GetRow(int h);

    public abstract ICellBuilder GetCell(int w, int h);


}
