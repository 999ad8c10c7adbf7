/*
 * Provides four public methods that each take one string and do nothing with it, so calling any of
 * them has no effect.
 */
using UnityEngine;
using com.selrilio.core.services;
using com.selrilio.core.preferences;
using wordox.utils;
using wordox.model.dto;
using network;
using wordox.game.util;

public class ReplayKitMessageReceiver : MonoBehaviour {

    public void AvailableRecording(string oAvailable)
    {
       
    }

    public void StartRecordingDone(string oSuccess)
    {
       
    }

    public void ShowErrorMessage(string oMessage)
    {
        
    }
	

    public void RecordedEnd(string message)
    {
        
    }
}
