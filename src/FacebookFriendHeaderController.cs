/*
 * Animates a header label through a queue of texts. The head of _buff is the text being animated
 * in, staged in _duplicateText while the Animator runs its trigger. ApplyText commits it to
 * _visibleText and starts the next one, and texts that are already visible are dropped without
 * animating.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class FacebookFriendHeaderController : MonoBehaviour
{
	[SerializeField]
	private Text _visibleText;

	[SerializeField]
	private Text _duplicateText;

	[SerializeField]
	private Animator _anim;

	private List<string> _buff = new List<string>();

	private static int ANIM_KEY = Animator.StringToHash("changeText");

	public void SetAnimatedText(string t)
	{
		bool wasEmpty = _buff.Count == 0;
		// Asking for a text that is already queued cancels everything queued after it, so [B, C,
		// D] plus B leaves [B].
		if (_buff.Contains(t))
		{
			int index = _buff.IndexOf(t);
			int lastIndex = _buff.Count - 1;
			if (index < lastIndex)
			{
				_buff.RemoveRange(index + 1, lastIndex - index);
			}
		}
		else
		{
			_buff.Add(t);
		}
		if (wasEmpty)
		{
			NextStep();
		}
	}

	private void NextStep()
	{
		if (_buff.Count == 0)
		{
			return;
		}
		string nextText = _buff[0];
		if (_visibleText.text.Equals(nextText))
		{
			_buff.RemoveAt(0);
			NextStep();
		}
		else
		{
			_duplicateText.text = nextText;
			_anim.SetTrigger(ANIM_KEY);
		}
	}

	public void ApplyText()
	{
		_buff.RemoveAt(0);
		_visibleText.text = _duplicateText.text;
		NextStep();
	}

	public void SetText(string t)
	{
		_visibleText.text = t;
	}
}
