// Stand-in for the HSP platform SDK (plain, in memory): country code, the terms view and the identity certification.
using UnityEngine;

public class HSPUtil
{
    public enum HSPToastAuthType
    {
        REAUTH_TYPE
    }

    public delegate void HSPShowTermsViewDelegate(bool isAgreed);
    public delegate void HSPCheckToastUserAuthValidDelegate(HSPResult result, string lastCertifiedDate, bool certified);

    private static bool _termsAgreed;

    // Host/test: the device's country, the player's answer in the terms view, and whether the player has
    // passed the identity certification.
    public static string CountryCode = "US";
    public static bool AgreesToTerms = true;
    public static bool Certified;

    public static string GetCountryCode()
    {
        return CountryCode;
    }

    public static bool IsOpenedTermsWebview()
    {
        return _termsAgreed;
    }

    public static void ShowTermsView(bool showAgreement, HSPShowTermsViewDelegate callback)
    {
        bool agreed = AgreesToTerms;
        Debug.Log(string.Format("[HSP] terms view shown; the player {0}", agreed ? "agrees" : "declines"));
        Host.Post(() =>
        {
            _termsAgreed |= agreed;
            callback(agreed);
        });
    }

    public static void CheckToastUserAuthValid(HSPCheckToastUserAuthValidDelegate callback)
    {
        bool certified = Certified;
        Host.Post(() => callback(new HSPResult(0), certified ? "20180101" : string.Empty, certified));
    }

    public static string GetToastUserAuthValidUrl(HSPToastAuthType type)
    {
        return HSPServiceProperties.WebPage("certify");
    }

    public static void Reset()
    {
        _termsAgreed = false;
        CountryCode = "US";
        AgreesToTerms = true;
        Certified = false;
    }
}
