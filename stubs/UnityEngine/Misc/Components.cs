// Stand-in for the Unity engine's plain components: Camera, Canvas, CanvasGroup, CanvasRenderer, AudioSource/AudioClip/AudioListener (no rendering, no audio), RectOffset, ICanvasRaycastFilter and RectTransformUtility.
using System;

namespace UnityEngine
{
	public class Camera : Behaviour
	{
		public RenderTexture targetTexture { get; set; }
		public Color backgroundColor { get; set; } = new Color(0.19f, 0.3f, 0.47f, 0f);
		/// Nothing is drawn: the target is only cleared to the background colour.
		public void Render() { if (targetTexture != null) targetTexture.Clear(backgroundColor); }
	}

	public class Canvas : Behaviour
	{
		/// Layout is stored values here, so there is nothing to bring up to date.
		public static void ForceUpdateCanvases() { }
	}

	/// Nothing is drawn, so nothing is culled.
	public class CanvasRenderer : Component
	{
		public bool cull { get; set; }
	}

	public class CanvasGroup : Behaviour
	{
		public float alpha { get; set; } = 1f;
		public bool interactable { get; set; } = true;
		public bool blocksRaycasts { get; set; } = true;
	}

	public class AudioClip : Object
	{
	}

	public class AudioListener : Behaviour { }

	/// No audio output: playing ends at once, so isPlaying stays false.
	public class AudioSource : Behaviour
	{
		public AudioClip clip { get; set; }
		public float volume { get; set; } = 1f;
		public bool loop { get; set; }
		public bool playOnAwake { get; set; } = true;
		public bool isPlaying { get { return false; } }
		public void Play() { }
		public void PlayDelayed(float delay) { }
		public void Stop() { }
	}

	/// Lets a component refuse raycasts at some points of its rect.
	public interface ICanvasRaycastFilter
	{
		bool IsRaycastLocationValid(Vector2 sp, Camera eventCamera);
	}

	[Serializable]
	public class RectOffset
	{
		public int left, right, top, bottom;
		public RectOffset() { }
		public RectOffset(int left, int right, int top, int bottom) { this.left = left; this.right = right; this.top = top; this.bottom = bottom; }
		public int horizontal { get { return left + right; } }
		public int vertical { get { return top + bottom; } }
	}

	public static class RectTransformUtility
	{
		/// Screen point of a world point: the canvas is an overlay, so x and y are kept.
		public static Vector2 WorldToScreenPoint(Camera cam, Vector3 worldPoint) { return new Vector2(worldPoint.x, worldPoint.y); }

		public static bool RectangleContainsScreenPoint(RectTransform rect, Vector2 screenPoint, Camera cam)
		{
			if (rect == null) return false;
			Vector3[] c = new Vector3[4];
			rect.GetWorldCorners(c);
			float minX = Math.Min(Math.Min(c[0].x, c[1].x), Math.Min(c[2].x, c[3].x)), maxX = Math.Max(Math.Max(c[0].x, c[1].x), Math.Max(c[2].x, c[3].x));
			float minY = Math.Min(Math.Min(c[0].y, c[1].y), Math.Min(c[2].y, c[3].y)), maxY = Math.Max(Math.Max(c[0].y, c[1].y), Math.Max(c[2].y, c[3].y));
			return screenPoint.x >= minX && screenPoint.x <= maxX && screenPoint.y >= minY && screenPoint.y <= maxY;
		}
	}
}
