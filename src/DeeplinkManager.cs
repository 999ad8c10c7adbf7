/*
 * Stores the latest URL passed to deeplinkReceived and forwards it to every listener of the
 * serializable string event.
 */
using System;
using UnityEngine;
using UnityEngine.Events;

public class DeeplinkManager : MonoBehaviour
{
    public DeeplinkEvent onDeeplinkReceived;

    public string launchUrl { get; private set; }

    public  void deeplinkReceived(String launchUrl) {
        this.launchUrl = launchUrl;
        onDeeplinkReceived.Invoke(launchUrl);
    }

    [Serializable]
    public class DeeplinkEvent : UnityEvent<string> {}
}
