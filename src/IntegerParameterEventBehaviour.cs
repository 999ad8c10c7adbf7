/*
 * Re-raises an integer through a UnityEvent set in the inspector, so animation state exits can
 * reach component methods.
 */
using UnityEngine;

public class IntegerParameterEventBehaviour : MonoBehaviour {

	[System.Serializable]
	public class IntegerParameterEvent : UnityEngine.Events.UnityEvent<int>
	{

	}

	[SerializeField]
	IntegerParameterEvent _onEvent;

	public void InvokeEvent (int parameter)
	{
		_onEvent.Invoke(parameter);
	}
}
