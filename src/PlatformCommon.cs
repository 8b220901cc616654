/*
 * Holds the SDK result codes that the wrappers compare against HSPResult.GetCode(), plus a debug
 * logging helper for HSP results.
 */
using System.Reflection;
using UnityEngine;

public class PlatformCommon
{
    /// <summary>
    /// Values must match the codes the SDK returns; PurchaseCB relies on the timeout, cancel and
    /// payment library entries.
    /// </summary>
    public class Code
    {
        public const int HSP_CONNECTION_FAIL            = 4097;
        public const int HSP_TIMEOUT                    = 4098;
        public const int HSP_LAUNCHING_CONNECTION_FAIL  = 4110;

        public const int HSP_ALREADY_MAPPED_ACCOUNT     = 1310829;

        public const int HSP_GAME_UPDATE_REQUIRED           = 8194;
        public const int HSP_GAME_UPDATE_RECOMMENDED        = 8195;
        public const int HSP_DRAMETOR_INSPECTION             = 8196;    //SERVICE_DRAMETOR_INSPECTION
        public const int HSP_GAME_INSPECTION                = 8197;    //SERVICE_GAME_INSPECTION
        public const int HSP_PLATFORM_INSPECTION            = 8198;    //SERVICE_PLATFORM_INSPECTION
        public const int HSP_NOT_ALLOWED_USER               = 8199;    //SERVICE_NOT_ALLOWED_USER_STATUS

        public const int HSP_LOGIN_FAIL                     = 16385;
        public const int HSP_USER_CANCELLED                 = 16389;

        public const int HSP_PURCHASE_USER_CANCELLED        = 524296;
        public const int HSP_PAYMENT_LIB_ERR                = 528387;
    }

    /// <summary>
    /// Prints the method's name with the result's code and message, e.g. passing
    /// MethodBase.GetCurrentMethod() from Login gives "[Login]code:… message:…".
    /// </summary>
    public static void Log(MethodBase method, HSPResult result)
    {
        Debug.Log(string.Format("[{0}]code:{1} message:{2}", method.Name, result.GetCode(), result.GetMessage()));
    }
}
