/*
 * Each time its animator state is entered, writes the serialized boolean into the referenced
 * config under the serialized key.
 */
using UnityEngine;

namespace Common.Config.StateBehaviours
{
	public class SetBoolConfigParameterBehaviour : StateMachineBehaviour 
	{
		[SerializeField]
		private string configKey;
		[SerializeField]
		private bool val;
		[SerializeField]
		private AbstractConfigScriptableObject config;

		override public void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
		{
			base.OnStateEnter (animator, stateInfo, layerIndex);
			// Runs on every entry, so re-entering the state writes the same value again.
			config.SetBool (configKey, val);
		}				
	}
}
