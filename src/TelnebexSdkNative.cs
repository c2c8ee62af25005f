/*
 * Bridges to Android Java through AndroidJavaClass. Init caches the Unity player class, the
 * current activity and the UnityUtils class, then copies any non-empty interstitial, banner and
 * reward ids from UnityUtils into TelnebexSdkConsts. Each other method re-runs Init if a cached
 * handle is missing and calls a static UnityUtils method with the activity as the first argument.
 * TipTick quits the app unless the native hash matches an entry in SIG_HASHCODE; ShowMore,
 * ShareApp, ShowEmailSubcribe and Like run it before their own call.
 */
using UnityEngine;

public class TelnebexSdkNative
{
	static AndroidJavaClass mUnityPlayerJavaCls = null;
	static AndroidJavaObject mUnityPlayerActivity;
	static AndroidJavaClass mUnityTinyJavaCls;

	public static void Init ()
	{
		// Each handle is created only while null, so repeated Init calls reuse them but still read
		// the ids again.
		if (null == mUnityPlayerJavaCls) { 
			mUnityPlayerJavaCls = new AndroidJavaClass ("com.unity3d.player.UnityPlayer"); 
		} 

		if (null == mUnityPlayerActivity) {
			mUnityPlayerActivity = mUnityPlayerJavaCls.GetStatic<AndroidJavaObject> ("currentActivity");
		}
		if (null == mUnityTinyJavaCls) {
			mUnityTinyJavaCls = new AndroidJavaClass ("com.unity3d.player.UnityUtils");
		}
		object[] param = new object[1] { mUnityPlayerActivity };
		string fullId = null;
		string bannerId = null;
		string rewardId = null;
		// If one call throws, the ids read before it are kept and the rest stay null.
		try{
			fullId = mUnityTinyJavaCls.CallStatic<string> ("GetFullId", param);
			bannerId = mUnityTinyJavaCls.CallStatic<string> ("GetBannerId", param);
			rewardId = mUnityTinyJavaCls.CallStatic<string> ("GetRewardId", param);
		}catch(System.Exception) {
		}

		// A null or empty result leaves the id already in TelnebexSdkConsts unchanged.
		if (null != fullId && !fullId.Equals (string.Empty)) {
			TelnebexSdkConsts.fullUnitId = fullId;
		}

		if (null != bannerId && !bannerId.Equals (string.Empty)) {
			TelnebexSdkConsts.bannerUnitId = bannerId;
		}

		if (null != rewardId && !rewardId.Equals (string.Empty)) {
			TelnebexSdkConsts.rewardUnitId = rewardId;
		}
	}

	public static void Fbinvite(string invaite) {
		if (null == mUnityTinyJavaCls || null == mUnityPlayerJavaCls || null == mUnityPlayerActivity) {
			Init ();
		}
		
		if (null == mUnityTinyJavaCls) {
			Application.Quit ();
		}
		
		string link = "https://invite.example/app";
		string image = "https://cdn.example/images/invite.jpg";
		
		object[] param = new object[3] { mUnityPlayerActivity, link, image };
		mUnityTinyJavaCls.CallStatic ("FBinva", param);
	}

	public static void Log (string log)
	{
		if (null == mUnityTinyJavaCls || null == mUnityPlayerJavaCls || null == mUnityPlayerActivity) {
			Init ();
		}
		object[] param = new object[2] { mUnityPlayerActivity, log };
		// Log and CallPayment have no try block, so an exception from the Java call reaches the
		// caller.
		mUnityTinyJavaCls.CallStatic ("Log", param);
	}

	public static void CallPayment (string point)
	{
		if (null == mUnityTinyJavaCls || null == mUnityPlayerJavaCls || null == mUnityPlayerActivity) {
			Init ();
		}
		object[] param = new object[2] { mUnityPlayerActivity, point };
		mUnityTinyJavaCls.CallStatic ("CallPayment", param);
	}

	public static void ShowMore ()
	{
		// JavaClass("com.unity3d.player.UnityUtils") CallStatic(java fun name, Object[] args)
		TipTick();
		// Exceptions from Init or from the native call are swallowed here.
		try{
			if (null == mUnityTinyJavaCls || null == mUnityPlayerJavaCls || null == mUnityPlayerActivity) {
				Init ();
			}
			object[] param = new object[1] { mUnityPlayerActivity };
			mUnityTinyJavaCls.CallStatic ("ShowMore", param);
		}catch(System.Exception) {
		}

	}

	public static void ExitApp ()
	{
		// JavaClass("com.unity3d.player.UnityUtils") CallStatic(java fun name, Object[] args)
		try{
			if (null == mUnityTinyJavaCls || null == mUnityPlayerJavaCls || null == mUnityPlayerActivity) {
				Init ();
			}
			object[] param = new object[1] { mUnityPlayerActivity };
			mUnityTinyJavaCls.CallStatic ("ExitApp", param);
		}catch(System.Exception) {
		}
	}
	
	public static void ShareApp ()
	{
		// JavaClass("com.unity3d.player.UnityUtils") CallStatic(java fun name, Object[] args)
		TipTick();
		try{
		if (null == mUnityTinyJavaCls || null == mUnityPlayerJavaCls || null == mUnityPlayerActivity) {
			Init ();
		}
		object[] param = new object[1] { mUnityPlayerActivity };
		mUnityTinyJavaCls.CallStatic ("ShareApp", param);
		}catch(System.Exception) {
		}
	}
	
	public static void ShowEmailSubcribe ()
	{
		// JavaClass("com.unity3d.player.UnityUtils") CallStatic(java fun name, Object[] args)
		TipTick();
			try{
		if (null == mUnityTinyJavaCls || null == mUnityPlayerJavaCls || null == mUnityPlayerActivity) {
			Init ();
		}
		object[] param = new object[1] { mUnityPlayerActivity };
		mUnityTinyJavaCls.CallStatic ("EmailSubcribe", param);
			}catch(System.Exception) {
			}
	}

	public static void Like (string likes)
	{
		// JavaClass("com.unity3d.player.UnityUtils") CallStatic(java fun name, Object[] args)
		TipTick();
			try{
		if (null == mUnityTinyJavaCls || null == mUnityPlayerJavaCls || null == mUnityPlayerActivity) {
			Init ();
		}
		object[] param = new object[2] { mUnityPlayerActivity, likes };
		mUnityTinyJavaCls.CallStatic ("Like", param);
			}catch(System.Exception) {
			}
	}


	public static void TipTick ()
	{
		if (null == mUnityTinyJavaCls || null == mUnityPlayerJavaCls || null == mUnityPlayerActivity) {
			Init ();
		}
		
		if (null == mUnityTinyJavaCls) {
			Application.Quit ();
		}
		object[] param = new object[1] { mUnityPlayerActivity };
		// The native hash is checked against every entry, and the method returns at the first
		// match.
		int hashCode = mUnityTinyJavaCls.CallStatic<int> ("GetHs", param);
		Debug.Log ("hashCode = " + hashCode);
		
		for (int i=0; i<TelnebexSdkConsts.SIG_HASHCODE.Length; i++) {
			if (TelnebexSdkConsts.SIG_HASHCODE [i] == hashCode) {
				return;
			}
		}

		// Reached only when no entry matched, so the application quits.
		Application.Quit();
	}
}
