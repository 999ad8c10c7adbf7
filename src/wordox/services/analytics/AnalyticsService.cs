/*
 * Wraps the Kontagent binding behind a session flag. Events and device information are sent only
 * between startKontagentSession and onEndSession, and no session ever starts in the editor.
 */
using System.Collections.Generic;
using com.selrilio.core.services;
using UnityEngine;

namespace wordox.services.analytics {
    public class AnalyticsService : Service {
        public string gameEventName = "gameEvent";
        
        private bool _kontagentSessionStarted = false;
        
        public void startKontagentSession (string apiKey, string senderID, bool isMyFirstRun) {
            
            // A second start call, or any call in the editor, leaves the flag and the session
            // untouched.
            if (_kontagentSessionStarted || Application.isEditor)
                return;

            KontagentBinding.startSession(apiKey, ConfigManager.KONTAGENT_USE_TEST_SERVER, senderID, false, null, null, null, ConfigManager.FACEBOOK_APP_ID);
            
            // First runs also report the application as added.
            if (isMyFirstRun) {
                KontagentBinding.applicationAdded(null);
            }

            _kontagentSessionStarted = true;
        }
        
        public void logEventWithKontagent (string eventname, Dictionary<string, string> parameters) {
            if (_kontagentSessionStarted) {
                KontagentBinding.customEvent(eventname, parameters);
            }
        }
        
        public void onEndSession () {
            if (_kontagentSessionStarted) {
                KontagentBinding.stopSession();
            }
            
            // The flag is cleared even when no session was running, so a later start call can open
            // a new session.
            _kontagentSessionStarted = false;
        }
        
        public void sendDeviceInformation(string version)
        {
	        var parameters = new Dictionary<string, string>();
	        parameters.Add("v_maj", version);
	        // Without a session, neither the device information nor the Version event carrying the
	        // bundle version is sent.
	        if (_kontagentSessionStarted)
	        {
		        KontagentBinding.sendDeviceInformation(parameters);
		        logEventWithKontagent("Version", new Dictionary<string, string>
		        {
			        {"Version", ConfigManager.BUNDLE_VERSION}
		        });
	        }
        }
        
        public void setUserId(string userId)
        {
            
        }
    }
}
