/*
 * Forwards an integer level to the attached Animator's hashed "level" integer parameter.
 */
using UnityEngine;

[RequireComponent(typeof(Animator))]

public class BlazonController : MonoBehaviour {

	static int ANIM_KEY = Animator.StringToHash("level");

	public void SetLevel (int level)
	{
		GetComponent<Animator>().SetInteger(ANIM_KEY, level);
	}
}
