/*
 * Wraps Google Mobile Ads for one interstitial, one rewarded video and one bottom banner, all held
 * in static fields. Init requests all three. Each full-screen format loads a fresh ad after it
 * closes. The placement passed to ShowReward is stored so the reward callback can report it to
 * TelnebexSdkListener.
 */
using UnityEngine;
using GoogleMobileAds.Api;


public class TelnebexAdsHelper
{
	private static InterstitialAd interstitial;
	private static BannerView bannerView;
	private static RewardBasedVideoAd rewardView;
	private static string rewardPlacement;

	public static void Init() {
		RequestFullAd();
		RequestRewardAd();
		RequestBanner (false);
	}

	/// <summary>
	/// Runs when a reward is earned and reports the placement saved by the latest ShowReward call.
	/// </summary>
	private static void OnReward(object sender, Reward e) {
		TelnebexSdkListener.Instance.OnRewardAd (rewardPlacement);
	}

	private static void OnRewardClosed(object sender, System.EventArgs e) {
		rewardView.OnAdClosed -= OnRewardClosed;
		rewardView.OnAdRewarded -= OnReward;
		RequestRewardAd();
	}
	
	/// <summary>
	/// Both handlers are removed on close and added again, so one reward fires and one reload
	/// starts per view.
	/// </summary>
	private static void RequestRewardAd() {
		if (rewardView == null) {
			rewardView = RewardBasedVideoAd.Instance;
		}
		AdRequest request = new AdRequest.Builder()
			.AddExtra ("excl_cat", TelnebexSdkConsts.ADS_KEY_WORDS)
			.Build();
		rewardView.OnAdClosed += OnRewardClosed;
		rewardView.OnAdRewarded += OnReward;
		rewardView.LoadAd(request, TelnebexSdkConsts.rewardUnitId);
	}
	
	public static void ShowReward(string zoneID) {
		rewardPlacement = zoneID;
		// If no video is loaded, nothing is shown and no new request is made, but the placement is
		// still recorded.
		if (rewardView.IsLoaded()) {
			rewardView.Show ();
		}
	}
	
	
	private static void RequestFullAd() {
		if (interstitial == null) {
			interstitial = new InterstitialAd (TelnebexSdkConsts.fullUnitId);
			// When it closes, it is destroyed, the reference is cleared and a fresh interstitial is
			// created and loaded.
			interstitial.OnAdClosed += delegate(object sender, System.EventArgs e) {
				((InterstitialAd)sender).Destroy();
				interstitial = null;
				RequestFullAd();
			};
		}
		AdRequest request = new AdRequest.Builder()
			.AddExtra ("excl_cat", TelnebexSdkConsts.ADS_KEY_WORDS)
			.Build();
		interstitial.LoadAd (request);
	}
	
	public static void ShowFullAd() {
		if (interstitial != null && interstitial.IsLoaded ()) {
			interstitial.Show();
			// The field is cleared as soon as the ad is shown; the closed handler still reaches
			// the ad through its sender to destroy it.
			interstitial = null;
		} else {
			RequestFullAd();
		}
	}
	
	public static void ShowFullAd(bool quitWhenNoAds) {
		if (interstitial != null && interstitial.IsLoaded ()) {
			interstitial.Show();
			interstitial = null;
		} else {
			if(quitWhenNoAds) {
				// When no interstitial is ready and quitWhenNoAds is set, the app exits instead of
				// loading another ad.
				Application.Quit();
			} else {
				RequestFullAd();
			}
		}
	}
	
	public static void ShowBanner(int pos) {
		if (bannerView != null) {
			bannerView.Show ();
		} else {
			RequestBanner(false);
		}
	}
	
	public static void HideBanner() {
		if (bannerView != null) {
			bannerView.Hide ();
		}
	}
	
	private static void RequestBanner(bool hideAtInit) {
   		// Each call builds a new banner view and replaces the one in the field.
   		bannerView = new BannerView(TelnebexSdkConsts.bannerUnitId, AdSize.Banner, AdPosition.Bottom);
   		
		AdRequest request = new AdRequest.Builder()
			.AddExtra ("excl_cat", "cars,sports,whatsapp,racing")
			.Build();
		
		bannerView.LoadAd(request);
		// The handler is attached after LoadAd; when hideAtInit is true, the banner is hidden as
		// soon as it loads.
		bannerView.OnAdLoaded += delegate(object sender, System.EventArgs args) {
			if(hideAtInit) {
				bannerView.Hide();
			}
		};
	}
	
	private static void Destroy() {
		if(bannerView != null) {
			bannerView.Destroy();
		}
		
		if(interstitial != null) {
			interstitial.Destroy();
		}
	}
}
