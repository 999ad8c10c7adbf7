/*
 * Shows a signed score difference. Setting diff updates the text, the animator's Positive flag and
 * the launch trigger.
 */
using UnityEngine;
using UnityEngine.UI;

public class ScoreDiffAnim : AnimBehavior
{
	public Text diffText;

	private int _diff = 0;

	public string positiveFormat = "+{0}";
	public string negativeFormat = "-{0}";

	private static int AddStar = Animator.StringToHash("AddStar");

	public int diff
	{
		set
		{
			_diff = value;
			ApplyDiff();
			_anim.SetBool("Positive", value >= 0);
			AddLaunchTrigger();
		}
	}

	public void ApplyDiff()
	{
		// Negative values are formatted by absolute value, so -5 with the default format shows
		// "-5", not "--5".
		diffText.text = (_diff >= 0) ? string.Format(positiveFormat, _diff) : string.Format(negativeFormat, Mathf.Abs(_diff));
	}

	public void AddToDiff(int score)
	{
		// Only fires AddStar. The text changes when ApplyDiff is next called.
		_diff += score;
		_anim.SetTrigger(AddStar);
	}
}
