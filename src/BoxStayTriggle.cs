/*
 * Pays a one-time score bonus when the player stays inside this trigger longer than the time set
 * by boxType, playing the attached AudioSource at that moment and stopping it whenever anything
 * leaves the trigger.
 */
using UnityEngine;

public class BoxStayTriggle : MonoBehaviour {
	public enum BoxType
	{
		type1,
		type2,
		type3,
		type4

	}
	public BoxType boxType;
	private float Needtime=0;
	private float staytime=0;
	private bool IsgetExtraReward=false;
	private int ExtraScore=0;
	// Use this for initialization
	void Start () {
		switch(boxType)
		{
			case BoxType.type1:
				Needtime=2.8f;
				ExtraScore =5;
				break;
			case BoxType.type2:
				Needtime=3f;
				ExtraScore =10;
				break;
			case BoxType.type3:
				Needtime=3.25f;
				ExtraScore =15;
				break;
				case BoxType.type4:
				Needtime=3.4f;
				ExtraScore=30;
				break;
			default:
				break;

		}
		
	}

	void OnEnable()
	{
		ResetBox();
	}

	//复位
	void ResetBox()
	{
		staytime=0;
		IsgetExtraReward=false;
	}

	void OnTriggerStay(Collider other)
	{
		if(other.transform.tag.Equals("Player"))
		{
				 staytime+=Time.deltaTime;
				// The stay must last strictly more than Needtime, e.g. type2 pays 10 after more
				// than 3 s; nothing is paid while DidCharge is set, and the progress is cleared
				// only in OnEnable.
				if(staytime>Needtime && !GameController.Instance.DidCharge && !IsgetExtraReward)
				{
					GetComponent<AudioSource>().Play();
					GameController.Instance.UpdateScore(ExtraScore, false);
					IsgetExtraReward=true;
				}
			
		}
	}

	void OnTriggerExit(Collider other)
	{
		GetComponent<AudioSource>().Stop();

	}

}
