namespace Org.BouncyCastle.Crypto.Tls
{
    /// <remarks>Base interface for entity credentials to be used by TLS.</remarks>
    public interface TlsCredentials
    {
        /// <returns>The entity's certificate(s)</returns>
        Certificate Certificate { get; }
    }
}
