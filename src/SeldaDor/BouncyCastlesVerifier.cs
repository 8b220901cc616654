using System;
using System.Text;
using Org.BouncyCastle.Asn1.X509;
using Org.BouncyCastle.Crypto.Tls;
using UnityEngine;

namespace SeldaDor
{
    /// <summary>
    /// Verifies the certificates sent by the server against the locally stored public certificates.
    /// </summary>
    public class BouncyCastlesVerifier : ICertificateVerifyer
    {
        public BouncyCastlesVerifier()
        {
        }

        /// <summary>
        /// Accepts the connection only if the server's own cert, the first in the chain, matches a
        /// stored entry; the certs after it are not checked against their signatures, so they prove
        /// nothing.
        /// </summary>
        public bool IsValid(Uri targetUri, X509CertificateStructure[] certs)
        {
            // With no store every connection is refused.
            if (NHNX509CertificateStore.Instance == null)
            {
                Debug.Log("No Local Certificates to Verify");
                return false;
            }

            StringBuilder builder = new StringBuilder();
            foreach (X509CertificateStructure cert in certs)
            {
                byte[] encoded = cert.GetEncoded();
                // Hex-encodes the DER bytes in uppercase to match the raw cert data strings held
                // in the store.
                for (int i = 0; i < encoded.Length; i++)
                {
                    builder.AppendFormat("{0:x2}", encoded[i]);
                }
                string rawData = builder.ToString().ToUpper();
                // Cleared per certificate so each lookup uses only that cert's hex.
                Extensions.Clear(builder);
                if (NHNX509CertificateStore.Instance.Contains(rawData))
                {
                    return true;
                }
                break;
            }

            Debug.Log("Local certificates are missing an Entry:\n" + NHNX509CertificateStore.Instance.ToString());
            return false;
        }
    }
}
