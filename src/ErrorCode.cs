/// <summary>
/// Integer result codes grouped by feature into numeric blocks: common failures from 0, login in
/// the 20s and messages in the 30s, then play, reward, purchase, coupon, cache, spin, machine,
/// lobby play, buy and nickname blocks by tens, and wider blocks for daily quests, shop, friends,
/// video ads, tournaments from 1000, gifts and monthly items, VIP, lobby, framework and listener
/// codes. Codes from 10000 up cover timeouts, connection failures, cancellation, payment, Facebook,
/// update or maintenance states, bundle downloads and permissions. Being const, each value is
/// copied into every assembly that uses it, so renumbering requires recompiling those assemblies.
/// </summary>
public static class ErrorCode
{
    public const int COMMON_SUCCESS = 0;
    public const int COMMON_INVALID_PARAM = 1;
    public const int COMMON_UNKNOWN = 2;
    public const int COMMON_BAD_REQUEST = 3;
    public const int COMMON_XML_PARSING_ERROR = 4;
    public const int COMMON_JSON_PARSING_ERROR = 5;
    public const int COMMON_SYSTEM_CHECKUP = 6;
    public const int COMMON_AUTH_CHECK_FAIL = 7;
    public const int COMMON_APP_VER_NOTMATCH = 8;
    public const int COMMON_USER_NOTFOUND = 10;
    public const int COMMON_EXTERNAL_AUTH_FAIL = 11;
    public const int COMMON_DUP_AUTH_CHECK = 12;
    public const int COMMON_NOTFOUND_SESSION = 13;

    public const int LOGIN_INVALID_PARAM = 20;
    public const int LOGIN_AUTH_CHECK_ERROR = 21;
    public const int LOGIN_ALREADY_WITHDRAWAL = 22;
    public const int LOGIN_ALREADY_BLOCK = 23;
    public const int LOGIN_ALREADY_SWITCHACCOUNT = 24;
    public const int LOGIN_WELNETEC_USER_NOTFOUND = 25;
    public const int LOGIN_FACEBOOKID_NOTFOUND = 26;
    public const int LOGIN_FACEBOOKID_ALREADY_USED = 27;

    public const int MSG_INVALID_PARAM = 30;
    public const int MSG_NOTFOUND = 31;
    public const int MSG_SEND_ERROR = 32;
    public const int MSG_RECV_DENY = 33;
    public const int MSG_TARGET_USER_NOTFOUND = 34;
    public const int MSG_SEND_COOL_TIME = 35;

    public const int PLAY_INVALID_PARAM = 40;
    public const int PLAY_INVALID_PLAYCODE = 41;

    public const int REWARD_INVALID_PARAM = 50;
    public const int REWARD_ALREADY_PAID = 51;

    public const int PURCHASE_NOT_YET_COOLTIME = 60;

    public const int COUPON_INVALID_PARAM = 70;
    public const int COUPON_ALREADY_USED = 71;
    public const int COUPON_INVALID_DATE = 72;
    public const int COUPON_LIMIT_ERROR = 73;

    public const int CACHE_USERMAP_NOTFOUND = 80;
    public const int CACHE_SERVERIP_NOTFOUND = 81;

    public const int SPIN_COIN_NOTENOUGH = 90;
    public const int SPIN_INVALID_BETINDEX = 91;

    public const int MACHINE_NOTFOUND = 100;
    public const int MACHINE_INVALID_LOBBYTYPE = 101;
    public const int MACHINE_IS_CLOSED = 102;
    public const int MACHINE_IS_MAINTENANCE = 103;
    public const int MACHINE_IS_COMMINGSOON = 104;
    public const int MACHINE_IS_NOT_READY = 105;

    public const int LOBBYPLAY_NOT_YET_BONUSWHEEL_TIME = 111;
    public const int LOBBYPLAY_NO_HAVE_GOLDENWHEEL_MULTIPLE = 112;
    public const int LOBBYPLAY_NO_HAVE_GOLDENWHEELTICKET_MULTIPLE = 114;

    public const int BUY_INVALID_PARAM = 120;
    public const int BUY_COIN_NOTENOUGH = 121;

    public const int ALREADY_USING_NICKNAME = 130;
    public const int BANNED_WORDS_CONTAINED = 131;

    public const int DAILYQUEST_INVALID_QUESTID = 302;

    public const int SHOP_INVALID_DATA = 501;
    public const int SHOP_PRODUCT_CODE_NOT_FOUND = 502;
    public const int SHOP_HAS_NO_PURCHASED_ITEM = 503;
    public const int SHOP_FAILED_GET_DELIVERY_ITEM = 504;
    public const int SHOP_FAILED_FINISH_DELIVERY_ITEM = 505;

