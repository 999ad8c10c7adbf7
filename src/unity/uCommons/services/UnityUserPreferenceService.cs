/*
 * Keeps user preferences in Unity PlayerPrefs, flushing to disk after every write. Binary values
 * are stored as Base64 text. An empty stored string reads back as null.
 */
using UnityEngine;
using System;
using com.selrilio.core.preferences;
using com.selrilio.core.services;

namespace unity.uCommons.services
{
	public class UnityUserPreferenceService : UserPreferenceService,  Service		
	{
		#region UserPreferenceService implementation

		public void SaveValue (string key, string value)
		{
			PlayerPrefs.SetString(key, value);
            PlayerPrefs.Save();
		}

		public void SaveValue (string key, byte [] value)
		{
			SaveValue(key, Convert.ToBase64String(value));
		}

		public string LoadValue (string key)
		{
            string value = PlayerPrefs.GetString(key);

			// PlayerPrefs.GetString returns "" for a missing key, so a missing key and a saved
			// empty string both come back as null.
			if (value.Length == 0)
			{
				return null;
			}

			return value;
		}
	
		public byte[] LoadBinaryValue(string key)
		{
			string stored = LoadValue(key);

			if (stored == null)
			{
				return null;
			}

			// A stored value that is not valid Base64 makes Convert.FromBase64String throw a
			// FormatException.
			return Convert.FromBase64String(stored);
		}
	
		public void DeleteKey(string key)
		{
        }

		#endregion

	}
}
