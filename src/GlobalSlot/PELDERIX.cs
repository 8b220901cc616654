namespace GlobalSlot
{
    /// <summary>
    /// Platform glue: the result codes of sign-in, purchase and the platform calls (each equal to the ErrorCode of
    /// the same meaning, as HSPAuthWrapper maps the SDK's codes), the shared callback and the game's enums.
    /// </summary>
    public static class PELDERIX
    {
        public delegate void OnCompleted(int resultCode);

        public const int NO_ERROR = ErrorCode.COMMON_SUCCESS;
        public const int GENERAL_SUCCESS = ErrorCode.COMMON_SUCCESS;
        public const int TIMEOUT_ERROR = ErrorCode.TIMEOUT;
        public const int NETWORK_ERROR = ErrorCode.CONNECTION_FAIL;
        public const int URI_ERROR = ErrorCode.INVALID_URL;
        public const int LOGIN_CANCELLED_ERROR = ErrorCode.USER_CANCELLED;
        public const int PURCHASE_USER_CANCELLED_ERROR = ErrorCode.USER_CANCELLED;
        public const int REQUEST_CERTIFY_ERROR = ErrorCode.NOT_CERTIFIED_USER;
        public const int ALREADY_MAPPED_WITH_OTHERS_ACCOUNT = ErrorCode.ALREADY_MAPPED_ACCOUNT;
        public const int VERSION_UP_REQUIRED = ErrorCode.UPDATE_REQUIRED;
        public const int UPDATE_CHECKED_ERROR = ErrorCode.UPDATE_RECOMMENDED;
        public const int MAINTENANCE_ERROR = ErrorCode.MAINTENANCE;
        public const int NO_SERVICE_ERROR = ErrorCode.NOT_ALLOWED_USER;
        public const int PAYMENT_LIB_ERROR = ErrorCode.PAY_FAIL;

        /// <summary>
        /// Online first, so the default play mode talks to the server.
        /// </summary>
        public enum PlayModes
        {
            Online,
            Offline
        }

        /// <summary>
        /// Unknown first: it is the default and what LastLoggedInType holds when nobody logged in. Sent to the
        /// server as an int and kept in PlayerPrefs by name.
        /// </summary>
        public enum AuthTypes
        {
            Unknown,
            Guest,
            Facebook,
            Payco,
            Hangame,
            Google,
            Test
        }

        public enum PurchaseTypes
        {
            Shop,
            SpecialOffer,
            CoinExtinction,
            Package,
            GoldenWheel,
            MachineUnlock
        }

        /// <summary>
        /// Values are the server's jackpot grades (NET_SlotInfo_JackpotEligibleBet.grade).
        /// </summary>
        public enum JackpotTypes
        {
            Mini = 1,
            Minor = 2,
            Major = 3,
            Grand = 4
        }
    }
}
