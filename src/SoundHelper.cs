/*
 * Passes click, popup-button click and given-source play requests straight to
 * Svc<SvcSound>.Instance.
 */
using com.selrilio.core.services;
using UnityEngine;

public class SoundHelper : MonoBehaviour
{
	public void PlayClickSound()
	{
		Svc<SvcSound>.Instance.OnClick();
	}

	public void PlayPopupButtonClickSound()
	{
		Svc<SvcSound>.Instance.OnPopupButtonClick();
	}

	public void Play(AudioSource source)
	{
		Svc<SvcSound>.Instance.Play(source, 0f);
	}
}
