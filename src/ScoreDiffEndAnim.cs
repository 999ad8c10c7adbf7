/*
 * Fires the animator's End trigger when DiffEnd is called.
 */
using UnityEngine;
using UnityEngine.UI;

public class ScoreDiffEndAnim : AnimBehavior
{
	private static int End = Animator.StringToHash("End");

	public void DiffEnd()
	{
		AddTrigger(End);
	}
}
