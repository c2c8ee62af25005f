/*
 * Runs the hop game: holding the left mouse button charges a jump, releasing it flies the
 * character on an arc toward the next platform, and landing is checked against both platforms.
 * Each frame, Update drives input, then jump start, then the camera. CreateNextBox, also reached
 * through NextStep, places a random platform beside CurrentBox; this makes the camera retarget to
 * the midpoint of the pair and recycles old platforms. Platforms come from a pool keyed by clone
 * name, and Reset rebuilds the start block, character, score and camera for a new round.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;

public class Jump : MonoBehaviour {
	public enum SoundType
	{
		NONE,
		START,
		PRESS,
		PRESSLARGE,
		ARRIVE,
		ARRIVECENTER,
		DIED,
		SOUND_TYPE1,
		SOUND_TYPE2,
		SOUND_TYPE3,
		SOUND_TYPE4,

	}
	private bool InControl=false;//可以控制起跳了
	private bool IsReadyGo=false;
	[HideInInspector]
	public int PerfectScore=0;
	[HideInInspector]
	public bool IsTouchBox=false;


	public GameObject[] AllBox;

	public Camera MainCamera;

	public GameObject Character;
	private float CharacterWidth;
	public Text AddText;

	public Animator moveAnimator;

	public Animator actionAnimator;


	public GameObject StartGameObject;
	//当前跳板和下一跳跳板
	public GameObject CurrentBox;
	public GameObject NextBox;
	//是否加载好下一个跳板
	bool NextBoxReady = false;

	//按着屏幕的时间
	private float Presstime = 0;
	//执行跳动的时间
	private float Executetime = 0;
	//角色跳起满足放开
	private bool flying = false;

	bool StartPress = false;
	bool StartRelease = false;
	[HideInInspector]
	public bool PressState = false;

	// 运动轨迹
	private Vector3 currentpos;//起跳
	private Vector3 nextpos; //下一跳板的位置
	private bool NextBoxIsRight;//下一跳板位于左,右

	private float nextdistance;
	private float speed;
	private float lerptime = 0;

	private Vector3 NextCameraPos;

	private int CurrentScore=0;
	public Text Score;

	public GameObject GameOverUI;
	public GameObject GameStartUI;//开始界面
	private AudioSource audioSource;
	public AudioClip StartClip;
	public AudioClip Press;
	public AudioClip Presslarge;
	public AudioClip arrive;
	public AudioClip arrivecenter;
	public AudioClip died;

	public AudioClip jinggai;
	public AudioClip mofang;
	public AudioClip chaoshi;
	public AudioClip yinyuehe;

	public static Jump Instance;
	private void Awake()
	{
		Instance = this;
	}
	/// <summary>
	/// Inactive platforms keyed by instance name, which for clones is the prefab name plus
	/// "(Clone)"; OutPool relies on that suffix to find a prefab's list.
	/// </summary>
	private Dictionary<string, List<GameObject>> pool = new Dictionary<string, List<GameObject>>(); 
	/// <summary>
	/// Platforms placed since the last reset, oldest first, so CollectBox can return the oldest to
	/// the pool.
	/// </summary>
	List<GameObject> CurrentBoxList=new List<GameObject>();//每多次回收
	private bool isOver=true;
	 public float smoothTime = 0.5F;
	 private Vector3 velocity = Vector3.zero;
	void Start () 
	{
		//起跳角色的宽度
		CharacterWidth=Character.GetComponentInChildren<MeshFilter>().mesh.bounds.size.x*0.5f*0.2f;
		Debug.Log(CharacterWidth);
		audioSource = MainCamera.GetComponent<AudioSource> ();

		// The pool must exist before Reset, because CreateNextBox takes its platform from it.
		AddPool();
		Reset();
	}

	//创建所有对象
	void AddPool()
	{
		for(int i=0;i<AllBox.Length;i++)
		{
			GameObject go=GameObject.Instantiate(AllBox[i]);

			pool.Add(go.name,new List<GameObject>());
			IntoPool(go);
		}
	}

	//初始化
	void Reset()
	{
		PlaySound(SoundType.START);
		if(StartGameObject!=null)
		{
			Destroy(StartGameObject);
		}
		// The start block is a fresh instance outside the pool, so the next Reset destroys it
		// rather than recycling it.
		StartGameObject=GameObject.Instantiate(AllBox[Random.Range(0,AllBox.Length)],Vector3.zero,Quaternion.identity)as GameObject;
		StartGameObject.GetComponentInChildren<BoxTriggle>().ForbidScript();
		CurrentBox=StartGameObject;
		


		Character.transform.position=new Vector3(0,2,0);
		Character.transform.localEulerAngles=Vector3.zero;
		//初始化数据
		Character.GetComponent<CharacterControl>().init();
		Character.GetComponent<Rigidbody>().isKinematic=true;


		// NextBox must be null here (as ResumeGameClick leaves it) so CreateNextBox builds from the
		// start block and does not shift CurrentBox.
		CreateNextBox();

		CurrentScore=0;
		Score.text=CurrentScore.ToString();
		MainCamera.transform.position=new Vector3(0, 5, 0);
		GameOverUI.SetActive(false);

        GameStartUI.SetActive(true);

	}

	void Update () 
	{
		UpdateTouch();
		UpdateJump();
		UpdateCameraPos();
	}


	//检测触控
	void UpdateTouch()
	{
		// Input waits while a jump is in flight (isOver false), so a release then cannot start a second one.
		if(InControl&&IsReadyGo&&isOver)
		{
			if(Input.GetMouseButtonDown(0))
			{
				StartPress=true;
			}

			if(Input.GetMouseButtonUp(0))
			{
				StartRelease=true;
				flying=true;
				// The charge time is captured here before the else branch below clears Presstime
				// in this same frame, since GetMouseButton is already false on the release frame;
				// it is capped at 2 s.
				Executetime=Presstime;
				if(Executetime>2)
				{
					Executetime=2;
				}
			}

			if(Input.GetMouseButton(0))
			{
				PressState=true;
				flying=false;
				Presstime+=Time.deltaTime;

				// Below 2.298 s the press clip starts only when another clip is loaded; past that,
				// the looping long clip starts whenever nothing is playing.
				if(Presstime<2.298f)//蓄力
				{
					if(audioSource.clip != Press)
					{
                    PlaySound(SoundType.PRESS);
					}
				    
				}
				else
				{
					if(!audioSource.isPlaying)
					{
                      PlaySound(SoundType.PRESSLARGE);
					}
					
				}
				
			    
			}
			else// 3.10 把执只设为0  
			{	
				PressState=false;
				   Presstime=0;
			}
		}
		else if(InControl)//点击开始
		{
			// The first release after StartGame only arms IsReadyGo, so the click that starts the
			// game does not also charge a jump.
			if(Input.GetMouseButtonUp(0))
			{
				IsReadyGo=true;
			}
		}

	}

	//检测是否需要跳
	void UpdateJump()
	{
		//人物动起来:按压人物
		if(StartPress)
		{
			
			// Non-kinematic while charging and kinematic again on release, so Move alone sets the
			// position during flight.
			Character.GetComponent<Rigidbody>().isKinematic=false;
			CurrentBox.GetComponentInChildren<Animator>().SetBool("press",true);
			CurrentBox.GetComponentInChildren<Animator>().SetBool("release",false);
			moveAnimator.SetBool("press",true);
			moveAnimator.SetBool("release",false);
			StartPress = false;
		}
		if(StartRelease)
		{
			audioSource.Stop();
			Character.GetComponent<Rigidbody>().isKinematic=true;
			CurrentBox.GetComponentInChildren<Animator>().SetBool("press",false);
			CurrentBox.GetComponentInChildren<Animator>().SetBool("release",true);
			moveAnimator.SetBool("press",false);
			moveAnimator.SetBool("release",true);
			StartRelease = false;
		}
		//执行跳动
		if(!PressState&&flying)
		{
			// Runs once per release: flying is cleared right after, and isOver stays false until
			// Move lands, which also holds UpdateTouch.
			JumpActive();
            isOver = false;
            //3.14 解决一跳板后的判断问题
            flying = false;
            StartCoroutine(Move());
		}    
	}

	//寄觉将摄像机位置
	void UpdateCameraPos()
	{

		if(NextBoxReady)
		{
			//摄像机位置跟着两个跳板动
			Vector3 leftbox=CurrentBox.transform.position;
			// Runs once per new platform, since NextBoxReady is cleared here; the camera then
			// eases toward 5 units above the midpoint of the two platforms.
			Vector3 rightbox=NextBox.transform.position;

			Vector3 center=(leftbox+rightbox)*0.5f;
			NextCameraPos=center+new Vector3(0, 5, 0);
			NextBoxReady=false;

			//回收以前角色跳过的盒子
			CollectBox(false);
		}

		//围绕两盒子中点摄像机移动
		MainCamera.transform.position = Vector3.SmoothDamp(MainCamera.transform.position,NextCameraPos, ref velocity, smoothTime);
	}

	//回收完成跳过的跳板
	void CollectBox(bool collectAll)
	{
		if(collectAll)
		{
			while(CurrentBoxList.Count>0)
			{
				IntoPool(CurrentBoxList[0]);
				CurrentBoxList.RemoveAt(0);
			}
		}
		else
		{
			// Each new platform adds one entry and recycles at most one, so no more than five
			// placed platforms stay out of the pool after this.
			if(CurrentBoxList.Count>5)
			{
				IntoPool(CurrentBoxList[0]);
				CurrentBoxList.RemoveAt(0);
			}
		}
	}

	//随机产生跳板
	void CreateNextBox()
	{
		if(NextBox!=null)
		{
			// The previous target becomes the platform the character stands on before a new target
			// is placed beyond it.
			CurrentBox=NextBox;
		}

		//位置
		Vector3 NextDir;
		Vector3 NextPos;

		//随机左右
		int RandomLR = Random.Range(0,2);
		if(RandomLR==0)//右边
		{
			
			// Right means +x and left means +z; the gap from CurrentBox is then drawn between 3.5
			// and 9 units.
			NextDir=new Vector3(1, 0, 0);
			NextBoxIsRight=true;
		}
		else//左边
		{
			
			NextDir=new Vector3(0, 0, 1);
			NextBoxIsRight=false;
		}

		//随机距离
		float RandomValue=Random.Range(3.5f,9);

		//位置
		NextPos=CurrentBox.transform.position+NextDir*RandomValue;

		//随机选择跳板
		int j=Random.Range(0, AllBox.Length);
		GameObject go=OutPool(AllBox[j], NextPos);
		CurrentBoxList.Add(go);

		go.GetComponentInChildren<BoxTriggle>().Init();
		NextBox=go;
		NextBoxReady=true;
	}




	void JumpActive()
	{
		//跳板方向
		Vector3 dir=NextBox.transform.position-CurrentBox.transform.position;
		dir=dir.normalized;
		//下一跳板的位置距离
		nextdistance=8*Executetime;
		//速度
		speed=10;

		//起跳位置
		currentpos=Character.transform.position;
		Vector3 temp;
		// The start point keeps the character's position along the travel axis but takes the
		// current platform's coordinate on the other axis, so the landing point lies on the line
		// through both platforms.
		if(NextBoxIsRight)
		{
			temp=new Vector3(Character.transform.position.x, Character.transform.position.y, CurrentBox.transform.position.z);
		}
		else
		{
			temp=new Vector3(CurrentBox.transform.position.x,Character.transform.position.y, Character.transform.position.z);
		}
		nextpos=temp+dir*nextdistance;
		// The landing height comes from the next platform's BoxTriggle, not from the start height.
		nextpos.y=NextBox.GetComponentInChildren<BoxTriggle>().height;


	}
	IEnumerator Move()
	{
		while(!isOver)
		{
			NextBox.GetComponentInChildren<BoxTriggle>().NextCenterLight.SetActive(false);
			if(NextBoxIsRight)
			{
				actionAnimator.SetBool("RollLeft",false);
				actionAnimator.SetBool("RollRight",true);
			}else{
				actionAnimator.SetBool("RollLeft",true);
				actionAnimator.SetBool("RollRight",false);
			}
			//matrix转换
			Vector3 center=(currentpos+nextpos)*0.5f;
			// Slerping the offsets from a point 5 units below the midpoint bends the path into an
			// arc; t = lerptime*2.3 reaches 1 after about 0.43 s, and Slerp clamps there, so the
			// end point is reached exactly.
			center-=new Vector3(0, 5, 0);
			Vector3 start=currentpos-center;
			Vector3 end=nextpos-center;


			lerptime+=Time.deltaTime;
			Character.transform.position=Vector3.Slerp(start,end,lerptime*2.3f);

			Character.transform.position+=center;



			if (Vector3.Distance(Character.transform.position,nextpos)<0.01f)
			{	actionAnimator.SetBool("RollLeft",false);
				actionAnimator.SetBool("RollRight",false);
				lerptime = 0;
				isOver=true;

				Character.GetComponent<Rigidbody>().isKinematic=false;
				//检测角色是否跳在跳板上
				Check();
			}

			yield return null;
		}
	
	}

	/// <summary>
	/// Game over only if the character lies on neither the platform it left nor the target, so a
	/// short hop back onto CurrentBox is kept.
	/// </summary>
	void Check()
	{
		//跳过的跳板
		if(!CurrentBox.GetComponentInChildren<BoxTriggle>().IsInBox(Character.transform,CharacterWidth)
			&&!NextBox.GetComponentInChildren<BoxTriggle>().IsInBox(Character.transform,CharacterWidth))
		{
			Debug.Log("CheckTouch结束游戏");
			GameOver();
		}
	}


	//调用接口
	public void NextStep()
	{
		// Each call makes the current target the standing platform and places a new target, which
		// also retargets the camera.
		CreateNextBox();
	}

	//======cash

	void IntoPool(GameObject go)
	{
		pool[go.name].Add(go);
		go.SetActive(false);
	}
	GameObject OutPool(GameObject go,Vector3 position)
	{
		string strName=go.name+"(Clone)";
		GameObject gobj;

		// With no pooled instance a new one is instantiated; an unknown name also gets an empty
		// list, so a later IntoPool finds its key.
		if(pool.ContainsKey(strName)&&pool[strName].Count>0)
		{
			gobj=pool[strName][0];
			pool[strName].RemoveAt(0);
		}
		else if(pool.ContainsKey(strName)&&pool[strName].Count<=0)
		{
			gobj=GameObject.Instantiate(go,position,Quaternion.identity)as GameObject;
		}
		else
		{
			gobj=GameObject.Instantiate(go,position,Quaternion.identity)as GameObject;
			pool.Add(strName, new List<GameObject>());
		}

		gobj.transform.position=position;
		gobj.SetActive(true);
		foreach(Transform t in gobj.transform)
		{
			t.gameObject.SetActive(true);
		}

		return gobj;
	}

	/*********
	分数相加
	********/
	public void AddScore(int score)
	{
		
		CurrentScore+=score;
		Score.text=CurrentScore.ToString();

		AddText.text="+"+score;
		AddText.GetComponent<Animation>().Play();
	}


	/*******游戏结束*******/
	public void GameOver()
	{
		PlaySound(SoundType.DIED);
		// Clearing both flags means StartGame and one more release are needed before jump input
		// works again.
		InControl=false;
		IsReadyGo=false;
		GameOverUI.SetActive(true);

        GameStartUI.SetActive(false);

	}

	/*******play 开始游戏状态********/
	public void StartGame()
	{
		InControl=true;
	}
	/*******UI点击播放游戏按钮********/
	public void StartGameClick()
	{
		GameOverUI.SetActive(false);

        GameStartUI.SetActive(false);
		StartGame();
	}

	public void ResumeGameClick()
	{
		// Returns every placed platform to the pool before Reset builds a new start block.
		CollectBox(true);
		CurrentBox=null;
		NextBox=null;
		Reset();
	}

	public void PlaySound(SoundType type)
	{
		// Any current clip is stopped first; NONE and other unmatched values leave the source
		// silent.
		audioSource.Stop();

		switch(type)
		{
			case SoundType.START:
				audioSource.loop=false;
				audioSource.clip=StartClip;
				audioSource.Play();
				break;
			case SoundType.PRESS:
				audioSource.loop=false;
				audioSource.clip=Press;
				audioSource.Play();
				break;
			case SoundType.PRESSLARGE:
				audioSource.loop=true;
				audioSource.clip=Presslarge;
				audioSource.Play();
				break;
			case SoundType.ARRIVE:
					audioSource.loop=false;
					audioSource.clip=arrive;
					audioSource.Play();
				break;
			case SoundType.ARRIVECENTER:
					audioSource.loop=false;
					audioSource.clip=arrivecenter;
					audioSource.Play();
				break;	
			case SoundType.DIED:
				audioSource.loop=false;
				audioSource.clip=died;
				audioSource.Play();
				break;	
			case SoundType.SOUND_TYPE1:
				audioSource.loop=false;
				audioSource.clip=jinggai;
				audioSource.Play();
				break;		
			case SoundType.SOUND_TYPE2:
				audioSource.loop=false;
				audioSource.clip=mofang;
				audioSource.Play();
				break;		
			case SoundType.SOUND_TYPE3:
				audioSource.loop=false;
				audioSource.clip=chaoshi;
				audioSource.Play();
				break;		
			case SoundType.SOUND_TYPE4:
				audioSource.loop=false;
				audioSource.clip=yinyuehe;
				audioSource.Play();
				break;																
			default:
				break;
		}
	}


}
