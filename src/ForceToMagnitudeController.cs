/*
 * Turns a 2D force into a signed scalar for onApplyMagnitude. The size comes from the scaled
 * vector, optionally clamped and then multiplied by a ratio, and the sign from its direction
 * relative to positiveAngle.
 */
using System;
using UnityEngine;
using UnityEngine.Events;

public class ForceToMagnitudeController : MonoBehaviour {
	

	[Range(0, 359)]
	[SerializeField] public int positiveAngle;

	[Serializable]
	public class ForceOnAnimatorEvent : UnityEvent<float>
	{}

	[SerializeField] public ForceOnAnimatorEvent onApplyMagnitude;

	[SerializeField] public Vector2 ForceScale = new Vector2(1, 1);
	[SerializeField] public bool clamp = true;
	[SerializeField] public Vector2 magnitudeClamp = new Vector2(0, 1);
	[SerializeField] public float magnitudeRatio = 1;

	public void SetForce (Vector2 force)
	{
		force.Scale(this.ForceScale);
		float magnitude = this.clamp ? Mathf.Clamp(force.magnitude, this.magnitudeClamp[0], this.magnitudeClamp[1]) : force.magnitude ;
		magnitude *= magnitudeRatio;
		// Adding 90 degrees makes a downward force 0, right 90, up 180 and left 270.
		float angle = (float)(Mathf.Atan2(force.y, force.x) + Mathf.PI/2) * 180 / Mathf.PI ;

		// A force more than 90 degrees from positiveAngle flips negative: with positiveAngle 90, a
		// leftward force (270) differs by 180, so it turns negative.
		if(Mathf.Abs(Mathf.DeltaAngle(positiveAngle, angle)) > 90)
			magnitude = -magnitude;

		this.onApplyMagnitude.Invoke(magnitude);
	}
}
