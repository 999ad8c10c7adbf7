/*
 * A stack step whose Play only invokes the callback, if one is set. Because it is a temporizer
 * that never plays, an AnimStack reaches it only after every earlier step has finished, and
 * retires it as soon as the bottom index arrives there.
 */
using UnityEngine;

public class CallbackStackableAnimation : IStackableAnimation {
	
	public delegate void AnimLaunched();

	public AnimLaunched callback { get; set; }

	public void Stop() {
	}

	public void Play() {
		if (callback != null) {
			callback ();
		}
	}

	public void OnFinished() {
	}

	public bool playing {
		get { return false; }
	}

	public float speed {
		set { }
	}

	public float speedFactor {
		set { }
	}

	public bool isExclusiveAndActive {
		get { return false; }
	}

	public bool isTemporizer {
		get { return true; }
	}

	public string animName
	{
		get { return "CallbackAnimation"; }
	}
	
}
