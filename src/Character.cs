/*
 * Plain data record for a character: life, ice, fire and lightning each have a current count with
 * min and max bounds, plus gathering, sale price and catch-step values. DialogAcc.AddProperty
 * raises the current counts and clamps them to the max.
 */
using UnityEngine;

public class Character  {

	[SerializeField]
	public int  ID ;
	[SerializeField]
	public string Name;
	[SerializeField]
	public int  MinLifeNum ;
	[SerializeField]
	public int  MaxLifeNum ;
	[SerializeField]
	public int  LifeNum       ;
	[SerializeField]
	public int  MinIceNum ;
	[SerializeField]
	public int  MaxIceNum ;
	[SerializeField]
	public int  IceNum;
	[SerializeField]
	public int  MinFireNum ;
	[SerializeField]
	public int  MaxFireNum ;
	[SerializeField]
	public int  FireNum  ;
	[SerializeField]
	public int  MinLightningNum ;
	[SerializeField]
	public int  MaxLightningNum ;
	[SerializeField]
	public int LightningNum;
	[SerializeField]
	public int life_gathering_init;
	[SerializeField]
	public int life_gathering_max;
	[SerializeField]
	public int skill_gathering_init;
	[SerializeField]
	public int skill_gathering_max;
	[SerializeField]
	public int  salePrice      ;
	[SerializeField]
	public int  CatchStep      ;

	//训练属性
	public bool trainingstate;

	/// <summary>
	/// Sets only the four current counts; the bounds and all other fields keep their values.
	/// </summary>
	public void InitCharacter(int _life,int _ice,int _fire,int _lightning)
	{
		LifeNum       =_life;
		IceNum=_ice;
		FireNum =_fire;
		LightningNum=_lightning;

	}

}
