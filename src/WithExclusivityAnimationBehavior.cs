using UnityEngine;

/// <summary>
/// Takes exclusivity on the layer when the state starts. It frees it once, either as soon as
/// normalizedTime reaches freeTiming (below 1), or on exit at the latest.
/// </summary>
public class WithExclusivityAnimationBehavior : StateMachineBehaviour
{

	private bool freed = false;

	[Range(0,1)]	
	public float freeTiming = 1.0f;
	
	private bool freeOnExit{
		get{
			return freeTiming >= 1;
		}
	}

	/// <summary>
	/// The freed flag limits FreeExclusivity to one call per entry into the state.
	/// </summary>
	public void FreeExclisivity(Animator animator, int layerIndex){
		if (!freed) {
			animator.gameObject.GetComponent<IAnimWithExclusivityBehavior> ().FreeExclusivity (layerIndex);
			freed = true;
		}
	}

	override public void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
	{
		animator.gameObject.GetComponent<IAnimWithExclusivityBehavior>().AddExclusivity(layerIndex);
		freed = false;
	}

	override public void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
	{
		if (freeOnExit || !freed) {
			FreeExclisivity (animator, layerIndex);
		}
	}

	override public void OnStateMove(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
	{
		if (!freeOnExit && stateInfo.normalizedTime >= freeTiming) {
			FreeExclisivity (animator, layerIndex);
		}
	}
}
