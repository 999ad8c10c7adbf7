/*
 * Serializes typed values into an in-memory buffer and stores the whole buffer under a preference
 * key when Save is called. The format version is written first so the reader can check it. Nothing
 * is persisted before Save.
 */
using System;
using System.IO;
using UnityEngine;

namespace com.selrilio.core.preferences
{
	public class UserPreferenceBinaryWriter
	{
		private MemoryStream _memoryStream;
		private BinaryWriter _writer;
		private string _key;
		private UserPreferenceService _userPreferenceService;
		public UserPreferenceBinaryWriter(UserPreferenceService userPreferenceService, string key, int saveFormat)
		{
			_key = key;
			_userPreferenceService = userPreferenceService;
			_memoryStream = new MemoryStream ();
			_writer = new BinaryWriter (_memoryStream);
			_writer.Write (saveFormat);
		}

		public void WriteInt (int value)
		{
			_writer.Write (value);
		}

		public void WriteLong (long value)
		{
			_writer.Write (value);
		}

		public void WriteFloat (float value)
		{
			_writer.Write (value);
		}

		public void WriteString (String value)
		{
			// A presence flag precedes each string, so a null value round-trips as null.
			_writer.Write (value != null);
			if (value != null)
			{
				_writer.Write (value);
			}
		}

		public void WriteBytes (byte[] bytes)
		{
			// No length prefix is written, so the reader must pass the exact length to ReadBytes.
			_writer.Write (bytes);
		}

		public void WriteBoolean (bool value) {
			_writer.Write (value);
		}
		public void Save ()
		{
			_userPreferenceService.SaveValue (_key, _memoryStream.ToArray ());
		}
	}
}
