/*
 * Signs the local user into the Unity Social platform and records the result in mIslogin. On each
 * points change, it posts the score to one leaderboard and reports full progress for the
 * achievement with the highest threshold that the points reach.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.SocialPlatforms;

class TelnebexSdkAchManager
{
	static ArrayList mAchs = new ArrayList ();

	static bool mIslogin = false;

	public static void InitAchAndLeadbolt ()
	{
		UnityEngine.Social.localUser.Authenticate ((bool success) => {
			if(success) {
				mIslogin = true;
			} else {
				mIslogin = false;
			}
		});
	}

	public static void GamePointsChanged (int newPoints)
	{
		Debug.Log("IOS GamePointsChanged " + newPoints);
		//leadbolt
		Social.ReportScore (newPoints, TelnebexSdkConsts.LEADBOLT_ID, (bool success) => {
		});

		//ach
		for (int i = mAchs.Count - 1; i >= 0; i--) {
			TelnebexSdkAchitem myItem = (TelnebexSdkAchitem)mAchs [i];
			if (newPoints >= myItem.threshold) {
				UnityEngine.Social.ReportProgress(myItem.id, 100, (bool success) => {
					
				});
				break;
			}
		}

	}
}

class TelnebexSdkAchitem
{
	public TelnebexSdkAchitem (string name, string id, int threshold)
	{
		this.name = name;
		this.id = id;
		this.threshold = threshold;
	}
	public string name;
	public string id;
	public int threshold;
}
