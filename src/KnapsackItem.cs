/*
 * Drives one knapsack slot, which is either an empty placeholder or an owned character whose
 * stats, Use button and Train button it shows. While training and not full, Update accumulates
 * trainingTime, and CalTraining adds a point to a stat each time its interval passes, clamping at
 * the maximum and saving through GameData.Instance.SaveCharacterData. Stopping training, or
 * reaching every maximum, resets the timer and the per-stat counts. The Use and Train buttons flip
 * usingState and trainingState, and SetButtonState pushes those flags to the UI and, for the
 * character in use, to GameController.Instance.CharacterState.
 */
using UnityEngine;
using UnityEngine.UI;

public class KnapsackItem : MonoBehaviour {
    public RawImage Pic;
    public Text Name;
    public Text Property_life;
    public Text Property_ice;
    public Text Property_fire;
    public Text Property_lightning;
    public GameObject EmptyObj;
    public Texture active;
    public Texture Inactive;
    public Text lifeProcess;
    public Text iceProcess;
    public Text fireProcess;
    public Text lightningProcess;
    public Button Training; 
    public Button Useing;
    public Text TrainTime;
    public Text TrainingText;
    public Text UsingingText;
    public Button trainingAcc;
    public Button usingAcc;
    [HideInInspector]
    public bool usingState;
    [HideInInspector]
    public bool trainingState;
    private int lifeNum;
    private int maxlifeNum;
    private int iceNum;
    private int maxiceNum;
    private int fireNum;
    private int maxfireNum;
    private int lightningNum;
    private int maxlightningNum;
    public Character CharData;
    /// <summary>
    /// Taken from Pic in Initdata; Update reads its press flags.
    /// </summary>
    private CheckTouchIn checktouch;
    /// <summary>
    /// True for ball slots; Update does nothing for them.
    /// </summary>
    private bool isempty;

    [HideInInspector]
    public bool[] trainingAccDouble = new bool[4];
    /// <summary>
    /// Seconds since training started; reset to 0 on every frame that is not training.
    /// </summary>
    private float trainingTime;
    /// <summary>
    /// Points gained per stat in the current training run; each count sets that stat's next
    /// threshold.
    /// </summary>
    private int[] collecttimes = new int[4];
    private int hour;
    private int minute;
    private int second;

    private void Start() {

    }

    /// <summary>
    /// True only when all four stats are at or above their maximums.
    /// </summary>
    private bool fullstate {
        get {return CharData.LifeNum >= CharData.MaxLifeNum && CharData.IceNum >= CharData.MaxIceNum && CharData.FireNum >= CharData.MaxFireNum && CharData.LightningNum >= CharData.MaxLightningNum; }
    }
    void Update() {
        if (!isempty) {
            if (checktouch.onpress && checktouch.istouching) {
                // Forwards the press to the CharacterRotate entry indexed by this character's ID.
                GameController.Instance.CharacterRotate[CharData.ID].touchLegal = true;
            }
            else {
                GameController.Instance.CharacterRotate[CharData.ID].touchLegal = false;

            }
            if (trainingState && !fullstate) {
                TrainingText.text = "Training";
                Training.interactable = true;
                TrainTime.gameObject.SetActive(true);
                trainingTime += Time.deltaTime;																			//每帧时间函数
                // Splits whole seconds into a clock: 3725.4 s gives 1 h, 2 min, 5 s, shown as
                // 01:02:05.
                hour = (int)trainingTime / 3600;																		//计算时间									
                minute = ((int)trainingTime - hour * 3600) / 60;
                second = (int)trainingTime - hour * 3600 - minute * 60;
                TrainTime.text = string.Format("{0:D2}:{1:D2}:{2:D2}", hour, minute, second);		//转化为字符串输出
                CalTraining();
            }
            else {
                // Reaching full ends training here, so a full character cannot stay in training.
                if (fullstate) {
                    trainingState = false;
                    TrainingText.text = "Full";
                    Training.interactable = false;
                    SetButtonState();
                }
                else {
                    TrainingText.text = "Train";
                    Training.interactable = true; 
                }
                // Runs on every idle frame, so stopping training drops all partial progress.
                for (int i = 0; i < collecttimes.Length; i++) {
                    collecttimes[i] = 0;
                }
                trainingTime = 0;
                TrainTime.gameObject.SetActive(false);
                trainingAcc.gameObject.SetActive(trainingState);														//框内“加速”按键显隐
                lifeProcess.gameObject.SetActive(false);																//进度显示 文本
                iceProcess.gameObject.SetActive(false);
                fireProcess.gameObject.SetActive(false);
                lightningProcess.gameObject.SetActive(false);
            }
        }

    }

