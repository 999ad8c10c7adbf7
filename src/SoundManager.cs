/*
 * Keeps one manager component, found in the scene or created on demand, that takes registered
 * AudioSources and fades their volume in and out. A source starts in the fading-in list at volume
 * zero and moves to the playing list once it reaches the volume it was registered with. When
 * removed, it goes to the fading-out list and is destroyed once silent. Every applied volume is
 * the fade level times a master level saved in PlayerPrefs. Fades advance in Update by real time
 * since startup, so they ignore Time.timeScale.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[RequireComponent(typeof(AudioListener))]
public class SoundManager : MonoBehaviour
{
	private const string MASTER_LEVEL_PREF = "SoundMasterLevel";

	private static SoundManager _instance = null;

	/// <summary>
	/// Starts at zero, so the first Update's dt covers all real time since startup.
	/// </summary>
	private float _lastRealTimeSinceStartup;

	private float _masterLevel = 1f;

	private List<SoundManager.Sound> _innerSources = new List<SoundManager.Sound>();

	private List<SoundManager.Sound> _playingSources = new List<SoundManager.Sound>();

	private List<SoundManager.Sound> _outerSources = new List<SoundManager.Sound>();

	/// <summary>
	/// Scratch list of indexes collected in ascending order during a loop and removed afterwards,
	/// so no list changes while it is being iterated.
	/// </summary>
	private List<int> _indexesToRemove = new List<int>();

	public float masterLevel
	{
		get
		{
			return this._masterLevel;
		}
		// Only playing sources are rescaled here; fading sources pick up the new level on their
		// next Update step.
		set 
		{
			this._masterLevel = value;
			for (int i = 0; i < this._playingSources.Count; i++)
			{
				this._playingSources[i].source.volume = this._masterLevel * this._playingSources[i].volume;
			}
			PlayerPrefs.SetFloat(MASTER_LEVEL_PREF, value);
		}
	}

	public static SoundManager GetInstance()
	{
		if (SoundManager._instance == null)
		{
			SoundManager._instance = (UnityEngine.Object.FindObjectOfType(typeof(SoundManager)) as SoundManager);
			if (SoundManager._instance == null)
			{
				GameObject gameObject = new GameObject("SoundManager");
				SoundManager._instance = (gameObject.AddComponent(typeof(SoundManager)) as SoundManager);
			}
		}
		return SoundManager._instance;
	}

	public void Awake()
	{
		this._masterLevel = PlayerPrefs.GetFloat(MASTER_LEVEL_PREF, 1f);
	}

	/// <summary>
	/// If a new source is looping and plays on awake, and its clip is already managed, its
	/// GameObject is destroyed and the existing source is returned. An existing source that was
	/// fading out goes back to fading in from its current volume. Callers must keep the returned
	/// source. Any other source is reparented under the manager, starts silent and fades in toward
	/// its authored volume.
	/// </summary>
	public AudioSource AddAudioSource(AudioSource audioSource, float appearDuring, float disappearDuring)
	{
		if (audioSource.loop && audioSource.playOnAwake)
		{
			SoundManager.Sound sound = this.SearchSoundFromAudioClip(this._innerSources, audioSource);
			SoundManager.Sound sound2 = this.SearchSoundFromAudioClip(this._playingSources, audioSource);
			SoundManager.Sound sound3 = this.SearchSoundFromAudioClip(this._outerSources, audioSource);
			if (sound != null || sound2 != null || sound3 != null)
			{
				UnityEngine.Object.Destroy(audioSource.gameObject);
				if (sound != null)
				{
					return sound.source;
				}
				if (sound2 != null)
				{
					return sound2.source;
				}
				if (sound3 != null)
				{
					this._innerSources.Add(sound3);
					this._outerSources.Remove(sound3);
					return sound3.source;
				}
			}
		}
		SoundManager.Sound sound4 = new SoundManager.Sound();
		sound4.source = audioSource;
		sound4.maxVolume = audioSource.volume;
		sound4.fadeInDuration = appearDuring;
		sound4.fadeOutDuring = disappearDuring;
		sound4.volume = 0f;
		audioSource.transform.parent = base.gameObject.transform;
		audioSource.volume = sound4.volume * this._masterLevel;
		this._innerSources.Add(sound4);
		return audioSource;
	}

	private SoundManager.Sound SearchSoundFromAudioClip(List<SoundManager.Sound> list, AudioSource audiosource)
	{
		for (int i = 0; i < list.Count; i++)
		{
			SoundManager.Sound sound = list[i];
			if (sound.source.clip.Equals(audiosource.clip))
			{
				return sound;
			}
		}
		return null;
	}

	/// <summary>
	/// Moves the first entry holding this source from the fading-in list and from the playing list
	/// to the fading-out list; the source is destroyed later, when its fade ends.
	/// </summary>
	public void RemoveAudioSource(AudioSource source)
	{
		this._indexesToRemove.Clear();
		for (int i = 0; i < this._innerSources.Count; i++)
		{
			if (this._innerSources[i].source.Equals(source))
			{
				this._outerSources.Add(this._innerSources[i]);
				this._indexesToRemove.Add(i);
				break;
			}
		}
		this.ListRemove(this._indexesToRemove, this._innerSources);
		this._indexesToRemove.Clear();
		for (int j = 0; j < this._playingSources.Count; j++)
		{
			if (this._playingSources[j].source.Equals(source))
			{
				this._outerSources.Add(this._playingSources[j]);
				this._indexesToRemove.Add(j);
				break;
			}
		}
		this.ListRemove(this._indexesToRemove, this._playingSources);
	}

	public void Update()
	{
		float realtimeSinceStartup = Time.realtimeSinceStartup;
		float dt = realtimeSinceStartup - this._lastRealTimeSinceStartup;
		this.UpdateAppearSound(dt);
		this.UpdateDisappearSound(dt);
		this._lastRealTimeSinceStartup = realtimeSinceStartup;
	}

	private void UpdateAppearSound(float dt)
	{
		this._indexesToRemove.Clear();
		for (int i = 0; i < this._innerSources.Count; i++)
		{
			SoundManager.Sound sound = this._innerSources[i];
			if (sound.source.isPlaying)
			{
				if (sound.fadeInDuration > 0f)
				{
					// Example: maxVolume 0.8, fadeInDuration 2 and dt 0.5 add 0.2 per step, so
					// four steps reach 0.8 and the sound moves to the playing list. A source that
					// is not playing keeps its volume.
					sound.volume += dt * (sound.maxVolume / sound.fadeInDuration);
				}
				else
				{
					sound.volume = sound.maxVolume;
				}
				if (sound.volume >= sound.maxVolume)
				{
					sound.volume = sound.maxVolume;
					this._playingSources.Add(sound);
					this._indexesToRemove.Add(i);
				}
				sound.source.volume = sound.volume * this._masterLevel;
			}
		}
		this.ListRemove(this._indexesToRemove, this._innerSources);
	}

	private void UpdateDisappearSound(float dt)
	{
		this._indexesToRemove.Clear();
		for (int i = 0; i < this._outerSources.Count; i++)
		{
			SoundManager.Sound sound = this._outerSources[i];
			// Fading out runs whether or not the source is playing. A zero duration silences it on
			// the next step, and at or below zero its whole GameObject is destroyed.
			if (sound.fadeOutDuring > 0f)
			{
				sound.volume -= dt * (sound.maxVolume / sound.fadeOutDuring);
			}
			else
			{
				sound.volume = 0f;
			}
			if (sound.volume > 0f)
			{
				sound.source.volume = sound.volume * this._masterLevel;
			}
			else
			{
				this._indexesToRemove.Add(i);
				UnityEngine.Object.Destroy(sound.source.gameObject);
			}
		}
		this.ListRemove(this._indexesToRemove, this._outerSources);
	}

	/// <summary>
	/// Removes from the last index backward so the earlier indexes still point at the same entries.
	/// </summary>
	private void ListRemove(List<int> indexes, List<SoundManager.Sound> list)
	{
		for (int i = indexes.Count - 1; i >= 0; i--)
		{
			list.RemoveAt(indexes[i]);
		}
	}

	private class Sound
	{
		public AudioSource source;

		public float volume;

		public float maxVolume;

		public float fadeInDuration;

		public float fadeOutDuring;
	}
}
