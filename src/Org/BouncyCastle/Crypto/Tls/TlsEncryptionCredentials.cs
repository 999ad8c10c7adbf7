namespace Org.BouncyCastle.Crypto.Tls
{
    /// <remarks>Encryption credentials for a TLS entity that have an associated encryption key (e.g. a server).</remarks>
    public interface TlsEncryptionCredentials : TlsCredentials
    {
        /// <summary>
        /// Recovers the pre-master secret that the peer encrypted to this entity's key.
        /// </summary>
        byte[] DecryptPreMasterSecret(byte[] encryptedPreMasterSecret);
    }
}
