/*
 * Encrypts a UTF-8 string with Rijndael in CBC mode under a freshly generated key and returns the
 * ciphertext. The key and IV come back through out parameters so the caller can keep them for
 * decryption.
 */
using System;
using System.IO;
using System.Security.Cryptography;
using System.Text;

namespace Common.Cryptography
{
	public static class AES
	{
		private const string _SALT = "SALT_PLACEHOLDER";
		private const string _INITVECTOR = "IV_PLACEHOLDER__";

		public static byte[] EncryptToBytes(string toEncrypt, out byte[] keyBytes, out byte[] IV)
		{
			int keySize = 128;
			byte[] plainBytes = Encoding.UTF8.GetBytes(toEncrypt);
			// The IV bytes must match the cipher's block size for CreateEncryptor to accept them.
			IV = Encoding.UTF8.GetBytes(_INITVECTOR);
			byte[] saltBytes = Encoding.UTF8.GetBytes(_SALT);
			byte[] passwordBytes = new byte[16];
			new RNGCryptoServiceProvider().GetBytes(passwordBytes);
			// The key is derived with PBKDF2 from a random 16-byte password, Base64-encoded, and
			// the fixed salt. keySize / 8 gives 128 / 8 = 16 key bytes.
			keyBytes = new Rfc2898DeriveBytes(Convert.ToBase64String(passwordBytes), saltBytes).GetBytes(keySize / 8);
			using (RijndaelManaged rijndael = new RijndaelManaged())
			{
				rijndael.Mode = CipherMode.CBC;
				using (ICryptoTransform encryptor = rijndael.CreateEncryptor(keyBytes, IV))
				{
					using (MemoryStream memoryStream = new MemoryStream())
					{
						using (CryptoStream cryptoStream = new CryptoStream(memoryStream, encryptor, CryptoStreamMode.Write))
						{
							cryptoStream.Write(plainBytes, 0, plainBytes.Length);
							cryptoStream.FlushFinalBlock();
							return memoryStream.ToArray();
						}
					}
				}
			}
		}
	}
}
