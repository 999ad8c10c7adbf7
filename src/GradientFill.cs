using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// A plain quad whose four corners take their own colour: color is the bottom-left one.
/// </summary>
public class GradientFill : MaskableGraphic
{
	public Color colorTopLeft = Color.white;
	public Color colorTopRight = Color.white;
	public Color colorBottomRight = Color.white;

	protected override void OnPopulateMesh(VertexHelper vh)
	{
		Rect r = GetPixelAdjustedRect();
		vh.Clear();
		vh.AddVert(new Vector3(r.xMin, r.yMin), color, new Vector2(0f, 0f));
		vh.AddVert(new Vector3(r.xMin, r.yMax), colorTopLeft, new Vector2(0f, 1f));
		vh.AddVert(new Vector3(r.xMax, r.yMax), colorTopRight, new Vector2(1f, 1f));
		vh.AddVert(new Vector3(r.xMax, r.yMin), colorBottomRight, new Vector2(1f, 0f));
		vh.AddTriangle(0, 1, 2);
		vh.AddTriangle(2, 3, 0);
	}
}
