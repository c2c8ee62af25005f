/*
 * Holds the SDK's shared settings: grid position codes, payment result codes, promotion keys,
 * store product ids, ad unit ids, share file names and the list of accepted signature hashes. Some
 * values are built from PACK_NAME once, when the class initializes.
 */
using UnityEngine;
using System;

/// <summary>
/// Shared settings for the SDK. The fields are static and writable; TelnebexSdkNative and
/// TelnebexSdkListener overwrite some of them at run time.
/// </summary>
public class TelnebexSdkConsts
{

	/// <summary>
	/// The nine position codes number a 3×3 grid row by row, from 0 at top-left to 8 at
	/// bottom-right.
	/// </summary>
	public static int LEFT_TOP = 0;
	public static int MID_TOP = 1;
	public static int RIGHT_TOP = 2;
	public static int LEFT_MID = 3;
	public static int MID_MID = 4;
	public static int RIGHT_MID = 5;
	public static int BOTTOM_LEFT = 6;
	public static int BOTTOM_MID = 7;
	public static int BOTTOM_RIGHT = 8;

	/// <summary>
	/// Payment results use 1 for success, 0 for cancel and -1 for failure.
	/// </summary>
	public static int PAYMENT_SUCCESS = 1;
	public static int PAYMENT_CANCELED = 0;
	public static int PAYMENT_FAILED = -1;

	public static String SDK_VERSION = "1.1.3";

	//START EXIT PAUSE
	public static string PROMOTE_ON_START = "start";
	public static string PROMOTE_ON_EXIT = "exit";
	public static string PROMOTE_ON_PAUSE = "pause";
	/// <summary>
	/// Sent as the excl_cat extra on interstitial and rewarded requests; the banner request passes
	/// its own list.
	/// </summary>
	public static String ADS_KEY_WORDS = "pokemon,jump,coc,whatsapp";

	/// <summary>
	/// TelnebexSdkNative.TipTick compares the hash returned by the native GetHs call with this list
	/// and quits the app when no entry matches.
	/// </summary>
	public static int[] SIG_HASHCODE = new int[] {1939562170, -1698157845, 147165622, 604413450, 157603875, 2047273950};

	//LEADBOLT观看平台排行榜的id
	public static string LEADBOLT_ID = "grp.archery3d";
	public static string PACK_NAME = "archery3d.RoyalArcherRobinson.shooting.free";

	//IAB
	public static String IAB_PREFIX_STR = PACK_NAME;
	public static String IAB_GOLD_0_DOT_99 = "buy_0_dot_99";
	public static String IAB_GOLD_2_DOT_99 = "buy_2_dot_99";
	public static String IAB_GOLD_4_DOT_99 = "buy_4_dot_99";
	public static String IAB_GOLD_9_DOT_99 = "buy_9_dot_99";
	public static String IAB_GOLD_19_DOT_99 = "buy_19_dot_99";
	public static String IAB_GOLD_29_DOT_99 = "buy_29_dot_99";
	public static String IAB_GIFT_2_DOT_99 = "but_gift_2_dot_99";
	public static String IAB_GIFT_4_DOT_99 = "buy_gift_4_dot_99";
	public static String IAB_GIFT_9_DOT_99 = "buy_gift_9_dot_99";
	public static String IAB_GIFT_19_DOT_99 = "buy_gift_19_dot_99";
	public static String IAB_GIFT_29_DOT_99 = "buy_gift_29_dot_99";
	//ADS UNIT ID
	public static String bannerUnitId = "ca-app-pub-XXXXXXXXXXXXXXXX/BANNER_UNIT_ID";
	public static String fullUnitId = "ca-app-pub-XXXXXXXXXXXXXXXX/INTERSTITIAL_UNIT_ID";
	public static String rewardUnitId = "ca-app-pub-XXXXXXXXXXXXXXXX/REWARD_UNIT_ID";
	public static String unityAdsId = "UNITY_ADS_GAME_ID";
	public static String IAB_VIP = "buy_vip";
	
	//ANDROID COMMON LINKS
	public static String AMAZON_RATE_PRIFX = "amzn://apps/android?p=";
	/// <summary>
	/// Concatenated once at class initialization, so a later change to PACK_NAME does not reach
	/// this URL; RateApp opens it.
	/// </summary>
	public static String GOOGLE_RATE_URL = "https://play.google.com/store/apps/details?id=" + PACK_NAME;
	public static String IOS_RATE_URL = "";
	public static String MORE_URL = "";
	public static String FB_ADDR = "";
	public static String TWITTER_ADDR = "";
	public static String INSTA_ADDR = "";
	public static String YOUTUBE_ADDR = "";

	public static String CAPTURE_FILE = "capture.png";
	public static String SHARE_APP_FILE = "share.png";

	/// <summary>
	/// Read from Application.persistentDataPath when the class initializes.
	/// </summary>
	public static String CAPTURE_PATH = Application.persistentDataPath;
  
}
