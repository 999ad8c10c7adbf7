/*
 * An empty stack step that is never playing and is a temporizer, so an AnimStack holds the next
 * step back until every earlier step finishes; setting its speed only logs a warning.
 */
using UnityEngine;

public class TemporizerAnimBehaviour : IStackableAnimation {

	public void Stop() {
	}

	public void Play() {
	}

	public bool playing {
		get { return false; }
	}
	
	public float speed {
		set { Debug.LogWarning("Cannot change speed on Temporize"); }
	}

	public float speedFactor {
		set { }
	}

	public bool isExclusiveAndActive {
		get { return false; }
	}

	public virtual void OnFinished () {}

	public virtual bool isTemporizer {
		get { return true; }
	}
}
