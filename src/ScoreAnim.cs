/*
 * Setting newScore stores the value and fires the launch trigger. UpdateScore then plays the score
 * sound and shows the stored value.
 */
using UnityEngine;
using UnityEngine.UI;

public class ScoreAnim : AnimBehavior
{
	public Text playerScore;

	private int _score = 0;

	public int newScore
	{
		get
		{
			return _score;
		}
		set
		{
			_score = value;
			AddLaunchTrigger();
		}
	}

	public void UpdateScore()
	{
		Svc<SvcSound>.Instance.OnScore();
		playerScore.text = newScore.ToString();
	}
}
