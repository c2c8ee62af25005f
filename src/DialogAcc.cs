/*
 * Dialog for a knapsack item that either doubles a training slot or adds one element count, paid
 * with coins or by watching a reward ad. Show binds the item and picks the panel. Coin clicks act
 * at once. Ad clicks request an ad, and WatchSuccess applies the reward later; it is hooked to the
 * SDK's reward event only while the dialog is enabled. Both paths write into the bound item, so
 * Show must run before any button is used.
 */
using UnityEngine;
using UnityEngine.UI;

public class DialogAcc : MonoBehaviour {
	private KnapsackItem itemobject;

	public GameObject TrainingObj;
	public GameObject UsingObj;
	public Button[] TrainingBuyButton;
	public Button[] TrainingADButton;
	public Button[] UsingBuyButton;

	private int WatchAdID;

	int[] trainingCost={100,100,100,100};
	int[] propertyCost={100,100,100,100};

	/// <summary>
	/// WatchSuccess treats indices 0–3 as training slots and 4–7 as property indices 0–3.
	/// </summary>
	string[] WatchVideoID=new string[]{"Training1","Training2","Training3","Training4","Using1","Using2","Using3","Using4"};
    public static DialogAcc Instance;


	// Use this for initialization
	void Start () {
	 Instance=this;
	}

	//监听视频回调事件
	void OnEnable()
	{

		TelnebexSdkListener.onRewardAdEvent+=WatchSuccess;
	}

	void OnDisable()
	{
		TelnebexSdkListener.onRewardAdEvent-=WatchSuccess;
	}
	// Update is called once per frame
	void Update () {
	
	}

	public void Show(KnapsackItem item,bool isUsing)
	{
		itemobject=item;

		gameObject.SetActive(true);

		TrainingObj.SetActive(!isUsing);
		UsingObj.SetActive(isUsing);

		// For items in training, the buttons of slots whose trainingAccDouble flag is already set
		// are disabled. Otherwise their interactable state is left as it was.
		if(item.trainingState)
		{
			SetButtonInteractable();
		}

		//set text
		for(int i=0;i<TrainingBuyButton.Length;i++)
		{
			TrainingBuyButton[i].transform.FindChild("Image/Text").GetComponent<Text>().text=trainingCost[i].ToString();
		}
		for(int j=0;j<UsingBuyButton.Length;j++)
		{
			UsingBuyButton[j].transform.FindChild("Image/Text").GetComponent<Text>().text=propertyCost[j].ToString();
		}
	}

	//设置广告，和金币按钮不能点击
	void SetButtonInteractable()
	{
		for(int i=0;i<TrainingBuyButton.Length;i++)
		{
			    bool state=!itemobject.trainingAccDouble[i];
				TrainingADButton[i].interactable=state;  //广告
				TrainingBuyButton[i].interactable=state; //金币		
		}
	}
	/*********
	广告回调监听
	**********/
	public void WatchAd(int index)
	{
		TelnebexSdkFacade.ShowRewardAd(WatchVideoID[index]);
	}

	/// <summary>
	/// Returns the position of the matching id, or 0 when none matches, so an unknown id is handled
	/// as training slot 0.
	/// </summary>
	int GetVideoIndex(string str)
	{
		int current=0;
		for (int n = 0; n < WatchVideoID.Length; n++) {
			if(str.Equals(WatchVideoID[n]))
			{
				current=n;
			}
		}
		return current;
	}

	void WatchSuccess(string Id)
	{
		  WatchAdID=GetVideoIndex(Id);
          if(WatchAdID<4)
			{
				itemobject.trainingAccDouble[WatchAdID]=true;

				SetButtonInteractable();
			}
			else
			{
				// E.g. "Using3" gives index 6, so AddProperty(2) adds one fire; whether the
				// property was full is not used on this path.
				AddProperty(WatchAdID-4);
			}
	}

	/***********
	具体实现逻辑
	************/
	//训练应用
	public void TrainingCoinClick(int index)
	{
		SoundController.Instance.PlaySound(SoundController.SoundType.buttonSound);


		if(GameData.CoinNum>=trainingCost[index]){

			GameData.AddCoin(-trainingCost[index]);

			GameController.Instance.UpdateBallAndCoin();

			itemobject.trainingAccDouble[index]=true;
			SetButtonInteractable();

			GameController.Instance.ShowTips("Don't leave the game during training!");
		}else
		{
			// Too few coins closes the dialog and opens shop screen 2.
			gameObject.SetActive(false);
			ShopScreenManager.Instance.ShowScreen(2);
		}
		

	}
	public void UsingCoinClick(int index)
	{
		SoundController.Instance.PlaySound(SoundController.SoundType.buttonSound);

		if(GameData.CoinNum>=propertyCost[index]){

			// AddProperty increments before checking. With MaxIceNum 3 and IceNum 3, index 1 goes
			// to 4, is clamped back to 3 and reports full, so no coins are taken.
			if(AddProperty(index))
			{
				GameController.Instance.ShowTips("The current property is full!");
			   return;
			}

			GameData.AddCoin(-propertyCost[index]);

			GameController.Instance.UpdateBallAndCoin();

		}else
		{
			gameObject.SetActive(false);
			ShopScreenManager.Instance.ShowScreen(2);
		}
	}

	/// <summary>
	/// Index 0 to 3 selects life, ice, fire or lightning on the item's CharData; any other index
	/// changes nothing and returns false.
	/// </summary>
	bool AddProperty(int index)
	{
		bool isFull=false;
		if(index==0)//地穴
		{
			itemobject.CharData.LifeNum++;
			if(itemobject.CharData.LifeNum>itemobject.CharData.MaxLifeNum)
			{
				itemobject.CharData.LifeNum=itemobject.CharData.MaxLifeNum;
			    isFull=true;
			}

		}
		if(index==1)//冰魔
		{
			itemobject.CharData.IceNum++;
			if(itemobject.CharData.IceNum>itemobject.CharData.MaxIceNum)
			{
				itemobject.CharData.IceNum=itemobject.CharData.MaxIceNum;
			    isFull=true;
			}

		}
		if(index==2)//火猪
		{
			itemobject.CharData.FireNum++;
			if(itemobject.CharData.FireNum>itemobject.CharData.MaxFireNum)
			{
				itemobject.CharData.FireNum=itemobject.CharData.MaxFireNum;
			    isFull=true;
			}

		}
		if(index==3)//雷神
		{
			itemobject.CharData.LightningNum++;
			if(itemobject.CharData.LightningNum>itemobject.CharData.MaxLightningNum)
			{
				itemobject.CharData.LightningNum=itemobject.CharData.MaxLightningNum;
			    isFull=true;
			}

		}
		return isFull;
	}



	public void BackClick()
	{
		SoundController.Instance.PlaySound(SoundController.SoundType.buttonSound);


		gameObject.SetActive(false);
	}
}
