using UnityEngine;

/// <summary>
/// Start does nothing, so this object keeps the active state set in the scene.
/// </summary>
public class MailComponent : MonoBehaviour{

	// Use this for initialization
	void Start () {
	}

}
