/*
 * Sends the stored magnitude to listeners every frame until Stop disables the component, which
 * halts Update.
 */
using System;
using UnityEngine;
using UnityEngine.Events;

public class ApplyContinusMagnitudeOnUpdateController : MonoBehaviour {

	[Serializable]
	public class ForceOnAnimatorEvent : UnityEvent<float>
	{}

	[SerializeField] public ForceOnAnimatorEvent onApplyMagnitude;
	[SerializeField] public float magnitude;

	public void SetMagnitudeSign (float relativeToMagnitude)
	{
		if(relativeToMagnitude == 0)
			return;
		
		// Only the sign changes, and the absolute value stays: magnitude 3 with a negative
		// argument becomes -3. A zero magnitude stays zero.
		if((relativeToMagnitude < 0 && this.magnitude > 0) || (relativeToMagnitude > 0 && this.magnitude < 0))
			this.magnitude = -this.magnitude;
	}
	
	private void Update()
	{
		this.onApplyMagnitude.Invoke(magnitude);
	}

	public void Stop ()
	{
		this.enabled = false;
	}
}
