using System.Collections;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Tells the subclass when its tester graphic is culled (scrolled out of its mask) or shown again,
/// for as long as OnCullChanged answers true.
/// </summary>
public abstract class CullTesterBehavior : MonoBehaviour
{
	protected abstract MaskableGraphic GetCullTester();

	/// <summary>
	/// Returns true to keep being told of changes.
	/// </summary>
	protected abstract bool OnCullChanged(bool invisible);

	protected void Start()
	{
		StartCoroutine(TestFirstState());
	}

	private IEnumerator TestFirstState()
	{
		// Culling is worked out when the canvas renders, so the first state is read at the end of the frame.
		yield return new WaitForEndOfFrame();
		MaskableGraphic tester = GetCullTester();
		if (OnCullChanged(tester.canvasRenderer.cull))
			tester.onCullStateChanged.AddListener(HandleCullStateChanged);
	}

	private void HandleCullStateChanged(bool invisible)
	{
		if (!OnCullChanged(invisible))
			GetCullTester().onCullStateChanged.RemoveListener(HandleCullStateChanged);
	}
}
