/*
 * When the animator leaves the attached state, restores the letter's stretch layout through
 * LetterAnim.RetrunedToRack.
 */
using UnityEngine;

public class ReturnToRackAnimationBehavior : StateMachineBehaviour
{
	override public void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
	{
		animator.gameObject.GetComponent<LetterAnim>().RetrunedToRack();
	}
}
