/*
 * Scrubs an Animator by hand instead of letting it play. Start freezes playback, and callers set a
 * position with SetAnimationPos or nudge it with MoveBy, which feeds back into SetAnimationPos.
 */
using UnityEngine;

[RequireComponent(typeof(Animator))]
public class AnimatorTimeController : MonoBehaviour {

	private Animator _animator;
	
	[SerializeField] public bool clamp;
	[SerializeField] public Vector2 NormalizedTimeClamp = new Vector2(0, 1);

	private void Start ()
	{
		_animator = GetComponent <Animator>();
		// Zero speed stops the Animator advancing on its own, so the pose changes only when code
		// calls Play.
		_animator.speed = 0;
	}

	public void SetAnimationPos (float normalizedTime)
	{
		var currentState = _animator.GetCurrentAnimatorStateInfo(0);
		
		if(this.clamp)
			normalizedTime = Mathf.Clamp(normalizedTime, NormalizedTimeClamp.x, NormalizedTimeClamp.y);
		
		_animator.Play(currentState.fullPathHash, 0, normalizedTime);
	}
	
	public void MoveBy(float magnitude)
	{
		var currentState = _animator.GetCurrentAnimatorStateInfo(0);
		float normalizedTime = currentState.normalizedTime;
		// Scaling by frame time makes magnitude a rate per second: at 0.5, magnitude 2 and
		// deltaTime 0.02, the new position is 0.54.
		normalizedTime += magnitude * Time.deltaTime;
		
		SetAnimationPos(normalizedTime);
	}

	private void Update ()
	{
		var currentState = _animator.GetCurrentAnimatorStateInfo(0);
	}
}
