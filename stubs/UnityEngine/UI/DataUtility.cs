// Stand-in for the Unity engine's UnityEngine.Sprites.DataUtility (UVs and padding of a sprite within its texture).
namespace UnityEngine.Sprites
{
	public static class DataUtility
	{
		// The sprite's rect as fractions of its texture (xMin, yMin, xMax, yMax).
		public static Vector4 GetOuterUV(Sprite sprite)
		{
			Texture tex = sprite.texture;
			if (tex == null || tex.width == 0 || tex.height == 0)
				return new Vector4(0f, 0f, 1f, 1f);
			Rect r = sprite.rect;
			return new Vector4(r.xMin / tex.width, r.yMin / tex.height, r.xMax / tex.width, r.yMax / tex.height);
		}

		// Transparent margins trimmed off the sprite (left, bottom, right, top). Sprites here are never
		// trimmed, so their rect is the whole image.
		public static Vector4 GetPadding(Sprite sprite)
		{
			return Vector4.zero;
		}
	}
}
