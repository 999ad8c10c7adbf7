/*
 * Wraps another preference service and XORs the bytes of both keys and values with a fixed 32-byte
 * key built from ENCODING_KEY before passing them on. Text is turned into UTF-8, XORed and
 * Base64-encoded, so the inner service receives a string, while byte arrays are XORed and passed
 * on as bytes. XOR with the same key sequence undoes itself, so decoding runs the same step.
 * Because the key always starts at offset 0, a given plain key maps to the same stored key on
 * every call, which is how loads and deletes find saved entries.
 */
using System;
using System.Text;
using com.selrilio.core.services;
using UnityEngine;

namespace com.selrilio.core.preferences {

	public class EncryptedUserPreferenceService : UserPreferenceService {

		private class XORCryptoTransform {
			private readonly byte[] _key;
			/// <summary>
			/// The position in the key for the next byte. It carries over between TransformBlock
			/// calls and is reset only by Dispose.
			/// </summary>
			private int _keyOffset;

			public XORCryptoTransform(byte[] key) {
				_key = key;
			}

			public bool CanReuseTransform {
				get {
					return true;
				}
			}

			public bool CanTransformMultipleBlocks {
				get {
					return true;
				}
			}

			public int InputBlockSize {
				get {
					return _key.Length;
				}
			}

			public int OutputBlockSize {
				get {
					return _key.Length;
				}
			}

			public int TransformBlock(
			        byte[] inputBuffer,
			        int inputOffset,
			        int inputCount,
			        byte[] outputBuffer,
			        int outputOffset
			) {
				// Both limits are clamped to the array lengths, so n can be less than inputCount.
				// With a 32-byte key, the 33rd byte reuses key byte 0.
				int inputMax = Math.Min(inputBuffer.Length, inputOffset + inputCount);
				int outputMax = Math.Min(outputBuffer.Length, outputOffset + inputCount);
				int n = 0;
				while ((inputOffset < inputMax) && (outputOffset < outputMax)) {
					outputBuffer[outputOffset++] = (byte)(inputBuffer[inputOffset++] ^ _key[_keyOffset]);
					_keyOffset = (_keyOffset + 1) % _key.Length;
					n++;
				}
				return n;
			}

			public byte[] TransformFinalBlock(byte[] inputBuffer, int inputOffset, int inputCount) {
				byte[] outputBuffer = new byte[inputCount];
				TransformBlock(inputBuffer, inputOffset, inputCount, outputBuffer, 0);
				return outputBuffer;
			}

			public void Dispose() {
				_keyOffset = 0;
			}
		}

		private UserPreferenceService _delegate;

		public EncryptedUserPreferenceService(UserPreferenceService delegate_) {
			_delegate = delegate_;
		}
		private static readonly String ENCODING_KEY = Math.Log(123456789).ToString() + Math.Log(7536842190).ToString();

		public void SaveValue(String key, String value) {
			_delegate.SaveValue(EncodeText(key), EncodeText(value));
		}

		public void SaveValue(String key, byte[] value) {
			_delegate.SaveValue(EncodeText(key), EncodeBytes(value));
		}

		public String LoadValue(String key) {
			String value = _delegate.LoadValue(EncodeText(key));

			if (value != null) {
				return DecodeText(value);
			}

			return null;
		}

		public byte[] LoadBinaryValue(String key) {
			byte[] value = _delegate.LoadBinaryValue(EncodeText(key));

			if (value == null) {
				return null;
			}

			return DecodeBytes(value);
		}

		private String DecodeText(String encodedValue) {
			byte[] utf8Bytes = Convert.FromBase64String(encodedValue);
			byte[] rawBytes = DecodeBytes(utf8Bytes);
			return Encoding.UTF8.GetString(rawBytes);
		}

		private static byte[] DecodeBytes(byte[] bytes) {
			return EncodeBytes(bytes);
		}


		public void DeleteKey(String key) {
			_delegate.DeleteKey(EncodeText(key));
		}

		private static String EncodeText(String rawText) {
			byte[] utf8Bytes = Encoding.UTF8.GetBytes(rawText);
			byte[] encodedBytes = EncodeBytes(utf8Bytes);
			return Convert.ToBase64String(encodedBytes);
		}

		private static byte[] EncodeBytes(byte[] bytes) {
			// A new transform for each call starts the key at offset 0, so the result never
			// depends on earlier calls.
			XORCryptoTransform transform = new XORCryptoTransform(CreateCryptoKey(ENCODING_KEY, 32));
			byte[] cryptedBytes = new byte[bytes.Length];
			transform.TransformBlock(bytes, 0, bytes.Length, cryptedBytes, 0);
			return cryptedBytes;
		}

		private static byte[] CreateCryptoKey(String inputKey, int keySize) {
			byte[] inputKeyBytes = Array.ConvertAll<Char, Byte>(inputKey.ToCharArray(), MagicalyConvertCharToByte);
			byte[] key = new byte[keySize];
			for (int i = 0; i < keySize; i++) {
				// Repeats the converted characters in a cycle: a 3-character input fills a 5-byte
				// key from indexes 0, 1, 2, 0 and 1.
				key[i] = inputKeyBytes[i % inputKeyBytes.Length];
			}
			return key;
		}

		private static byte MagicalyConvertCharToByte(Char charValue) {
			// Adds 57 and wraps at 256, so a char of value 200 gives 1.
			return (byte)((charValue + 57) % 256);
		}
	}

}
