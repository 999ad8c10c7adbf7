/**
 *  Service for FB Events management
 *  
 *      Svc<SvcFacebookEvents>.Instance.LogEvent(
 *          AppEventName.AchieveLevel,
 *          new Dictionary<string, object>() {
 *              { AppEventParameterName.Level, level.ToString() }
 *          }
 *      );
 *  
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Wraps Facebook app events and adds the current uid and the bundle version to each logged event's
/// parameters.
/// </summary>
public class SvcFacebookEvents : Svc<SvcFacebookEvents>
{
    /// <summary>
    /// Empty means no uid is added to events. Login sets it and Logout clears it.
    /// </summary>
    private string _eventsUid = string.Empty;

    public void Login(string uid)
    {
        _eventsUid = uid;
    }

    public void Logout()
    {
        _eventsUid = string.Empty;
    }

    public void ActivateApp()
    {
        Facebook.Unity.FB.ActivateApp();
    }

    public void LogEvent(string eventName, Dictionary<string, object> eventParams)
    {
        // Events logged without a value are sent with a value of 0.
        LogEvent(eventName, 0f, eventParams);
    }

    public void LogEvent(string eventName, float value, Dictionary<string, object> eventParams)
    {
        // Iterates a copy so entries of the caller's dictionary can be rewritten during the loop.
        // Null values become empty strings. The caller's dictionary is changed in place.
        foreach (KeyValuePair<string, object> pair in new List<KeyValuePair<string, object>>(eventParams))
        {
            if (pair.Value == null)
            {
                eventParams[pair.Key] = string.Empty;
            }          
        }
        // A "uid" or "version" that the caller already supplied is kept and not overwritten.
        if (!string.IsNullOrEmpty(_eventsUid) && !eventParams.ContainsKey("uid"))
        {
            eventParams.Add("uid", _eventsUid);
        }
        if (!eventParams.ContainsKey("version"))
        {
            eventParams.Add("version", ConfigManager.BUNDLE_VERSION);
        }
        Facebook.Unity.FB.LogAppEvent(eventName, value, eventParams);
    }
}
