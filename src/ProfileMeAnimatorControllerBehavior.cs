/*
 * Forwards editing and Facebook flags to the sibling Animator using cached parameter hashes. Calls
 * made before Awake or while the object is inactive in the hierarchy are ignored.
 */
using UnityEngine;

[RequireComponent(typeof(Animator))]
public class ProfileMeAnimatorControllerBehavior : MonoBehaviour {

	static int Editing = Animator.StringToHash("Editing");
	static int Facebook = Animator.StringToHash("Facebook");

	Animator _a;
	void Awake() {
		_a = GetComponent<Animator>();
	}

	public void SetEditing (bool value) {
		if(_a != null && gameObject.activeInHierarchy)
			_a.SetBool(Editing, value);
	}

	public void SetFacebook (bool value) {
		if(_a != null && gameObject.activeInHierarchy)
			_a.SetBool(Facebook, value);
	}
}
