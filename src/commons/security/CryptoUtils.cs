/*
 * Hashes a string's UTF-8 bytes with SHA-256 and returns the 32-byte digest as 64 uppercase hex
 * characters.
 */
using System.Security.Cryptography;
using System.Text;

namespace commons.security
{
	public class CryptoUtils
	{
		public CryptoUtils ()
		{
		}

        public static string ComputeSHA256(string toEncode)
        {
            SHA256 sha256 = new SHA256Managed();
            byte[] bytes = sha256.ComputeHash (Encoding.UTF8.GetBytes(toEncode));
            StringBuilder builder = new StringBuilder ();
            foreach (byte b in bytes)
            {
                // PadLeft keeps leading zeros: byte 10 formats as "A" and becomes "0A".
                builder.Append (b.ToString ("X").PadLeft (2, '0'));
            }
            return builder.ToString ();
        }
	}
}
