/*
 * Service that persists user preferences by string key, storing either text or raw bytes, with a
 * separate load call for each form and a call that deletes a key.
 */
using UnityEngine;
using com.selrilio.core.services;
using com.selrilio.core.io;
using MiniJSON;

using com.selrilio.clos.streams;

namespace com.selrilio.core.preferences
{
	public interface UserPreferenceService : Service
	{
		void SaveValue(string key, string value);
		void SaveValue(string key, byte[] value);
		string LoadValue(string key);
		byte[] LoadBinaryValue(string key);
		void DeleteKey(string key);
	}
}// End of namespace com.selrilio.core.preferences
