using UnityEngine;

[RequireComponent(typeof(Animator))]
public class ToggleAnimatorController : MonoBehaviour {

	Animator _animator ;

	// Use this for initialization
	void Awake () {
		_animator = GetComponent<Animator>();
	}
	
	// Update is called once per frame
	void Update () {
	}

	public void FireInOn(bool value) {
		// The controller needs a bool parameter named isOn. Calling this before Awake throws.
		_animator.SetBool("isOn", value) ;
	}
}
