/*
 * Encrypts a token with a freshly generated AES key and IV, then encrypts that key and IV together
 * under an embedded RSA public key. Both results are kept as Base64 in static fields. The getters
 * return null until generateCryptedTokenAndAESKey has run, and each call overwrites both values.
 */
using System;

public static class FacebookTokenCrypto
{

    private static String _tokenCrypted;
    private static String _AESkeyConcatCrypted;

    public static void generateCryptedTokenAndAESKey(String token)
    {
        byte[] key;
        byte[] IV;
        byte[] cryptedToken = Common.Cryptography.AES.EncryptToBytes(token, out key, out IV);
        _tokenCrypted = Convert.ToBase64String(cryptedToken);

        // Key bytes come first and IV bytes follow, so a receiver can split the decrypted blob at
        // the key length.
        byte[] keyCat = new byte[key.Length + IV.Length];
        Buffer.BlockCopy(key, 0, keyCat, 0, key.Length);
        Buffer.BlockCopy(IV, 0, keyCat, key.Length, IV.Length);

        byte[] cryptedKey = CryptoRSA.EncryptData(keyCat, "<RSAKeyValue><Modulus>zhxRTIOQvhHF/Y9JOBq+GtvIHVb9eWE4HRnJY9CV3QyDQI7NELwcH5AOxCzT9sB9/yFb7Uza+75Fh9HlG9dOEPKMf6kXAdN+62zAyJ6tgseMYEd8UpLmZNKfix/IrA+nbGpXJlTYbTNdBik4dgCjmEVBJErqBOfHt2i5bySS6b8=</Modulus><Exponent>EQ==</Exponent></RSAKeyValue>");
        _AESkeyConcatCrypted = Convert.ToBase64String(cryptedKey);
    }

    public static String getTokenCrypted()
    {
        return _tokenCrypted;
    }

    public static String getAESKeyCrypted()
    {
        return _AESkeyConcatCrypted;
    }

}
