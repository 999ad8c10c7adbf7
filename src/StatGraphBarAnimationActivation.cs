/*
 * Enables a bar's animation controller after index × waitingTimePerItem seconds (end of frame for
 * index 0), staggering bars: index 3 starts at 0.6 s.
 */
using UnityEngine;
using System.Collections;

public class StatGraphBarAnimationActivation : MonoBehaviour {
	public StatBarBehaviour item = null;
	public StatGraphBarAnimationController animController = null;
	public float waitingTimePerItem = 0.2f;

	void Start(){
		StartCoroutine (WaitForReady ());
	}

	IEnumerator WaitForReady() {
		if (item.index > 0) {
			yield return new WaitForSeconds (item.index * waitingTimePerItem);
		} else {
			yield return new WaitForEndOfFrame();
		}

		animController.Ready ();
		yield return null;
	}
}
