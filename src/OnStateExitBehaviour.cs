/*
 * When an animator state is left, passes the configured integer to the
 * IntegerParameterEventBehaviour on the animator's object.
 */
using UnityEngine;

public class OnStateExitBehaviour : StateMachineBehaviour {

	[SerializeField] int _integerParameter;

	override public void OnStateExit (Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
	{
		animator.gameObject.GetComponent<IntegerParameterEventBehaviour>().InvokeEvent(_integerParameter);
	}
}
