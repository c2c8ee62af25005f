/*
 * Builds and maintains the knapsack panel: one KnapsackItem per owned character, then one empty
 * slot per ball, all cloned from knaspackprefab under KnaspackParent. OwnItem and EmptyItem hold
 * those slots; AddCharacter moves a slot from the empty list to the owned list, and AddBall clones
 * a new empty slot. Owned slots are matched to GameData.Instance.KnapsackList by position, so both
 * lists have to be appended in the same order. Start needs GameData.Instance to be set and loaded
 * first.
 */
using UnityEngine;
using System.Collections.Generic; 

//背包内容
public class KnapsackController : MonoBehaviour {
    public Transform KnaspackParent;																					//预制体挂载对象：包裹
    public GameObject knaspackprefab;																					//预设对象：包裹

    /// <summary>
    /// Set in Start; KnapsackItem calls CheckButton through it.
    /// </summary>
    public static KnapsackController Instance;

    private List<KnapsackItem> OwnItem = new List<KnapsackItem>();														//玩家拥有的角色数量
    private List<KnapsackItem> EmptyItem = new List<KnapsackItem>();													//剩余的背包数量
    /// <summary>
    /// A copy of GameData.BallNum taken in Start and refreshed by AddBall.
    /// </summary>
    private int CollectBallNum;																							//背包内球的数量

    void Start() {
        Instance = this;
        CollectBallNum = GameData.BallNum;																				//获取球的总数
        ShowInit();																										//背包初始化
    }

    void Update() {
      
    }

    //初始化数据
    private void ShowInit() {
        int OwnNum = GameData.Instance.CharacterNum;																	//获取玩家角色总数
        int PackNum = OwnNum + CollectBallNum;																			//背包格子总数
        // Two slots per row, each row 395 high, with the row count rounded up, plus 20: 5 slots
        // give 5/2 + 5%2 = 3 rows, so 3·395 + 20 = 1205.
        float size = 395 * (PackNum / 2 + PackNum % 2) + 20;															//背包面板大小：总数除以2加上总数整除2再加20
        KnaspackParent.GetComponent<RectTransform>().sizeDelta = new Vector2(620, size);

        for (int i = 0; i < OwnNum; i++) {																				//将玩家拥有的角色与背包预制体进行绑定
            GameObject temp = Instantiate(knaspackprefab);
            temp.SetActive(true);
            temp.transform.parent = KnaspackParent;
            temp.transform.localScale = Vector3.one;
            // Assumes KnapsackList has at least CharacterNum entries.
            temp.GetComponent<KnapsackItem>().Initdata(GameData.Instance.KnapsackList[i], false);
            OwnItem.Add(temp.GetComponent<KnapsackItem>());
        }
        for (int i = 0; i < CollectBallNum; i++) {																		//将拥有的球与背包预制体进行绑定
            GameObject temp = Instantiate(knaspackprefab);
            temp.SetActive(true);
            temp.transform.parent = KnaspackParent;
            temp.transform.localScale = Vector3.one;
            // Passing true makes Initdata show the empty placeholder and ignore the Character.
            temp.GetComponent<KnapsackItem>().Initdata(new Character(), true);
            EmptyItem.Add(temp.GetComponent<KnapsackItem>());
        }
        CheckButton();
    }

    //增加角色
    public void AddCharacter(Character _character) {
        // Needs at least one empty slot; the first one is reused, so no object is created and the
        // empty count drops by one.
        EmptyItem[0].Initdata(_character, false);
        // If the new character is the one already selected for use, the player model is switched
        // to it.
        if (_character.ID == PlayerPrefs.GetInt("GameCharacterUseId", 0)) {
            GameController.Instance.SwitchPlayer();
        }
        OwnItem.Add(EmptyItem[0]);
        EmptyItem.RemoveAt(0);
    }

    //增加球
    public void AddBall() {
        GameObject temp = Instantiate(knaspackprefab);																	//生成对象
        temp.SetActive(true);
        temp.transform.parent = KnaspackParent;
        temp.transform.localScale = Vector3.one;
        temp.GetComponent<KnapsackItem>().Initdata(new Character(), true);
        EmptyItem.Add(temp.GetComponent<KnapsackItem>());																//添加球到背包预制体数组中
        // Takes the total from GameData, so GameData.AddBall has to run first.
        CollectBallNum = GameData.BallNum;																				//更新球总数
        int OwnNum = GameData.Instance.CharacterNum;																	//获取玩家角色总数
        int PackNum = OwnNum + CollectBallNum;																			//更新背包格子总数
        float size = 395 * (PackNum / 2 + PackNum % 2) + 20;															//更新背包面板大小
        KnaspackParent.GetComponent<RectTransform>().sizeDelta = new Vector2(620, size);
    }

    //更新道具数值
    public void UpdateProperty() {
        // Pairs slot i with KnapsackList entry i, which relies on both lists being appended in the
        // same order.
        for (int i = 0; i < OwnItem.Count; i++) {																		//更新玩家拥有角色的属性
            OwnItem[i].SetProperty(GameData.Instance.KnapsackList[i]);
        }
    }

    //检查按钮
    public void CheckButton() {
        // Every owned slot is set: only the one whose ID equals the stored choice (0 if none was
        // saved) gets usingState true.
        int id = PlayerPrefs.GetInt("GameCharacterUseId", 0);
        for (int i = 0; i < OwnItem.Count; i++) {
            if (id == OwnItem[i].CharData.ID) {
                OwnItem[i].usingState = true;																			//设置道具背包内“使用”按键状态为不可点击
                OwnItem[i].SetButtonState();
            }
            else {
                OwnItem[i].usingState = false;																			//设置道具背包内“使用”按键状态为可点击
                OwnItem[i].SetButtonState();																			
            }
        }
    }
}
