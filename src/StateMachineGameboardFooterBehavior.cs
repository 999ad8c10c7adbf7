/*
 * Animator state behaviour that finds the GameboardFooterManager above the animator and calls
 * ButtonHidden or ButtonShown when its state is entered or exited. Which one it calls is chosen
 * per state by onStateEnter and onStateExit. NONE, or no manager found in the parents, does
 * nothing, and the manager is looked up again on every callback.
 */
using UnityEngine;

public class StateMachineGameboardFooterBehavior : StateMachineBehaviour
{
	public Method onStateExit;
	public Method onStateEnter;

	public override void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
	{
		base.OnStateExit(animator, stateInfo, layerIndex);

		GameboardFooterManager manager = animator.GetComponentInParent<GameboardFooterManager>();
		if(manager != null)
		{
			switch(onStateExit)
			{
				case Method.HIDDEN:
					manager.ButtonHidden();
					break;
				case Method.SHOWN:
					manager.ButtonShown();
					break;
			}
		}
	}

	public override void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
	{
		base.OnStateEnter(animator, stateInfo, layerIndex);
		GameboardFooterManager manager = animator.GetComponentInParent<GameboardFooterManager>();
		if(manager != null)
		{
			switch(onStateEnter)
			{
				case Method.HIDDEN:
					manager.ButtonHidden();
					break;
				case Method.SHOWN:
					manager.ButtonShown();
					break;
			}
		}
	}


	[System.Serializable]
	public enum Method
	{
		HIDDEN, SHOWN, NONE
	}
}
