using UnityEngine;

/// <summary>
/// Resizes a texture in place, sampling its old pixels.
/// </summary>
public static class TextureScale
{
	/// <summary>
	/// Each new pixel blends the four old pixels nearest to its position, weighted by distance.
	/// </summary>
	public static void Bilinear(Texture2D tex, int newWidth, int newHeight)
	{
		int oldWidth = tex.width;
		int oldHeight = tex.height;
		Color[] oldColors = tex.GetPixels();
		Color[] newColors = new Color[newWidth * newHeight];
		float ratioX = newWidth > 1 ? (oldWidth - 1f) / (newWidth - 1f) : 0f;
		float ratioY = newHeight > 1 ? (oldHeight - 1f) / (newHeight - 1f) : 0f;

		for (int y = 0; y < newHeight; y++)
		{
			float fy = y * ratioY;
			int y0 = Mathf.FloorToInt(fy);
			int y1 = Mathf.Min(y0 + 1, oldHeight - 1);
			float ty = fy - y0;
			for (int x = 0; x < newWidth; x++)
			{
				float fx = x * ratioX;
				int x0 = Mathf.FloorToInt(fx);
				int x1 = Mathf.Min(x0 + 1, oldWidth - 1);
				float tx = fx - x0;
				Color bottom = oldColors[y0 * oldWidth + x0] * (1f - tx) + oldColors[y0 * oldWidth + x1] * tx;
				Color top = oldColors[y1 * oldWidth + x0] * (1f - tx) + oldColors[y1 * oldWidth + x1] * tx;
				newColors[y * newWidth + x] = bottom * (1f - ty) + top * ty;
			}
		}

		tex.Resize(newWidth, newHeight);
		tex.SetPixels(newColors);
		tex.Apply();
	}
}
