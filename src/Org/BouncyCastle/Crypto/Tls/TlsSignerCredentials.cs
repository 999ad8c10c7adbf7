using Org.BouncyCastle.Crypto.Parameters;

namespace Org.BouncyCastle.Crypto.Tls
{
    /// <remarks>Signing credentials for a TLS entity that have an associated signature algorithm (e.g. a client).</remarks>
    public interface TlsSignerCredentials : TlsCredentials
    {
        /// <summary>
        /// Signs a hash the caller has already computed, using SignatureAndHashAlgorithm.
        /// </summary>
        byte[] GenerateCertificateSignature(byte[] hash);

        SignatureAndHashAlgorithm SignatureAndHashAlgorithm { get; }
    }
}
