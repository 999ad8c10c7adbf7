/*
 * Stores preference strings in Unity PlayerPrefs and writes them to disk after each string save.
 * Byte arrays are stored as Base64 strings.
 */
using System;
using com.selrilio.core.services;
using UnityEngine;

namespace com.selrilio.core.preferences {

	public class DefaultUserPreferenceService : UserPreferenceService {

		public void SaveValue(string key, string value) {
			PlayerPrefs.SetString(key, value);
			PlayerPrefs.Save();
		}

		public void SaveValue(string key, byte[] value) {
			SaveValue(key, Convert.ToBase64String(value));
		}

		public string LoadValue(string key) {
			string value = PlayerPrefs.GetString(key);

			// A missing key and a saved empty string both come back as null, and LoadBinaryValue
			// checks for that null.
			if (String.IsNullOrEmpty(value)) {
				return null;
			}

			return value;
		}

		public byte[] LoadBinaryValue(string key) {
			string value = LoadValue(key);

			if (value == null) {
				return null;
			}

			return Convert.FromBase64String(value);
		}


		public void DeleteKey(string key) {
			PlayerPrefs.DeleteKey(key);
		}
	}

}
