using UnityEngine;

public class TargetFPS : MonoBehaviour {

	// Use this for initialization
	void Start () {
		// Set once at start. Unity ignores this target while vSync is on.
		Application.targetFrameRate = 2000;
	}
	
	// Update is called once per frame
	void Update () {
		
	}
}
