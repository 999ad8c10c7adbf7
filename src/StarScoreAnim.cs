/*
 * Keeps a star count as the text of a UI label, adding one when the Add1 animation finishes and
 * never going below zero on removal.
 */
using UnityEngine;
using UnityEngine.UI;

public class StarScoreAnim : AnimBehavior {

	public Text text;

	private static int Add1 = Animator.StringToHash("Add1");

	public void AddStar() {
		AddTrigger(Add1);
	}
	public override void OnFinished() {
		Svc<SvcSound>.Instance.OnStarToScore();
		text.text = (int.Parse(text.text) + 1).ToString();
	}

	public void RemoveStar() {
		int score = int.Parse(text.text) - 1;
		if (score >= 0) {
			text.text = score.ToString();
		}
	}

	public void RemoveAllStars() {
		text.text = "0";
	}
}
