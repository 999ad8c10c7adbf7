/*
 * Gives list entries a CanvasGroup fade that can be applied at once or over time. A new request
 * stops any fade still running, then either sets alpha directly or starts a coroutine that steps
 * alpha by frame time until it reaches the target.
 */
using System.Collections;
using System.Collections.Generic;

using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using wordox.model;
using wordox.model.dto;

public abstract class Leagues_ListEntry : ItemInScrollableList
{
	/// <summary>
	/// Alpha change per second, so a full fade takes about a quarter of a second.
	/// </summary>
	protected const float _visibilityTransitionSpeed = 4.0f;

	[SerializeField] protected CanvasGroup _canvasGroup;

	Coroutine _visibilityRoutine;

	public void SetVisible(bool visible, bool immediate = true)
	{
		if (_visibilityRoutine != null)
		{
			// The coroutine is started on the app root rather than on this entry, so it must be
			// stopped through that same root object.
			WordoxAppRoot.root.StopCoroutine(_visibilityRoutine);
			_visibilityRoutine = null;
		}
		if (immediate)
			_canvasGroup.alpha = visible ? 1 : 0;
		else
			_visibilityRoutine = WordoxAppRoot.root.StartCoroutine(SetVisibleRoutine(visible));
	}

	IEnumerator SetVisibleRoutine(bool visible)
	{
		if (visible)
		{
			while (_canvasGroup.alpha < 1.0f)
			{
				_canvasGroup.alpha += Time.deltaTime * _visibilityTransitionSpeed;
				yield return null;
			}
		}
		else
		{
			while (_canvasGroup.alpha > 0.0f)
			{
				_canvasGroup.alpha -= Time.deltaTime * _visibilityTransitionSpeed;
				yield return null;
			}
		}

		yield return null;
	}
}
