/*
 * Supplies a TLS server-certificate callback for ServicePointManager, with helpers to install and
 * remove it. The callback accepts a connection only when the server's own certificate is found in
 * the local store. It decides from that match alone and reads neither the chain nor the reported
 * policy errors. Registering replaces any callback set before; unregistering sets it to null,
 * which returns to the platform's default validation.
 */
using System.Net;
using System.Net.Security;
using System.Security.Cryptography.X509Certificates;
using UnityEngine;

namespace SeldaDor
{
    /// <summary>
    /// Validates server certificates against the locally stored public certificates.
    /// </summary>
    public static class SeldaDorPolicy
    {
        public static bool ServerCertificateValidator(object sender, X509Certificate serverCertificate, X509Chain chain, SslPolicyErrors policyErrors)
        {
            bool isValid = false;
            // With no store, either because the certificate data is absent or because it was
            // empty, every connection is rejected.
            if (NHNX509CertificateStore.Instance == null)
            {
                Debug.Log("No Local Certificates to Validate");
                isValid = false;
            }
            else
            {
                // The logged hex is the same string form the store looks up, so it can be compared
                // directly with the entries that ToString prints.
                Debug.Log("Server Public Certificate:\n[Raw Cert Data][" + serverCertificate.GetRawCertDataString() + "]");
                if (NHNX509CertificateStore.Instance.Contains(serverCertificate))
                {
                    isValid = true;
                }
                else
                {
                    Debug.LogWarning("Missing Certificate in Store" + NHNX509CertificateStore.Instance.ToString());
                }
            }

            if (!isValid)
            {
                Debug.Log("Server Certificate Validation was NOT successful!");
            }
            else
            {
                Debug.Log("Server Certificate Validation was successful!");
            }
            return isValid;
        }

        public static void RegisterServerCertificateValidationCallback()
        {
            ServicePointManager.ServerCertificateValidationCallback = new RemoteCertificateValidationCallback(ServerCertificateValidator);
        }

        public static void UnRegisterServerCertificateValidationCallback()
        {
            ServicePointManager.ServerCertificateValidationCallback = null;
        }
    }
}
