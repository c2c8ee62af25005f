/*
 * Exposes the SDK's public entry points as static methods that forward to TelnebexSdkNative,
 * TelnebexAdsHelper, TelnebexSdkAchManager, the Unity Social API or Application.OpenURL. Several
 * methods have empty bodies and do nothing, and CheckVideoRecordSupport always returns false.
 */
using UnityEngine;

public class TelnebexSdkFacade
{
	/// <summary>
	/// Order matters: the unit ids are read from Java first, so the ads are requested with them.
	/// The signature check runs after the ads are set up.
	/// </summary>
	public static void InitSdk ()
	{
		TelnebexSdkNative.Init ();
		TelnebexAdsHelper.Init ();

		TelnebexSdkAchManager.InitAchAndLeadbolt ();

		// OnCreateSuccess also writes the package name into TelnebexSdkConsts.CAPTURE_PATH.
		TelnebexSdkListener.Instance.OnCreateSuccess (TelnebexSdkConsts.PACK_NAME);
		// TipTick can quit the app here when the native signature hash is not in the accepted
		// list.
		TelnebexSdkNative.TipTick ();
	}
	
	public static void ShowFullAd (string placement)
	{
		TelnebexAdsHelper.ShowFullAd ();
	}
	
	public static void ShowCrossAd (string placement)
	{
	}

	public static void ShowEmailSubcribe ()
	{
		TelnebexSdkNative.ShowEmailSubcribe ();
	}

	public static void ShowRewardAd (string placement)
	{
		TelnebexAdsHelper.ShowReward (placement);
	}

	public static void ShowBannerAd (int position)
	{
		TelnebexAdsHelper.ShowBanner (position);
	}

	public static void HideBannerAd ()
	{
		TelnebexAdsHelper.HideBanner ();
	}

	public static void CallPayment (GameObject mPurcherObj, string paymentPlacement)
	{
		// mPurcherObj is ignored; only the placement string is passed to the native CallPayment.
		TelnebexSdkNative.CallPayment (paymentPlacement);
	}
	
	public static void RestorePurchase (GameObject mPurcherObj)
	{
		// Sends a RestorePurchases message with the argument "id" to this object and its parents.
		mPurcherObj.SendMessageUpwards ("RestorePurchases", "id");
	}

	public static void OpenUrl (string url)
	{
		Application.OpenURL (url);
	}

	public static void GamePointsChanged (int newPoints)
	{
		TelnebexSdkAchManager.GamePointsChanged (newPoints);
	}

	public static void SendAnalytics (string category, string action)
	{
	}

	public static void ShowMore ()
	{
		TelnebexSdkNative.ShowMore ();
	}

	public static void RateApp ()
	{
		OpenUrl (TelnebexSdkConsts.GOOGLE_RATE_URL);
	}

	public static void like (string likeName)
	{
		// A null name does nothing. Facebook goes through the native Like call and the other known
		// names open their stored links. An unknown name opens nothing but still raises OnLike.
		if (null != likeName) {
			if (likeName.Equals ("facebook")) {
				TelnebexSdkNative.Like ("facebook");
			} else if (likeName.Equals ("twitter")) {
				OpenUrl (TelnebexSdkConsts.TWITTER_ADDR);
			} else if (likeName.Equals ("youtube")) {
				OpenUrl (TelnebexSdkConsts.YOUTUBE_ADDR);
			} else if (likeName.Equals ("instagram")) {
				OpenUrl (TelnebexSdkConsts.INSTA_ADDR);
			}
			
			TelnebexSdkListener.Instance.OnLike (likeName);
		}
	}

	public static void ShowAchievementOL ()
	{
		UnityEngine.Social.ShowAchievementsUI ();
	}

	public static void ShowHightScoreOL ()
	{
		UnityEngine.Social.ShowLeaderboardUI();
	}

	public static void ShowMessage (string msg)
	{
	}

	public static void ExitApp ()
	{
		TelnebexSdkNative.ExitApp ();
	}

	public static void CaptureScreen ()
	{
	}

	public static void ShareApp ()
	{
		TelnebexSdkNative.ShareApp ();
	}

	public static void ReuestPlayers (int count)
	{
	}

	public static bool CheckVideoRecordSupport ()
	{
		return false;
	}
}
