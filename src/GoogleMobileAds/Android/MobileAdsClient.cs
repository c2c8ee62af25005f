/*
 * An Android singleton that starts the Google Mobile Ads SDK by passing Unity's current activity
 * and the app id to the Java MobileAds.initialize.
 */
using GoogleMobileAds.Common;

using UnityEngine;

namespace GoogleMobileAds.Android
{
  public class MobileAdsClient : IMobileAdsClient
  {
    /// <summary>
    /// The constructor is private, so Instance is the only way to reach this client.
    /// </summary>
    private MobileAdsClient() {}

    static MobileAdsClient instance = new MobileAdsClient();
    public static MobileAdsClient Instance
    {
      get
      {
        return instance;
      }
    }

    public void Initialize(string appId)
    {
      AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
      AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity");
      AndroidJavaClass jc2 = new AndroidJavaClass("com.google.android.gms.ads.MobileAds");
      jc2.CallStatic("initialize",jo, appId);

    }
  }
}
