/*
 * Hides its object at start unless WhatsApp is reported installed.
 */
using UnityEngine;

public class WhatsappComponent : MonoBehaviour {

	// Use this for initialization
	void Start () {
		gameObject.SetActive(Svc<SvcExternalAppInfo>.Instance.CheckAppInstalled("whatsapp://", "com.whatsapp"));
	}
}
