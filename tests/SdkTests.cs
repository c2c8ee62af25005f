/*
 * Exercises the SDK and ads wrappers through text commands and direct calls, reading results from
 * the coin count, UI text and Host.Log. Calls that reach the device side are checked as exact
 * lines in Host.Log. Host.QuitRequested records whether a quit was asked for.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Xunit;

public class SdkTests : GameTest
{
    [Fact]
    public void FreeCoinsPayForAVideoALikeAndADownload()
    {
        Start();
        Assert.Equal("100", Text("Canvas/FreePanel/VideoReward"));
        // Each video pays the shown 100, so two videos take the coins from 1000 to 1200. The three
        // requests are one from Init plus one per closed video.
        Run("call TelnebexAdsHelper.Init", "click VideoButton", "click VideoButton");
        Assert.Equal((1200, "1200"), (GameData.CoinNum, Text("Canvas/CoinText")));
        // Each closed video starts one reload.
        Assert.Equal(3, Host.Log.FindAll(l => l == "Ads: rewarded video requested").Count);
        // Together the two like calls and the open-url call add 200, taking the coins from 1200 to
        // 1400.
        Run("call TelnebexSdkListener.OnLike rate", "call TelnebexSdkListener.OnLike twitter", "call TelnebexSdkListener.OnOpenUrl more");
        Assert.Equal(1400, GameData.CoinNum);
        // The rate button logs "OpenURL " followed by the rate URL constant.
        Run("click RateButton");
        Assert.Contains("OpenURL " + TelnebexSdkConsts.GOOGLE_RATE_URL, Host.Log);
        // Going back scales the free panel down to zero within 0.2 s.
        Run("click FreeBackButton", "wait 0.2");
        Assert.Equal(Vector3.zero, Find("FreePanel").transform.localScale);
        // The last button both requests a quit and adds 100 coins, taking the total from 1400 to
        // 1500.
        Run("click FacebookButton");
        Assert.True(Host.QuitRequested);
        Assert.Equal(1500, GameData.CoinNum);
    }

    [Fact]
    public void InitSdkReportsCreationThenTheFailedSignatureCheckQuits()
    {
        Start();
        // InitSdk logs creation with the package name, logs "hashCode = 0" and asks to quit.
        // CAPTURE_PATH is expected to equal PACK_NAME.
        Run("call TelnebexSdkFacade.InitSdk");
        Assert.Contains("OnCreateSuccess " + TelnebexSdkConsts.PACK_NAME, Host.Log);
        Assert.Equal(TelnebexSdkConsts.PACK_NAME, TelnebexSdkConsts.CAPTURE_PATH);
        Assert.Contains("hashCode = 0", Host.Log);
        Assert.True(Host.QuitRequested);
    }

    [Fact]
    public void AdsShowAndScoresAndTheAdsClientReachTheDevice()
    {
        Start();
        // Keeping only lines that start with "Ads" or "IOS" checks the exact order of seven
        // entries. These are Init's video request, three interstitials from the two menu calls and
        // the native request, the banner being shown and hidden, and the points change.
        Run("call TelnebexAdsHelper.Init", "call TelnebexSdkFacade.ShowFullAd menu", "call TelnebexSdkFacade.ShowFullAd menu",
            "call TelnebexSdkListener.NativeRequestShowFullAds true", "call TelnebexSdkFacade.ShowBannerAd 0",
            "call TelnebexSdkFacade.HideBannerAd", "call TelnebexSdkFacade.GamePointsChanged 12", "call MobileAdsClient.Initialize app-id");
        Assert.Equal(new[] { "Ads: rewarded video requested", "Ads: interstitial shown", "Ads: interstitial shown", "Ads: interstitial shown", "Ads: banner shown", "Ads: banner hidden",
            "IOS GamePointsChanged 12" }, Host.Log.FindAll(l => l.StartsWith("Ads") || l.StartsWith("IOS")));
        Assert.False(Host.QuitRequested);
        // Initialize logs the Android call with a null first argument and the given app id.
        Assert.Contains("Android com.google.android.gms.ads.MobileAds.initialize(null, app-id)", Host.Log);
    }

    [Fact]
    public void ListenerTurnsNativeStringsIntoEventsAndPaymentsAnswerUnpaid()
    {
        Start();
        List<(int, string)> payments = new List<(int, string)>();
        List<bool> checks = new List<bool>();
        Action<int, string> onPayment = (pos, info) => payments.Add((pos, info));
        Action<bool> onCheck = valid => checks.Add(valid);
        // The handlers are added to static events, so they are removed in finally, keeping them
        // out of later tests even when an assertion fails.
        TelnebexSdkListener.onPaymentEvent += onPayment;
        TelnebexSdkListener.onPaymentCheckValidEvent += onCheck;
        try
        {
            // "1,buy_vip" splits into position 1 and "buy_vip". CallPayment with a null first
            // argument answers with position -1. "TRUE" reports true and "yes" reports false.
            TelnebexSdkListener.Instance.OnPayment("1,buy_vip");
            TelnebexSdkFacade.CallPayment(null, "buy_gift");
            TelnebexSdkListener.Instance.OnPaymentCheckValid("TRUE");
            TelnebexSdkListener.Instance.OnPaymentCheckValid("yes");
            Assert.Equal(new[] { (1, "buy_vip"), (-1, "buy_gift") }, payments);
            Assert.Equal(new[] { true, false }, checks);
        }
        finally
        {
            TelnebexSdkListener.onPaymentEvent -= onPayment;
            TelnebexSdkListener.onPaymentCheckValidEvent -= onCheck;
        }
    }
}
