/*
 * Transfers a star count into a score through the animator: the setter fires RemoveAll for
 * negatives, ignores zero, or stores a positive count and fires Score1, and each NextStarScore
 * moves one star into the score diff and re-fires Score1.
 */
using UnityEngine;

public class StarToScoreAnim : AnimBehavior {

	private static int Score1 = Animator.StringToHash("Score1");
	private static int StarScore = Animator.StringToHash("StarScore");
	private static int RemoveAll = Animator.StringToHash("RemoveAll");

	[SerializeField]
	public Transform _starScoreTarget;
	[SerializeField]
	public Transform _starScore;
	[SerializeField]
	public Transform _starScoreOrigin;
	[SerializeField]
	public ScoreDiffAnim _score;

	public float _starScoreTranslationStep;

	public int starToScore {
		set {
			if (value < 0)
				AddTrigger(RemoveAll);
			else if (value > 0) {
				_anim.SetInteger(StarScore, value);
				AddTrigger(Score1);
			}
		}
	}

	public void NextStarScore() {
		int starToScore = _anim.GetInteger(StarScore);
		if (starToScore > 0) {
			Svc<SvcSound>.Instance.OnStarToScore();
			_score.AddToDiff(1);
			_anim.SetInteger(StarScore, starToScore - 1);
		}
		// Fires even at zero, so the animator receives Score1 again after the count runs out.
		_anim.SetTrigger(Score1);
	}

	public void Update(){
		if (_starScoreTranslationStep > 0) {
			_starScore.transform.position = Vector3.Lerp(_starScoreOrigin.transform.position, _starScoreTarget.transform.position, _starScoreTranslationStep);
		}
	}
}