    public const int FRIEND_ALREADY_GOT_INVITE = 600;
    public const int FRIEND_NOT_FOUND = 601;
    public const int FRIEND_NOT_FOUND_TARGET_USER = 602;
    public const int FRIEND_INVITATION_COUNT_LIMIT = 603;
    public const int FRIEND_TARGET_USER_HAS_MAXIMUM_FRIENDS = 604;
    public const int FRIEND_USER_HAS_MAX_FRIENDS = 605;

    public const int VIDEO_AD_REWARD_MAX_COUNT_EXCEEDED = 701;

    public const int TOURNAMENT_NEED_MORE_COIN = 1000;
    public const int TOURNAMENT_INSTANCE_NOT_FOUND = 1001;
    public const int TOURNAMENT_PLAYER_NOT_FOUND = 1002;
    public const int TOURNAMENT_MACHINE_NOT_FOUND = 1003;
    public const int TOURNAMENT_NOT_ENOUGH_SPIN_COUNT = 1004;
    public const int TOURNAMENT_INVALID_PARAMETER = 1005;
    public const int TOURNAMENT_ALREADY_FINISH_INSTANCE = 1006;
    public const int TOURNAMENT_NOT_ENOUGH_COIN = 1007;
    public const int TOURNAMENT_NOT_CALCULATE = 1008;
    public const int TOURNAMENT_RESULT_ALREADY_RECV = 1009;
    public const int TOURNAMENT_MAX_PLAY_COUNT_PER_PLAYER = 1010;
    public const int TOURNAMENT_NOT_ENOUGH_INSTANCE = 1011;
    public const int TOURNAMENT_PRIZE_NOT_FOUND = 1012;

    public const int GIFT_INVALID_RECEIVER = 1100; // Can't send the gift to oneself
    public const int GIFT_INVALID_ITEM = 1101;
    public const int GIFT_SHOULD_BE_SENT_ONCE_A_DAY = 1102;
    public const int MONTHLY_ITEM_NOT_FOUND = 1200;
    public const int MONTHLY_ITEM_ALREADY_COLLECTED = 1201;
    public const int GIFT_FREE_SPIN_ALREADY_HAVE = 1103;

    public const int VIP_NOT_ENOUGH_VIP_LEVEL = 2000;
    public const int VIP_MACHINE_NOT_FOUND = 2001;

    public const int LOBBY_MACHINE_ENTER_FAIL = 3000;

    public const int FRAMEWORK_FAILED_TO_ECRYPT = 7000;

    public const int LISTENER_UNKONWN_HOST = 8000;
    public const int LISTENER_TOURNAMENT_BO_ERROR = 8000;
    public const int LISTENER_CANNOT_EXECUTED_TIMERTASK = 8001;
    public const int LISTENER_UNASSIGNED_CACHEMANAGER = 8002;
    public const int LISTENER_UNKNOWN_ERROR = 8003;

    public const int UNKNOWN_ERROR = 9000;

    public const int TEST_BUY_GOLDENWHEEL_MULTIPLE_ERROR = 9999;

    public const int TIMEOUT = 10000;
    public const int CONNECTION_FAIL = 10001;
    public const int NOT_AVAILABLE_STATE = 10002;
    public const int INVALID_URL = 10003;

    public const int USER_CANCELLED = 10100;
    public const int NOT_CERTIFIED_USER = 10101;

    public const int INVALID_PRODUCT = 10200;
    public const int NOT_EXIST_PURCHASED_ITEM = 10201;
    public const int PAY_FAIL = 10202;

    public const int FB_FEED_FAIL = 11000;
    public const int FB_APP_REQUEST_FAIL = 11001;

    public const int ALREADY_MAPPED_ACCOUNT = 11100;
    public const int UPDATE_REQUIRED = 11101;
    public const int UPDATE_RECOMMENDED = 11102;
    public const int MAINTENANCE = 11103;
    public const int NOT_ALLOWED_USER = 11104;

    public const int DOWNLOAD_ASSET_BUNDLE_FAIL = 11300;
    public const int CREATE_BUNDLE_DOWNLOAD_DATA_FAIL = 11301;
    public const int NULL_BUNDLE_DOWNLOAD_DATA = 11302;
    public const int NULL_WWW_ASSETBUNDLE = 11303;

    public const int NOT_ALLOWED_PERMISSION = 12000;
}
