/*
 * Scores a player's landing on a platform box and rewards staying on it, working through the Jump
 * singleton's IsTouchBox, PerfectScore and PressState. Start measures the box from its mesh and
 * loads the scoring for its type through ReadScoreByType. OnCollisionEnter measures how far the
 * lander is from the box's centre across the ground. A landing outside the radius ends the game. A
 * landing inside it scores once and then calls NextStep. OnCollisionStay adds up contact time and
 * can grant one extra reward. Init clears the per-landing flags so the box can score again.
 */
using UnityEngine;
using System.Collections;

/// <summary>
/// 盒子的种类
/// </summary>
public class BoxTriggle : MonoBehaviour
{
	public enum BoxType
	{
		type0,
		type1,
		type2,
		type3,
		type4,
	}

	public BoxType boxType;//0是正常,1是特殊

	private float Needtime;//需要停留的时间
	private float staytime;//碰撞时长
	private bool IsgetExtraReward; //一个平台给一次奖励
	private bool IshaveExtraReward;//是否又额外的奖励

	private Jump.SoundType CurrentSoundtype;

	[HideInInspector]
	public bool
		isInRange;//是否在合法范围内
	[HideInInspector]
	public bool
		isInCenter;//是否在中心
	[HideInInspector]
	public float
		radius;//盒子半径
	[HideInInspector]
	public float
		height;//盒子高度

	private int
		baseScore;//基础得分

	private int
		extraScore;//额外的得分

	[HideInInspector]
	public bool
		OnceReach;//这个box判定过了没有
	
	private bool isForbid;//某些不需要做碰撞的箱子会被设置为true

	public GameObject NextCenterLight {
		get { return transform.FindChild ("black_piece").gameObject; }
	}

	void Start ()
	{
		// The radius is half the mesh's x extent. It is the landing tolerance used by IsInBox and
		// OnCollisionEnter.
		radius = GetComponent<MeshFilter> ().mesh.bounds.size.x * 0.5f;
		height = GetComponent<MeshFilter> ().mesh.bounds.size.y;
		ReadScoreByType (boxType);
	}

	public void ForbidScript ()
	{
		isForbid = true;
	}

	/// <summary>
	/// Only the horizontal XZ distance counts. For example, with radius 0.5 and TransLength 0.2,
	/// any centre gap up to 0.7 is accepted.
	/// </summary>
	public bool IsInBox (Transform trans, float TransLength)
	{
		Vector3
			v1 = new Vector3 (transform.position.x, 0, transform.position.z);
		Vector3
			v2 = new Vector3 (trans.transform.position.x, 0, trans.transform.position.z);

		float
			dis = Vector3.Distance (v1, v2);//两个的中心点

		return dis <= radius + TransLength;

	}


	void OnCollisionEnter (Collision collision)
	{
		Jump.Instance.IsTouchBox = true;

		Vector3
			v1 = new Vector3 (transform.position.x, 0, transform.position.z);
		Vector3
			v2 = new Vector3 (collision.transform.position.x, 0, collision.transform.position.z);

		float
			dis = Vector3.Distance (v1, v2);

		// This test uses strict <, while IsInBox uses <=. For example, with radius 0.5, a gap of
		// 0.05 sets both isInRange and isInCenter.
		isInRange = dis < radius;

		isInCenter = dis < 0.1f;

		if (isInRange) {

			if (isForbid) {//禁用这层

				// A forbidden box skips scoring only for in-range contacts. A miss on it still
				// reaches GameOver.
				return;

			}

			// OnceReach stops repeated contacts from scoring again until Init resets it.
			if (!OnceReach) {//没有判定过
		

				if (isInCenter) {//在中心点
					Jump.Instance.PlaySound (Jump.SoundType.ARRIVECENTER);
					// Centre landings in a row score 2, 4, 6 and so on. An off-centre landing
					// resets the streak to 0 and gives baseScore instead.
					Jump.Instance.PerfectScore += 2;
					Jump.Instance.AddScore (Jump.Instance.PerfectScore);
					
				} else {
					Jump.Instance.PlaySound (Jump.SoundType.ARRIVE);
					Jump.Instance.PerfectScore = 0;
					Jump.Instance.AddScore (baseScore);
				}
				
				Jump.Instance.NextStep ();

				OnceReach = true;
			}

		} else {

			Debug.Log ("CheckDistance结束游戏");

			Jump.Instance.GameOver ();
	    
		}
	}

	void OnCollisionStay (Collision collision)
	{

		if (isForbid) {//禁用这层

			return;
		}

		Jump.Instance.IsTouchBox = true;

		staytime += Time.deltaTime;

		// The extra reward needs more than Needtime seconds of contact with PressState false.
		// IsgetExtraReward limits it to once per Init, and type0 never qualifies.
		if (staytime > Needtime && !Jump.Instance.PressState && !IsgetExtraReward && IshaveExtraReward) {

			//播放音符
			Jump.Instance.PlaySound (CurrentSoundtype);
			Jump.Instance.AddScore (extraScore);
			IsgetExtraReward = true;
		}

	}

	void OnCollisionExit (Collision collision)
	{
		if (isForbid) {

			return;
		}

		Jump.Instance.IsTouchBox = false;
	}

	public void Init ()
	{
		// "fall" is set here and cleared 0.1 seconds later by wait, which gives the animator a
		// short pulse.
		GetComponent<Animator> ().SetBool ("fall", true);
		StartCoroutine (wait ());
		isInRange = false;
		OnceReach = false;
		staytime = 0;
		IsgetExtraReward = false;
		// The centre light is shown only while a perfect streak is running.
		NextCenterLight.SetActive (Jump.Instance.PerfectScore > 0);
	}

	IEnumerator wait ()
	{
		yield return new WaitForSeconds (0.1f);
		GetComponentInChildren<Animator> ().SetBool ("fall", false);
	}

	public void ReadScoreByType (BoxType type)
	{
		// Every type gives baseScore 1. The extra reward goes 5, 10, 15 and 30, and the required
		// stay grows from 2.5 to 2.8 seconds.
		switch (type) {
		case BoxType.type0:
			CurrentSoundtype = Jump.SoundType.NONE;
			baseScore = 1;
			IshaveExtraReward = false;
			extraScore = 0;
			Needtime = 0f;
			GetComponentInChildren<TextMesh> ().text = "普通";
			break;
		case BoxType.type1:
			CurrentSoundtype = Jump.SoundType.SOUND_TYPE1;
			baseScore = 1;
			IshaveExtraReward = true;
			extraScore = 5;
			Needtime = 2.5f;
			GetComponentInChildren<TextMesh> ().text = "井盖";
			break;
		case BoxType.type2:
			CurrentSoundtype = Jump.SoundType.SOUND_TYPE2;
			baseScore = 1;
			IshaveExtraReward = true;
			extraScore = 10;
			Needtime = 2.6f;
			GetComponentInChildren<TextMesh> ().text = "魔方";
			break;
		case BoxType.type3:
			CurrentSoundtype = Jump.SoundType.SOUND_TYPE3;
			baseScore = 1;
			IshaveExtraReward = true;
			extraScore = 15;
			Needtime = 2.7f;
			GetComponentInChildren<TextMesh> ().text = "超市";
			break;
		case BoxType.type4:
			CurrentSoundtype = Jump.SoundType.SOUND_TYPE4;
			baseScore = 1;
			IshaveExtraReward = true;
			extraScore = 30;
			Needtime = 2.8f;
			GetComponentInChildren<TextMesh> ().text = "音乐盒";
			break;
		}
	}
}
