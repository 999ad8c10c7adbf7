/*
 * Registers its AudioSource with SoundManager on Awake and keeps the returned source, which can be
 * an existing one with the same clip. Stop, also run on destroy, hands it back to fade out.
 */
using UnityEngine;

public class SoundRegister : MonoBehaviour
{
	public AudioSource source;

	public float appearDuring;

	public float disappearDuring;

	public void Awake()
	{
		this.source = SoundManager.GetInstance().AddAudioSource(this.source, this.appearDuring, this.disappearDuring);
	}

	public void Stop()
	{
		SoundManager instance = SoundManager.GetInstance();
		if (instance != null)
		{
			instance.RemoveAudioSource(this.source);
		}
	}

	private void OnDestroy()
	{
		this.Stop();
	}
}
