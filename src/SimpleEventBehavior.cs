using UnityEngine;
using UnityEngine.Events;

/// <summary>
/// Relays a parameterless callback (animation event or state exit) to whatever is wired to OnEvent.
/// </summary>
public class SimpleEventBehavior : MonoBehaviour {

	public UnityEvent OnEvent = new UnityEvent();

	public void InvokeEvent ()
	{
		OnEvent.Invoke();
	}
}
