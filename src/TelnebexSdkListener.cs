/*
 * Receives callbacks on a persistent GameObject and republishes them as static C# events for game
 * code. Instance finds an existing listener in the scene, or creates one that survives scene
 * loads. Each On method logs its argument and raises its event only when a handler is attached,
 * converting strings to numbers or booleans where the event needs them.
 */
using UnityEngine;
using System;

public class TelnebexSdkListener : MonoBehaviour
{
	public static event Action<string> onRewardAdEvent;
	public static event Action<string> onRewardAdFailedEvent;
	public static event Action<int, string> onPaymentEvent;
	public static event Action<bool> onPaymentCheckValidEvent;
	public static event Action<string> onOpenUrlEvent;
	public static event Action<string> onLikeEvent;
	public static event Action<string> onCreateSuccessEvent;
	public static event Action<bool> onNetworkChangedEvent;
	public static event Action<bool, string> onButtonDisplayEvent;
	public static event Action<string> onPlayersRequestedEvent;

	private static TelnebexSdkListener _instance;

	/// <summary>
	/// The lookup runs only while the cache is empty: a listener already in the scene is used,
	/// otherwise a new "TelnebexSdkListener" object is created and kept across scene loads.
	/// </summary>
	public static TelnebexSdkListener Instance {
		get {
			if (_instance == null) { 
				
				_instance = FindObjectOfType (typeof(TelnebexSdkListener)) as TelnebexSdkListener; 

				if (_instance == null) {
					GameObject go = new GameObject ("TelnebexSdkListener");
					_instance = go.AddComponent<TelnebexSdkListener> ();
					DontDestroyOnLoad (go);
				}
			}
			return _instance;
		}
	}

	public void OnRewardAdShowFailed (String adPlacement)
	{
		Debug.Log ("OnRewardAdShowFailed " + adPlacement);
		// Raising the event only when it has subscribers avoids invoking a null delegate.
		if (onRewardAdFailedEvent != null && onRewardAdFailedEvent.GetInvocationList ().Length > 0) {
			onRewardAdFailedEvent (adPlacement);
		}
	}

	public void OnRewardAd (String adPlacement)
	{
		Debug.Log ("OnRewardAd " + adPlacement);
		if (onRewardAdEvent != null && onRewardAdEvent.GetInvocationList ().Length > 0) {
			onRewardAdEvent (adPlacement);
		}
	}

	public void OnButtonDisplay (bool show, String promoteUrl)
	{
		Debug.Log ("OnButtonDisplay " + show);
		if (onButtonDisplayEvent != null && onButtonDisplayEvent.GetInvocationList ().Length > 0) {
			onButtonDisplayEvent (show, promoteUrl);
		}
	}

	public void OnPayment (String paymentPlacement)
	{
		Debug.Log ("OnPayment " + paymentPlacement);
		if (onPaymentEvent != null && onPaymentEvent.GetInvocationList ().Length > 0) {
			// The payload is "code,info"; for example, "1,buy_vip" raises onPaymentEvent(1,
			// "buy_vip"). A payload without a comma, or with a non-numeric first part, throws
			// here.
			string[] plusInfo = paymentPlacement.Split (',');
			int pos = int.Parse (plusInfo [0]);
			onPaymentEvent (pos, plusInfo [1]);
		}
	}
	public void OnPaymentCheckValid (String isValid)
	{
		Debug.Log ("OnPaymentCheckValid " + isValid);
		if (onPaymentCheckValidEvent != null && onPaymentCheckValidEvent.GetInvocationList ().Length > 0) {
			// Any value other than "true" in any letter case, including an empty string, is
			// reported as false.
			if(isValid.ToLower().Equals("true")){
				onPaymentCheckValidEvent (true);
			}else{
				onPaymentCheckValidEvent (false);
			}
		}
	}


	
	public void OnOpenUrl (String plusName)
	{
		Debug.Log ("OnOpenUrl " + plusName);
		if (onOpenUrlEvent != null && onOpenUrlEvent.GetInvocationList ().Length > 0) {
			onOpenUrlEvent (plusName);
		}
	}
	
	public void OnLike (String plusName)
	{
		Debug.Log ("OnLike " + plusName);
		if (onLikeEvent != null && onLikeEvent.GetInvocationList ().Length > 0) {
			onLikeEvent (plusName);
		}
	}
	
	public void OnCreateSuccess (String packName)
	{
		Debug.Log ("OnCreateSuccess " + packName);
		TelnebexSdkConsts.CAPTURE_PATH = packName;
		if (onCreateSuccessEvent != null && onCreateSuccessEvent.GetInvocationList ().Length > 0) {
			onCreateSuccessEvent (packName);
		}
	}
	
	public void OnNetworkStateChanged (String isValid)
	{
		Debug.Log ("OnNetworkStateChanged " + isValid);
		if (onNetworkChangedEvent != null && onNetworkChangedEvent.GetInvocationList ().Length > 0) {
			// Same rule as the payment check: only "true", ignoring case, maps to true.
			if(isValid.ToLower().Equals("true")){
				onNetworkChangedEvent (true);
			}else{
				onNetworkChangedEvent (false);
			}
		}
	}

	public void OnPlayerRequested (String players)
	{
		Debug.Log ("OnPlayerRequested " + players);
		if (onPlayersRequestedEvent != null && onPlayersRequestedEvent.GetInvocationList ().Length > 0) {
			onPlayersRequestedEvent (players);
		}
	}

	/// <summary>
	/// Any exception from showing or reloading is swallowed; with quitWhenNoAds set and no ad
	/// ready, the app quits.
	/// </summary>
	public void NativeRequestShowFullAds(bool quitWhenNoAds) {
		try{
			TelnebexAdsHelper.ShowFullAd (quitWhenNoAds);
		}catch(Exception) {
		}
	}
}
