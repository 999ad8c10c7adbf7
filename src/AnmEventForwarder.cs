/*
 * Relays a named event to a configured object via SendMessage, and does nothing while none is set.
 */
using UnityEngine ;

public class AnmEventForwarder : MonoBehaviour{
	[SerializeField] GameObject _goToForward ;
	public void OnEvent(string evtName) {
		if(_goToForward != null) {
			_goToForward.SendMessage(evtName) ;
		}
	}
}
