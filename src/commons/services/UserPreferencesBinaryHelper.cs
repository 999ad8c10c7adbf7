/*
 * GetReader and GetWriter build a reader over a stored preference blob, or a writer that buffers
 * values and stores them under a key on Save. The layout is an Int32 format version, then values
 * in write order. Strings are preceded by a presence flag, and each DateTime is stored as its
 * 64-bit ToBinary value. A version mismatch only logs a warning, and reading continues.
 */
using System.IO;
using com.selrilio.core.preferences;
using commons.services;
using UnityEngine;

namespace commons.services
{
	/// <summary>
	/// A helper to read/write persistent binary data through the user preference service.
	/// </summary>
	public static class UserPreferencesBinaryHelper
	{
        public static UserPreferencesBinaryReader GetReader(UserPreferenceService userPreferenceService, string key, int formatVersion)
        {
            if (userPreferenceService == null)
            {
                Debug.LogErrorFormat ( "WARNING userPreferenceService is null");
            }
            byte[] content = userPreferenceService.LoadBinaryValue(key);
            // When no value is stored, GetReader returns null instead of throwing, so callers must
            // check the result before reading.
            if (content != null)
            {
                return new UserPreferencesBinaryReader(new BinaryReader(new MemoryStream(content)), formatVersion);
            }
            return null;
        }

        public static UserPreferencesBinaryWriter GetWriter(UserPreferenceService userPreferenceService, string key, int saveFormat)
		{
            return new UserPreferencesBinaryWriter(userPreferenceService, key, saveFormat);
		}
	}

	public class UserPreferencesBinaryReader
	{
		private BinaryReader _reader;

        public UserPreferencesBinaryReader(BinaryReader binaryReader, int formatVersion)
		{
			_reader = binaryReader;
			// This first Int32 is the format version that the writer's constructor wrote.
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
			// Reads only as many bytes as asked for: WriteBytes stores no length, so the caller
			// must know it.
			return _reader.ReadBytes (length);
		}

		public string ReadString ()
		{
			bool notNull = _reader.ReadBoolean ();
			if (notNull)
			{
				return _reader.ReadString ();
			}
			return null;
		}

		public System.DateTime ReadDateTime ()
		{
			// FromBinary decodes the value written by WriteDateTime, restoring both the ticks and
			// the DateTimeKind.
			return System.DateTime.FromBinary (_reader.ReadInt64 ());
		}
	}

	public class UserPreferencesBinaryWriter
	{
		private MemoryStream _memoryStream;
		private BinaryWriter _writer;
		private string _key;
        private UserPreferenceService _userPreferenceService;
        /// <summary>
        /// This constructor is internal, so code outside the assembly obtains writers through
        /// GetWriter.
        /// </summary>
        internal UserPreferencesBinaryWriter(UserPreferenceService userPreferenceService, string key, int saveFormat)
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

		public void WriteString (string value)
		{
			// The presence flag lets ReadString return null for a null string; a non-null string
			// follows the flag.
			_writer.Write (value != null);
			if (value != null)
			{
				_writer.Write (value);
			}
		}

		public void WriteBytes (byte[] bytes)
		{
			_writer.Write (bytes);
		}

		public void WriteBoolean (bool value) {
			_writer.Write (value);
		}

		public void WriteDateTime (System.DateTime date)
		{
			// ToBinary packs the ticks together with the Kind into one long.
			_writer.Write(date.ToBinary());
		}

		public void Save ()
		{
            // Stores the entire buffer written so far, starting with the version. Calling Save
            // again after more writes stores the larger buffer.
            _userPreferenceService.SaveValue(_key, _memoryStream.ToArray());
		}
	}
}
