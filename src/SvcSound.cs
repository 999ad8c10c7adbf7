/*
 * Plays short sound effects from a Sound prefab's SoundList. Play only queues a request, and only
 * when sound effects are enabled and the source has a clip. Update starts every queued request and
 * empties the queue. The On... methods map UI and game events to SoundList entries with no delay.
 */
using UnityEngine;
using System.Collections.Generic;

public class SvcSound : Svc<SvcSound> {


	private GameObject _soundManager;
	private SoundList _soundList;

	/// <summary>
	/// Requests gathered since the last Update; the capacity of 5 is only an initial size.
	/// </summary>
	readonly List<PlayParams> _listToPlay = new List<PlayParams>(5);
	private struct PlayParams {
		public AudioSource source;
		public float delay;
		public PlayParams(AudioSource source, float delay) {
			this.source = source;
			this.delay = delay;
		}
	}

	public override void Start() {
		base.Start();
		// Start must run before the On... methods, which read _soundList.
		_soundManager = Object.Instantiate(Resources.Load("prefabs/Sound", typeof(GameObject))) as GameObject;
		_soundList = _soundManager.GetComponent<SoundList>();
	}

	public void Init() {
	}

	public void Play(AudioSource source, float delayInSec = 0) {
		if(!SoundUtils.getInstance().isSoundEffectEnabled || source == null || source.clip == null) {
			return;
		}

		Debug.Log ("SvcSound : Play" + source.clip.name);

		_listToPlay.Add(new PlayParams(source, delayInSec)); // Postpone to ensure playback order is OK
	}

	public override void Update() {
		// Walks the queue from last to first. Example: the same source queued with delay 0 and
		// then 0.5 is first started delayed, then stopped and restarted at once by the earlier
		// request, so the earliest request wins.
		for (int i = _listToPlay.Count - 1; i >= 0 ; --i) {
			PlayParams to = _listToPlay [i];
			AudioSource sound = to.source;
			if (sound != null) {
				float delay = to.delay;
				if (sound.isPlaying) {
					sound.Stop (); // To allow replay even if source is already playing (click for instance)
				}
				if (delay > 0.0f) {
					sound.PlayDelayed(delay);
				} else {
					sound.Play();
				}
			}
		}
		_listToPlay.Clear ();
	}


	#region PLAY SOUNDS

	public void OnClick(){
		Play(_soundList.click, 0);
	}

	public void OnPopupButtonClick(){
		Play(_soundList.popupButtonClick, 0);
	}

	public void OnPanelHomeClick(){
		Play(_soundList.panelHomeClick, 0);
	}
		
	public void OnDropLetterOnBoard(){
		Play(_soundList.letterOnBoard, 0);
	}

	public void OnPlayGoodWord(){
		Play(_soundList.validWord, 0);
	}

	public void OnPlayWrongWord(){
		Play(_soundList.wrongWord, 0);
	}

	public void OnVortex(){
		Play(_soundList.vortex, 0);
	}

	public void OnStarToScore(){
		Play(_soundList.star, 0);
	}

	public void OnScore(){
		Play(_soundList.score, 0);
	}

	public void OnAddLetterOnRack(){
		Play(_soundList.letterOnRack, 0);
	}

	#endregion
}