    private void CalTraining()
    {


        // The interval is in minutes: below the minimum the init rate applies, at or above it the
        // max rate. Life has its own pair, while ice, fire and lightning share the skill pair;
        // acceleration halves the value, so 10 becomes 5.
        float lifecollect = CharData.LifeNum < CharData.MinLifeNum ? CharData.life_gathering_init : CharData.life_gathering_max;
        lifecollect = trainingAccDouble[0] ? lifecollect / 2 : lifecollect;


        float icecollect = CharData.IceNum < CharData.MinIceNum ? CharData.skill_gathering_init : CharData.skill_gathering_max;
        icecollect = trainingAccDouble[1] ? icecollect / 2 : icecollect;


        float firecollect = CharData.FireNum < CharData.MinFireNum ? CharData.skill_gathering_init : CharData.skill_gathering_max;
        firecollect = trainingAccDouble[2] ? firecollect / 2 : firecollect;


        float lightningcollect = CharData.LightningNum < CharData.MinLightningNum ? CharData.skill_gathering_init : CharData.skill_gathering_max;
        lightningcollect = trainingAccDouble[3] ? lightningcollect / 2 : lightningcollect;


        if (CharData.LifeNum >= CharData.MaxLifeNum) {
            lifeProcess.gameObject.SetActive(false);
        }
        else {
            lifeProcess.gameObject.SetActive(true);
            // With interval c, n points gained and t seconds, this shows (t −
            // n·c·60)/(c·60). Example: c=2, n=1, t=180 gives 60/120 = 50%.
            lifeProcess.text = (((trainingTime - collecttimes[0] * lifecollect * 60) / (lifecollect * 60)) * 100).ToString("f0") + "%";
        }

        if (CharData.IceNum >= CharData.MaxIceNum) {
            iceProcess.gameObject.SetActive(false);
        }
        else {
            iceProcess.gameObject.SetActive(true);
            iceProcess.text = (((trainingTime - collecttimes[1] * icecollect * 60) / (icecollect * 60)) * 100).ToString("f0") + "%";
        }

        if (CharData.FireNum >= CharData.MaxFireNum) {
            fireProcess.gameObject.SetActive(false);
        }
        else {
            fireProcess.gameObject.SetActive(true);
            fireProcess.text = (((trainingTime - collecttimes[2] * firecollect * 60) / (firecollect * 60)) * 100).ToString("f0") + "%";
        }

        if (CharData.LightningNum >= CharData.MaxLightningNum) {
            lightningProcess.gameObject.SetActive(false);
        }
        else {
            lightningProcess.gameObject.SetActive(true);
            lightningProcess.text = (((trainingTime - collecttimes[3] * lightningcollect * 60) / (lightningcollect * 60)) * 100).ToString("f0") + "%";
        }

        // The threshold is (n+1)·c minutes in seconds: with c=2 the first point comes after 120 s
        // and the second after 240 s. At most one point per stat is added per frame, and because c
        // is recomputed every frame, crossing the minimum changes the rate for later points.
        if (trainingTime > (lifecollect + collecttimes[0] * lifecollect) * 60) {									    //每经过一定训练时长属性+1
            CharData.LifeNum++;				
            if (CharData.LifeNum > CharData.MaxLifeNum) {	
                CharData.LifeNum = CharData.MaxLifeNum;
            }
            collecttimes[0]++;										    
            SetProperty(CharData);				
            // Persists the new values so they survive the next GameData load.
            GameData.Instance.SaveCharacterData(CharData);
        }
        if (trainingTime > (icecollect + collecttimes[1] * icecollect) * 60) {											//不可超过角色属性上限
            CharData.IceNum++;
            if (CharData.IceNum > CharData.MaxIceNum) {
                CharData.IceNum = CharData.MaxIceNum;
            }
            collecttimes[1]++;
            SetProperty(CharData);
            GameData.Instance.SaveCharacterData(CharData);
        }
        if (trainingTime > (firecollect + collecttimes[2] * firecollect) * 60) {
            CharData.FireNum++;
            if (CharData.FireNum > CharData.MaxFireNum) {
                CharData.FireNum = CharData.MaxFireNum;
            }
            collecttimes[2]++;
            SetProperty(CharData);
            GameData.Instance.SaveCharacterData(CharData);
        }
        if (trainingTime > (lightningcollect + collecttimes[3] * lightningcollect) * 60) {
            CharData.LightningNum++;
            if (CharData.LightningNum > CharData.MaxLightningNum) {
                CharData.LightningNum = CharData.MaxLightningNum;
            }
            collecttimes[3]++;
            SetProperty(CharData);
            GameData.Instance.SaveCharacterData(CharData);
        }
    }

