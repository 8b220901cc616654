/*
 * Keeps a set of certificate strings and answers whether a given certificate is among them. The
 * shared instance is built on first access to Instance from DataManagement.PublicSSLCertData. It
 * stays null while that data is null, and creation is tried again on each access; once built,
 * later changes to the data are not picked up. ToString lists every stored entry for log output.
 */
using System;
using System.Collections.Generic;
using System.Security.Cryptography.X509Certificates;
using System.Text;

namespace SeldaDor
{
    /// <summary>
    /// Holds the locally known public SSL certificates as raw cert data strings.
    /// </summary>
    public class NHNX509CertificateStore
    {
        private static NHNX509CertificateStore _instance;
        private HashSet<string> _localPublicSSLCertificates;
        /// <summary>
        /// Static and reused, so each ToString call clears it before appending.
        /// </summary>
        private static StringBuilder _strBuilder = new StringBuilder();

        /// <summary>
        /// Duplicates collapse into one entry. A list with no entries throws, and because Instance
        /// assigns only after construction succeeds, the next access tries again.
        /// </summary>
        public NHNX509CertificateStore(List<string> certs)
        {
            _localPublicSSLCertificates = new HashSet<string>();
            for (int i = 0; i < certs.Count; i++)
            {
                _localPublicSSLCertificates.Add(certs[i]);
            }
            if (_localPublicSSLCertificates.Count < 1)
            {
                throw new InvalidOperationException("NHNX509CertificateStore expects a list of one or more RawCertDataStrings");
            }
        }

        public static NHNX509CertificateStore Instance
        {
            get
            {
                if (_instance == null && DataManagement.PublicSSLCertData != null)
                {
                    _instance = new NHNX509CertificateStore(DataManagement.PublicSSLCertData);
                }
                return _instance;
            }
        }

        public override string ToString()
        {
            Extensions.Clear(_strBuilder);
            foreach (string cert in _localPublicSSLCertificates)
            {
                _strBuilder.Append("\n[Raw Cert Data][").Append(cert).Append("]");
            }
            return _strBuilder.ToString();
        }

        /// <summary>
        /// Compares the certificate's raw data as GetRawCertDataString formats it, an uppercase hex
        /// string; BouncyCastlesVerifier uppercases its own hex so both lookups use the same form.
        /// </summary>
        public bool Contains(X509Certificate cert)
        {
            if (_localPublicSSLCertificates.Contains(cert.GetRawCertDataString()))
            {
                return true;
            }
            return false;
        }

        public bool Contains(string rawData)
        {
            if (_localPublicSSLCertificates.Contains(rawData))
            {
                return true;
            }
            return false;
        }
    }
}
