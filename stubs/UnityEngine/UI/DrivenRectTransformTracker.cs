// Stand-in for the Unity engine's DrivenRectTransformTracker and DrivenTransformProperties (an editor-only lock on driven values: nothing to track here).
namespace UnityEngine
{
	[System.Flags]
	public enum DrivenTransformProperties
	{
		None = 0,
		SizeDeltaX = 1 << 12,
		SizeDeltaY = 1 << 13
	}

	public struct DrivenRectTransformTracker
	{
		public void Add(Object driver, RectTransform rectTransform, DrivenTransformProperties drivenProperties) { }
		public void Clear() { }
	}
}