    //根据角色数据初始化背包预设体
    public void Initdata(Character data, bool isEmptySlot) {														
        // Empty slots return early, leaving CharData and the texts unchanged.
        if (isEmptySlot) {
            isempty = true;
            EmptyObj.SetActive(true);
            return;
        }
        isempty = false;
        EmptyObj.SetActive(false);
        Pic.texture = Resources.Load("PlayerRenderTexture/"+data.ID) as Texture;											//此角色对应的背景板图像				
        checktouch = Pic.GetComponent<CheckTouchIn>();
        Name.text = data.Name;																								//角色名称
        lifeNum = data.LifeNum;
        maxlifeNum = data.MaxLifeNum;
        iceNum = data.MaxIceNum;
        maxiceNum = data.MaxIceNum;
        fireNum = data.FireNum;
        maxfireNum = data.MaxFireNum;
        lightningNum = data.MaxLightningNum;
        maxlightningNum = data.MaxLightningNum;
        // SetProperty assigns CharData, which the next line reads.
        SetProperty(data);
        usingState = CharData.ID == PlayerPrefs.GetInt("GameCharacterUseId", 0);
        // A freshly bound character always starts out not training.
        trainingState = false;
        SetButtonState();

    }

    //角色属性
    public void SetProperty(Character _data) {							
        CharData = _data;
        Property_life.text = _data.LifeNum + "/" + _data.MaxLifeNum;
        Property_ice.text = _data.IceNum + "/" + _data.MaxIceNum;
        Property_fire.text = _data.FireNum + "/" + _data.MaxFireNum;
        Property_lightning.text = _data.LightningNum + "/" + _data.MaxLightningNum;

    }

    //根据角色不同状态改变任务使用界面按钮状态（显示）
    public void SetButtonState() {															//任务使用状态
        Useing.interactable = !usingState;													//Useing---->按键();terractable表示针对不同的按键可以单独的控制他们的交互（如果为false 即该按键不可交互）
        UsingingText.text = usingState ? "Using" : "Use";									
        // Training takes priority over Full, and Full over Train.
        TrainingText.text = trainingState ? "Training" : fullstate ? "Full" : "Train";
        trainingAcc.gameObject.SetActive(trainingState);
        usingAcc.gameObject.SetActive(usingState);
        SetGameState();

    }

    public void UseButtonEvent() {															//使用状态
        SoundController.Instance.PlaySound(SoundController.SoundType.buttonSound);
        // Turning off only clears this slot's flag; the stored GameCharacterUseId is not changed.
        if (usingState) {
            usingState = false;
        }
        else {
            // A character in training cannot be selected for use.
            if (!trainingState) {
                PlayerPrefs.SetInt("GameCharacterUseId", CharData.ID);
                usingState = true;
                GameController.Instance.SwitchPlayer();
                // Refreshes every slot, so the one previously in use loses its using state.
                KnapsackController.Instance.CheckButton();
            }
        }
        SetButtonState();
    }

    public void TrainButtonEvent() {														//训练状态
        SoundController.Instance.PlaySound(SoundController.SoundType.buttonSound);
        if (trainingState) {
            // Only the flag flips here; Update resets or advances the timer on the next frame.
            trainingState = false;
        }
        else {
            trainingState = true;
        }
        SetButtonState();
    }

    private void SetGameState() {
        // Only the slot in use affects CharacterState: false while it trains, true otherwise.
        if (usingState) {
            if (trainingState) {
                GameController.Instance.CharacterState = false;
            }
            else {
                GameController.Instance.CharacterState = true;
            }
        }
    }

    public void UsingAccClick() {
        SoundController.Instance.PlaySound(SoundController.SoundType.buttonSound);
        // Opens DiaC with this slot; true marks the using case, while TrainingAccClick passes
        // false.
        GameController.Instance.DiaC.Show(this, true);
    }

    public void TrainingAccClick() {
        SoundController.Instance.PlaySound(SoundController.SoundType.buttonSound);
        GameController.Instance.DiaC.Show(this, false);
    }
}
