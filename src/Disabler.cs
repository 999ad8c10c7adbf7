/*
 * Deactivates the whole GameObject, not just this component, when DisableSelf is called.
 */
using UnityEngine;

public class Disabler : MonoBehaviour {

	public void DisableSelf() {
		this.gameObject.SetActive(false);
	}

}
