/*
 * Shows a panel of free coin rewards and forwards each button to the TelnebexSdkFacade call for
 * sharing, rating, reward video, email subscription, more apps or a like. Results come back
 * through TelnebexSdkListener events, which are subscribed only while the object is enabled. The
 * handlers add the matching entry of reward to the coins and refresh the coin display.
 */
using DG.Tweening;
using System;
using UnityEngine;
using UnityEngine.UI;

public class FreeManager : MonoBehaviour {
    public Text[] RewardText;

    /// <summary>
    /// Slots by index: 0 share, 1 rate, 2 video, 3 download, 4 email, 5 facebook. Start writes them
    /// to RewardText in the same order, so RewardText must not hold more than six entries.
    /// </summary>
    private int[] reward = new int[] { 100, 100, 100, 100, 100, 100 };

    // Use this for initialization
    void Start() {
        for (int i = 0; i < RewardText.Length; i++) {
            RewardText[i].text = reward[i] + "";
        }
    }
    /// <summary>
    /// Pairing these with the removals in OnDisable avoids duplicate handlers, and with them double
    /// payouts, when the panel is re-enabled.
    /// </summary>
    private void OnEnable() {
        TelnebexSdkListener.onOpenUrlEvent += DownLoadSuccess;
        TelnebexSdkListener.onRewardAdEvent += WatchSuccess;
        TelnebexSdkListener.onLikeEvent += LikeSuccess;
    }

    private void OnDisable() {
        TelnebexSdkListener.onOpenUrlEvent -= DownLoadSuccess;
        TelnebexSdkListener.onRewardAdEvent -= WatchSuccess;
        TelnebexSdkListener.onLikeEvent -= LikeSuccess;
    }

    public void BackClick() {
        SoundController.Instance.PlaySound(SoundController.SoundType.buttonSound);
        // Only scales the panel away; the object stays enabled, so its event handlers stay
        // subscribed.
        transform.DOScale(0, 0.1f);
    }
    public void ShareClick() {
        TelnebexSdkFacade.ShareApp();
    }
    public void RateClick() {
        TelnebexSdkFacade.RateApp();
    }
    public void WatchVideoClick() {
        TelnebexSdkFacade.ShowRewardAd("FreeVideo");
    }
    public void SubscribeClick() {
        TelnebexSdkFacade.ShowEmailSubcribe();
    }
    public void DownLoadClick() {
        TelnebexSdkFacade.ShowMore();
    }
    public void FaceboolClick() {
        TelnebexSdkFacade.like("facebook");
    }
    /// <summary>
    /// Only the reward ad requested with the FreeVideo id pays out here.
    /// </summary>
    private void WatchSuccess(string id) {
        if (id.Equals("FreeVideo")) {
            GameData.AddCoin(reward[2]);
            GameController.Instance.UpdateBallAndCoin();
        }
    }
    private void DownLoadSuccess(string id) {
        GameData.AddCoin(reward[3]);
        GameController.Instance.UpdateBallAndCoin();
    }
    private void SubscribeSuccess() {
        GameData.AddCoin(reward[4]);
        GameController.Instance.UpdateBallAndCoin();
    }
    /// <summary>
    /// The id tells which action finished. Unknown ids add nothing but still refresh the display.
    /// </summary>
    private void LikeSuccess(string id) {
        if (id.Equals("facebook")) {
            GameData.AddCoin(reward[5]);
        } else if (id.Equals("rate")) {
            GameData.AddCoin(reward[1]);
        } else if (id.Equals("email")) {
            GameData.AddCoin(reward[4]);
        } else if (id.Equals("share")) {
            GameData.AddCoin(reward[0]);
        }

        GameController.Instance.UpdateBallAndCoin();
    }

}
