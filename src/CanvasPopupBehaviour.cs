/*
 * When an animator state carrying this behaviour exits, it tells the CanvasPopupController on the
 * same object that its hide or show animation finished, depending on the Method chosen.
 */
using UnityEngine;

public class CanvasPopupBehaviour : StateMachineBehaviour
{
    [System.Serializable]
	public enum Method
	{
		HIDDEN, 
		SHOWN, 
	}
	public Method method;
	
	public override void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex){
		CanvasPopupController popup = animator.GetComponent<CanvasPopupController>();
		if(popup != null){
			switch(method){
				case Method.HIDDEN:
					popup.PopupHidden();
					break;
				case Method.SHOWN:
					popup.PopupShown();
					break;
			}
		}
	}
}
