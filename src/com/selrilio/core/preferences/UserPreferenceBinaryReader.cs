/*
 * Reads typed values back from a binary preference blob stored under a key. Values must be read in
 * the same order the matching writer wrote them. The blob opens with an Int32 format version; a
 * mismatch only logs a warning and reading goes on.
 */
using System;
using System.IO;
using UnityEngine;

namespace com.selrilio.core.preferences
{
	public class UserPreferenceBinaryReader
	{
		private BinaryReader _reader;
		public UserPreferenceBinaryReader(UserPreferenceService userPreferenceService, string key, int formatVersion)
		{
			byte[] content = userPreferenceService.LoadBinaryValue(key);
			if (content == null)
			{
				// With no stored value there is nothing to read, so construction fails here.
				throw new Exception("Unable to read user preference's value for key " + key);
			}
				
			_reader = new BinaryReader (new MemoryStream(content));
			int saveFormatFound = _reader.ReadInt32 ();
			if (saveFormatFound != formatVersion)
			{
				Debug.LogWarningFormat("invalid save format : {0}. Expecting {1}", saveFormatFound, formatVersion);
			}
		}

		public int ReadInt ()
		{
			return _reader.ReadInt32 ();
		}

		public long ReadLong ()
		{
			return _reader.ReadInt64 ();
		}

		public float ReadFloat ()
		{
			return _reader.ReadSingle ();
		}

		public bool ReadBoolean ()
		{
			return _reader.ReadBoolean ();
		}

		public byte[] ReadBytes (int length)
		{
			return _reader.ReadBytes (length);
		}

		public string ReadString ()
		{
			// This is the presence flag written by WriteString: false means the string was null
			// and no string data follows.
			bool notNull = _reader.ReadBoolean ();
			if (notNull)
			{
				return _reader.ReadString ();
			}
			return null;
		}
	}
}
