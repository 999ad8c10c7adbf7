/*
 * Restores speed, then destroys its GameObject when the stack reports it finished.
 */
using UnityEngine;

public class DestroyableAnimBehavior : AnimBehavior {

	public override void OnFinished ()
	{
		base.OnFinished ();
		// Destruction de l'anim ?
		Destroy (gameObject);
	}
}
