/*
 * Wraps one shared static RSA provider that encrypts and decrypts with PKCS#1 v1.5 padding using
 * keys given as XML. Each call creates the provider on first use, then overwrites its key with the
 * given XML.
 */
using System.Security.Cryptography;

public class CryptoRSA
{
	public static RSACryptoServiceProvider rsa;

	public CryptoRSA ()
	{
	}

	public static void AssignNewKey ()
	{
		rsa = new RSACryptoServiceProvider (1024);
	}

	public static byte[] EncryptData (byte[] plainbytes, string publicKeyXML)
	{
		if (rsa == null)
		{
			AssignNewKey ();
		}
		rsa.FromXmlString (publicKeyXML);
		return rsa.Encrypt (plainbytes, false);
	}

	public static byte[] DecryptData (byte[] data2Decrypt, string privateKeyXML)
	{
		if (rsa == null)
		{
			AssignNewKey ();
		}
		rsa.FromXmlString (privateKeyXML);
		return rsa.Decrypt (data2Decrypt, false);
	}

	/// <summary>
	/// rsa must already exist, created by AssignNewKey, EncryptData or DecryptData.
	/// </summary>
	public static string getKeyXML (bool withPrivateKey)
	{
		return rsa.ToXmlString (withPrivateKey);
	}
}
