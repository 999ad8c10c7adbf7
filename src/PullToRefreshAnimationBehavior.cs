/*
 * An animator state behaviour that fires the SimpleEventBehavior event on the animated object when
 * its state exits.
 */
using UnityEngine;


public class PullToRefreshAnimationBehavior : StateMachineBehaviour {

    public override void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) {
        animator.gameObject.GetComponent<SimpleEventBehavior>().InvokeEvent();
    }
}
