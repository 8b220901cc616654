/*
 * These tests check the two server-certificate checks, the SSL validation callback and the
 * BouncyCastle chain verifier, against a list of held certificates. Each test makes fresh
 * self-signed certificates and, through Hold, sets DataManagement.PublicSSLCertData to the held
 * certificate's raw data as a hex string. The constructor clears the store's cached instance by
 * reflection, so the store is rebuilt from whatever list the test sets.
 */
using System;
using System.Collections.Generic;
using System.Net.Security;
using System.Reflection;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;
using Org.BouncyCastle.Asn1.X509;
using SeldaDor;
using UnityEngine;
using Xunit;

public class CertificateTests
{
    private readonly X509Certificate2 _held = MakeCertificate("CN=held.test");
    private readonly X509Certificate2 _other = MakeCertificate("CN=other.test");

    public CertificateTests()
    {
        Host.Reset();
        // The store is built once from the data manager's data: start each test with neither.
        DataManagement.PublicSSLCertData = null;
        // This sets the private static _instance field to null; if that field were renamed,
        // GetField would give null and every test would fail here.
        typeof(NHNX509CertificateStore).GetField("_instance", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);
    }

    private static X509Certificate2 MakeCertificate(string subject)
    {
        using (ECDsa key = ECDsa.Create(ECCurve.NamedCurves.nistP256))
        {
            var request = new CertificateRequest(subject, key, HashAlgorithmName.SHA256);
            // The certificate is valid from a day before now to a day after, so its dates never
            // decide a test.
            return request.CreateSelfSigned(DateTimeOffset.UtcNow.AddDays(-1), DateTimeOffset.UtcNow.AddDays(1));
        }
    }

    private void Hold(X509Certificate2 certificate)
    {
        DataManagement.PublicSSLCertData = new List<string> { certificate.GetRawCertDataString() };
    }

    private static X509CertificateStructure Structure(X509Certificate2 certificate)
    {
        // Parses the certificate's DER bytes into BouncyCastle's certificate structure, the form
        // the verifier takes.
        return X509CertificateStructure.GetInstance(Org.BouncyCastle.Asn1.Asn1Object.FromByteArray(certificate.RawData));
    }

    private static bool Validate(X509Certificate2 certificate)
    {
        // Sender and chain are null and the policy errors are None, so only the certificate itself
        // decides the result.
        return SeldaDorPolicy.ServerCertificateValidator(null, certificate, null, SslPolicyErrors.None);
    }

    [Fact]
    public void Validator_AcceptsAHeldCertificate()
    {
        Hold(_held);

        Assert.True(Validate(_held));
    }

    [Fact]
    public void Validator_RefusesACertificateNotHeld()
    {
        Hold(_held);

        Assert.False(Validate(_other));
    }

    [Fact]
    public void Validator_RefusesAllWithoutCertificateData()
    {
        // Without Hold, the data stays null as the constructor left it, and even the certificate
        // used elsewhere as the held one is refused.
        Assert.False(Validate(_held));
    }

    [Fact]
    public void BouncyCastlesVerifier_AcceptsAChainWhoseServerCertificateIsHeld()
    {
        Hold(_held);

        // The first structure is taken as the server's own certificate; with the held one first,
        // the chain passes.
        Assert.True(new BouncyCastlesVerifier().IsValid(new Uri("https://127.0.0.1/"), new[] { Structure(_held), Structure(_other) }));
        // A held certificate sent after the server's own proves nothing.
        Assert.False(new BouncyCastlesVerifier().IsValid(new Uri("https://127.0.0.1/"), new[] { Structure(_other), Structure(_held) }));
    }

    [Fact]
    public void BouncyCastlesVerifier_RefusesAChainOfOthers()
    {
        Hold(_held);

        Assert.False(new BouncyCastlesVerifier().IsValid(new Uri("https://127.0.0.1/"), new[] { Structure(_other), Structure(MakeCertificate("CN=third.test")) }));
    }

    [Fact]
    public void BouncyCastlesVerifier_RefusesAllWithoutCertificateData()
    {
        // With no certificate data, even a chain that starts with the otherwise held certificate
        // is refused.
        Assert.False(new BouncyCastlesVerifier().IsValid(new Uri("https://127.0.0.1/"), new[] { Structure(_held), Structure(_other) }));
    }
}
