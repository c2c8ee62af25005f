/*
 * Runs a turn-based duel between the player's Character and an opponent using three attack kinds:
 * ice, fire and lightning. Each attack spends one point of the matching stock. Show seeds the
 * state and opens on the player's turn. Update then drives a small state machine in which
 * selfStruct.isWaitPlayer and opponentStruct.isWaitPlayer act as turn flags, set by tween
 * completion callbacks and coroutines. A player button or the AI launches a projectile tween whose
 * callback deducts stocks on both sides, takes life from the target that had none of that kind
 * left, and hands the turn over. When a life count reaches zero, or both sides run out of attacks,
 * a result panel scales in, data is saved, and Quit stops turn handling.
 */
using DG.Tweening;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class FightMiniGame : MonoBehaviour {
    /// <summary>
    /// Quit ends turn handling; Self and Opponent pick which branch of Update runs each frame.
    /// </summary>
    public enum OperatorState {
        Quit,
        Self,//自己操作阶段
        Opponent,//对手操作阶段
    }
    //UI
    public Text RoundName;
    public RawImage Launch;//发射
    public Button iceButton;
    public Button fireButton;
    public Button lightningButton;
    /// <summary>
    /// isWaitPlayer means different things per side. For self, true means the player still has to
    /// act, and a player result callback sets it false. For the opponent, it is false while the AI
    /// attack is pending and true once that attack has resolved.
    /// </summary>
    public Fightstruct selfStruct;
    public Fightstruct opponentStruct;
    [System.Serializable]
    public class Fightstruct {
        public RawImage Pic;
        public Text Name;
        public Text Property_life;
        public Text Property_ice;
        public Text Property_fire;
        public Text Property_lightning;
        public bool isWaitPlayer;

    }
    //玩家数据
    public Character selfCharacter;
    public Character opponentCharacter;
    //攻击动画
    //发射出去的特效
    public GameObject iceParticle;
    public GameObject fireParticle;
    public GameObject lightningParticle;
    //发射位置
    public Transform selflaunchpoint;
    public Transform opponentlaunchpoint;

    /// <summary>
    /// Projectile images shared by both sides. They are moved between the launch points, then grown
    /// and faded out by ScaleEffect and restored by ScaleOver.
    /// </summary>
    public Transform IceEffect;
    public Transform FireEffect;
    public Transform LightningEffect;

    /// <summary>
    /// Floating indicators shown beside the side that lost a point. ScaleEffect raises and fades
    /// them, and ReduceOver hides them and restores their colors.
    /// </summary>
    public Transform ReduceIceEffect;
    public Transform ReduceFireEffect;
    public Transform ReduceLightningEffect;

    private GameObject temp_ice;
    private GameObject temp_fire;
    private GameObject temp_lightning;

    /// <summary>
    /// True when that side has no attacks left. ShowState recomputes Selfnoskill; opponentnoskill
    /// is set only by AIAttack when it finds nothing to use, and cleared in Show.
    /// </summary>
    private bool Selfnoskill = false;
    private bool opponentnoskill = false;

    public GameObject SuccessObj;
    public GameObject LostObj;
    /// <summary>
    /// Update checks life counts every frame, so this flag keeps a result from being shown twice.
    /// </summary>
    private bool showResult;

    public GameObject ExitObj;
    public Button ExitButton;

    private OperatorState mstate = OperatorState.Self;
    void Start() {

    }
    // Update is called once per frame
    void Update() {
        // If both life counts reach zero in the same frame, miniGameLost runs first and sets
        // showResult, so the loss wins over the success.
        if (selfCharacter.LifeNum <= 0 && !showResult) {
            miniGameLost();
        }
        if (opponentCharacter.LifeNum <= 0 && !showResult) {
            miniGameSuccess();
        }

        switch (mstate) {
            case OperatorState.Quit:
                break;
            case OperatorState.Self:
                // False here means a player result callback finished the turn. Buttons lock and
                // the AI is scheduled 0.3 s later.
                if (!selfStruct.isWaitPlayer) {//等待点击操作结束

                    SetButtonState(false, false, false);
                    StartCoroutine(WaitToStartAI());

                    mstate = OperatorState.Opponent;
                } else {
                    RoundName.text = "My Round";
                    //自己的操作阶段判断胜负平局
                    if (Selfnoskill) {
                        if (opponentnoskill) {
                            if (!showResult) {
                                miniGameLost();
                            }
                        } else {
                            selfStruct.isWaitPlayer = false;
                            Debug.Log("111");
                        }
                    }
                }

                break;

            case OperatorState.Opponent:
                // WaitToStartAI set this false before attacking, so true here means the opponent's
                // attack resolved in its tween callback.
                if (opponentStruct.isWaitPlayer) {
                    // Clearing the opponent flag 0.2 s later matters: the next Opponent phase
                    // would otherwise see it still true on its first frame, before WaitToStartAI's
                    // 0.3 s delay, and skip the AI.
                    StartCoroutine("WaitAI");
                    //攻守切换
                    selfStruct.isWaitPlayer = true;
                    mstate = OperatorState.Self;
                    SetButtonState(selfCharacter.IceNum > 0, selfCharacter.FireNum > 0, selfCharacter.LightningNum > 0);
                } else {
                    RoundName.text = "Opponent Round";
                    //对手操作阶段判断胜负平局
                    if (opponentnoskill) {
                        if (Selfnoskill) {
                            if (!showResult) {
                                miniGameLost();
                            }
                        } else {
                            StartCoroutine("WaitAI");
                            //攻守切换
                            selfStruct.isWaitPlayer = true;
                            mstate = OperatorState.Self;
                            SetButtonState(selfCharacter.IceNum > 0, selfCharacter.FireNum > 0, selfCharacter.LightningNum > 0);
                        }
                    }
                }
                break;
            default:
                break;
        }

    }
    IEnumerator WaitAI() {
        yield return new WaitForSeconds(0.2f);
        opponentStruct.isWaitPlayer = false;
    }
    /// <summary>
    /// Marks the opponent as acting after the delay, which keeps Update in the "Opponent Round"
    /// branch until an AI result callback sets the flag back to true.
    /// </summary>
    IEnumerator WaitToStartAI() {
        yield return new WaitForSeconds(0.3f);
        opponentStruct.isWaitPlayer = false;
        StartAI();
    }
    void StartAI() {
        if (!opponentStruct.isWaitPlayer) {
            //Ai开始选择攻击
            AIAttack();
        }
    }
    //ai自动出招
    void AIAttack() {
        // Collects kinds 0 ice, 1 fire and 2 lightning that have stock above zero, and picks one
        // uniformly. For example, with only fire and lightning left the list is [1,2], and
        // Random.Range(0,2) returns 0 or 1, choosing fire or lightning.
        int index = -1;//随机数表示出的拳的种类
        List<int> tempList = new List<int>();
        if (opponentCharacter.IceNum > 0) {
            tempList.Add(0);
        }
        if (opponentCharacter.FireNum > 0) {
            tempList.Add(1);
        }
        if (opponentCharacter.LightningNum > 0) {
            tempList.Add(2);
        }
        if (tempList.Count > 0) {
            index = tempList[Random.Range(0, tempList.Count)];
        } else {//表示敌人没有剩余拳可用
            // No tween starts, so no callback sets opponentStruct.isWaitPlayer; Update's
            // opponentnoskill branch resolves the turn instead.
            opponentnoskill = true;
            return;
        }
        // The projectile starts at the opponent's launch point and moves linearly along X to the
        // player's in 0.7 s; its completion callback resolves the hit.
        if (index == 0) {
            IceEffect.gameObject.SetActive(true);
            IceEffect.position = opponentlaunchpoint.position;
            IceEffect.DOMoveX(selflaunchpoint.position.x, 0.7f).SetEase(Ease.Linear).OnComplete(AiIceResult);
        }
        if (index == 1) {
            FireEffect.gameObject.SetActive(true);
            FireEffect.position = opponentlaunchpoint.position;

            FireEffect.DOMoveX(selflaunchpoint.position.x, 0.7f).SetEase(Ease.Linear).OnComplete(AiFireResult);
        }
        if (index == 2) {
            LightningEffect.gameObject.SetActive(true);
            LightningEffect.position = opponentlaunchpoint.position;

            LightningEffect.DOMoveX(selflaunchpoint.position.x, 0.7f).SetEase(Ease.Linear).OnComplete(AILightningResult);
        }

    }
    //ai出招释放效果结束判断胜负并扣分
    void AiIceResult() {

        // Both sides spend one ice. If the player had none, the count clamps to 0 and the player
        // loses one life; for example, IceNum 0 becomes -1, is reset to 0, and LifeNum 3 becomes
        // 2.
        ScaleEffect(IceEffect, 0, true);
        opponentCharacter.IceNum--;
        selfCharacter.IceNum--;
        if (selfCharacter.IceNum < 0) {
            selfCharacter.IceNum = 0;
            selfCharacter.LifeNum--;
        }

        opponentStruct.isWaitPlayer = true;//恢复到自己的操作阶段
        // Passing false re-enables the player's buttons from their stocks and recomputes
        // Selfnoskill for the coming turn.
        ShowState(false);
    }
    void AiFireResult() {
        if (temp_fire != null) {
            Destroy(temp_fire);
        }
        // Resolves like the ice result, except that a player without fire has life set straight to
        // 0.
        ScaleEffect(FireEffect, 1, true);
        opponentCharacter.FireNum--;
        selfCharacter.FireNum--;
        if (selfCharacter.FireNum < 0) {
            selfCharacter.FireNum = 0;
            selfCharacter.LifeNum = 0;
        }
        opponentStruct.isWaitPlayer = true;//恢复到自己的操作阶段
        ShowState(false);
    }
    void AILightningResult() {
        if (temp_lightning != null) {
            Destroy(temp_lightning);
        }
        // Resolves like the ice result, except that a player without lightning has life set
        // straight to 0.
        ScaleEffect(LightningEffect, 2, true);
        opponentCharacter.LightningNum--;
        selfCharacter.LightningNum--;

        if (selfCharacter.LightningNum < 0) {
            selfCharacter.LightningNum = 0;
            selfCharacter.LifeNum = 0;
        }

        opponentStruct.isWaitPlayer = true;//恢复到自己的操作阶段
        ShowState(false);
    }
    /// <summary>
    /// Resets result and turn flags and hides both result panels at scale 0 so their scale-up tweens
    /// start from nothing, then opens on the player's turn with the exit button usable.
    /// </summary>
    public void Show(Character self, Character opponent) {
        mstate = OperatorState.Self;
        SuccessObj.transform.localScale = Vector3.zero;
        SuccessObj.SetActive(false);
        LostObj.transform.localScale = Vector3.zero;
        LostObj.SetActive(false);

        Selfnoskill = false;
        opponentnoskill = false;
        showResult = false;
        this.selfCharacter = self;
        this.opponentCharacter = opponent;
        gameObject.SetActive(true);
        selfStruct.isWaitPlayer = true;
        opponentStruct.isWaitPlayer = false;
        ExitButton.interactable = true;
        // Passing false enables buttons from the player's stocks and computes Selfnoskill before
        // the first Update.
        ShowState(false);
    }
    /// <summary>
    /// Portraits load from Resources/PlayerRenderTexture by character ID. Passing true leaves the
    /// buttons as the caller set them (locked after a player attack), while Selfnoskill is updated
    /// either way.
    /// </summary>
    void ShowState(bool opponentRound) {
        selfStruct.Name.text = selfCharacter.Name;
        selfStruct.Property_life.text = selfCharacter.LifeNum + "/ " + selfCharacter.MaxLifeNum;
        selfStruct.Property_ice.text = selfCharacter.IceNum + "/ " + selfCharacter.MaxIceNum;
        selfStruct.Property_fire.text = selfCharacter.FireNum + "/ " + selfCharacter.MaxFireNum;
        selfStruct.Property_lightning.text = selfCharacter.LightningNum + "/" + selfCharacter.MaxLightningNum;
        selfStruct.Pic.texture = (Texture)Resources.Load("PlayerRenderTexture/" + selfCharacter.ID);

        bool ice = selfCharacter.IceNum > 0;
        bool fire = selfCharacter.FireNum > 0;
        bool lightning = selfCharacter.LightningNum > 0;
        if (!opponentRound) {
            SetButtonState(ice, fire, lightning);
        }

        Selfnoskill = !ice && !fire && !lightning;

        opponentStruct.Name.text = opponentCharacter.Name;
        opponentStruct.Property_life.text = opponentCharacter.LifeNum + "/" + opponentCharacter.MaxLifeNum;
        opponentStruct.Property_ice.text = opponentCharacter.IceNum + "/" + opponentCharacter.MaxIceNum;
        opponentStruct.Property_fire.text = opponentCharacter.FireNum + "/" + opponentCharacter.MaxFireNum;
        opponentStruct.Property_lightning.text = opponentCharacter.LightningNum + "/" + opponentCharacter.MaxLightningNum;
        opponentStruct.Pic.texture = (Texture)Resources.Load("PlayerRenderTexture/" + opponentCharacter.ID);
    }

    /// <summary>
    /// Closes the duel and asks GameController to resume the main game; the result buttons reach
    /// this after their panels shrink.
    /// </summary>
    public void Hide() {
        gameObject.SetActive(false);
        GameController.Instance.SetGameResume();
    }
    void SetButtonState(bool iceActive, bool fireActive, bool lightningActive) {
        iceButton.interactable = iceActive;
        fireButton.interactable = fireActive;
        lightningButton.interactable = lightningActive;
    }
    /// <summary>
    /// type 0, 1 or 2 picks the ice, fire or lightning indicator. showLeft true places it 100 units
    /// left of the player's launch point for an AI hit; false places it 70 units right of the
    /// opponent's. The indicator rises to local Y 100 and fades over 1 s, while the projectile
    /// grows to 2x and fades in 0.2 s.
    /// </summary>
    void ScaleEffect(Transform target, int type, bool showLeft) {
        if (type == 0) {
            ReduceIceEffect.gameObject.SetActive(true);
            if (showLeft) {
                ReduceIceEffect.localPosition = new Vector3(selflaunchpoint.localPosition.x - 100, selflaunchpoint.localPosition.y, selflaunchpoint.localPosition.z);
            } else {
                ReduceIceEffect.localPosition = new Vector3(opponentlaunchpoint.localPosition.x + 70, opponentlaunchpoint.localPosition.y, opponentlaunchpoint.localPosition.z);
            }

            ReduceIceEffect.DOLocalMoveY(100, 1);
            ReduceIceEffect.GetComponent<Image>().DOFade(0, 1);
            ReduceIceEffect.GetComponentInChildren<Text>().DOFade(0, 1).OnComplete(ReduceOver);

        }
        if (type == 1) {
            ReduceFireEffect.gameObject.SetActive(true);
            if (showLeft) {
                ReduceFireEffect.localPosition = new Vector3(selflaunchpoint.localPosition.x - 100, selflaunchpoint.localPosition.y, selflaunchpoint.localPosition.z);
            } else {
                ReduceFireEffect.localPosition = new Vector3(opponentlaunchpoint.localPosition.x + 70, opponentlaunchpoint.localPosition.y, opponentlaunchpoint.localPosition.z);
            }

            ReduceFireEffect.DOLocalMoveY(100, 1);
            ReduceFireEffect.GetComponent<Image>().DOFade(0, 1);
            ReduceFireEffect.GetComponentInChildren<Text>().DOFade(0, 1).OnComplete(ReduceOver);
        }
        if (type == 2) {
            ReduceLightningEffect.gameObject.SetActive(true);
            if (showLeft) {
                ReduceLightningEffect.localPosition = new Vector3(selflaunchpoint.localPosition.x - 100, selflaunchpoint.localPosition.y, selflaunchpoint.localPosition.z);
            } else {
                ReduceLightningEffect.localPosition = new Vector3(opponentlaunchpoint.localPosition.x + 70, opponentlaunchpoint.localPosition.y, opponentlaunchpoint.localPosition.z);
            }

            ReduceLightningEffect.DOLocalMoveY(100, 1);
            ReduceLightningEffect.GetComponent<Image>().DOFade(0, 1);
            ReduceLightningEffect.GetComponentInChildren<Text>().DOFade(0, 1).OnComplete(ReduceOver);
        }


        target.DOScale(2, 0.2f).OnComplete(ScaleOver);
        target.GetComponent<Image>().DOFade(0, 0.2f);



    }
    /// <summary>
    /// Restores all three projectiles to scale 1, hides them and tweens their alpha back to 1 so
    /// the next launch is visible.
    /// </summary>
    void ScaleOver() {
        IceEffect.localScale = Vector3.one;
        FireEffect.localScale = Vector3.one;
        LightningEffect.localScale = Vector3.one;
        IceEffect.gameObject.SetActive(false);
        FireEffect.gameObject.SetActive(false);
        LightningEffect.gameObject.SetActive(false);

        IceEffect.GetComponent<Image>().DOFade(1, 0.2f);
        FireEffect.GetComponent<Image>().DOFade(1, 0.2f);
        LightningEffect.GetComponent<Image>().DOFade(1, 0.2f);

    }
    /// <summary>
    /// Undoes the 1 s fades so each indicator is shown opaque on its next use: white image, black
    /// text.
    /// </summary>
    void ReduceOver() {
        ReduceIceEffect.gameObject.SetActive(false);
        ReduceFireEffect.gameObject.SetActive(false);
        ReduceLightningEffect.gameObject.SetActive(false);
        ReduceIceEffect.GetComponent<Image>().color = new Color(1, 1, 1, 1);
        ReduceIceEffect.GetComponentInChildren<Text>().color = new Color(0, 0, 0, 1);
        ReduceFireEffect.GetComponent<Image>().color = new Color(1, 1, 1, 1);
        ReduceFireEffect.GetComponentInChildren<Text>().color = new Color(0, 0, 0, 1);
        ReduceLightningEffect.GetComponent<Image>().color = new Color(1, 1, 1, 1);
        ReduceLightningEffect.GetComponentInChildren<Text>().color = new Color(0, 0, 0, 1);
    }

    //---------------通过界面按键点击进行攻击出拳



    //冰属性攻击
    public void IceFightClick() {
        // Buttons lock at once so no second attack can start during the 0.7 s flight.
        SetButtonState(false, false, false);
        IceEffect.gameObject.SetActive(true);
        IceEffect.position = selflaunchpoint.position;
        IceEffect.DOMoveX(opponentlaunchpoint.position.x, 0.7f).SetEase(Ease.Linear).OnComplete(IceFightResult);
    }

    void IceFightResult() {
        if (temp_ice != null) {
            Destroy(temp_ice);
        }

        ScaleEffect(IceEffect, 0, false);
        // Both sides spend one ice. If the opponent had none, its count clamps to 0 and it loses
        // one life; for example, opponent IceNum 0 becomes -1, then 0, and LifeNum 2 becomes 1.
        selfCharacter.IceNum--;
        opponentCharacter.IceNum--;
        if (opponentCharacter.IceNum < 0) {
            opponentCharacter.IceNum = 0;
            opponentCharacter.LifeNum--;
        }

        // Ends the player's turn: Update sees the flag on the next frame and schedules the AI.
        // Passing true to ShowState keeps the buttons locked.
        selfStruct.isWaitPlayer = false;
        ShowState(true);
    }

    //火属性攻击
    public void FireFightClick() {
        SetButtonState(false, false, false);
        FireEffect.gameObject.SetActive(true);
        FireEffect.position = selflaunchpoint.position;

        FireEffect.DOMoveX(opponentlaunchpoint.position.x, 0.7f).SetEase(Ease.Linear).OnComplete(FireFightResult);
    }
    void FireFightResult() {
        if (temp_fire != null) {
            Destroy(temp_fire);
        }
        ScaleEffect(FireEffect, 1, false);
        // Spends fire the same way as the ice result, costing the opponent one life if it had
        // none.
        selfCharacter.FireNum--;
        opponentCharacter.FireNum--;
        if (opponentCharacter.FireNum < 0) {
            opponentCharacter.FireNum = 0;
            opponentCharacter.LifeNum--;
        }

        selfStruct.isWaitPlayer = false;
        ShowState(true);
    }
    //雷属性
    public void LightningFightClick() {
        SetButtonState(false, false, false);
        LightningEffect.gameObject.SetActive(true);
        LightningEffect.position = selflaunchpoint.position;

        LightningEffect.DOMoveX(opponentlaunchpoint.position.x, 0.7f).SetEase(Ease.Linear).OnComplete(LightningFightResult);
    }
    void LightningFightResult() {
        if (temp_lightning != null) {
            Destroy(temp_lightning);
        }
        ScaleEffect(LightningEffect, 2, false);
        // Spends lightning the same way as the ice result, costing the opponent one life if it had
        // none.
        selfCharacter.LightningNum--;
        opponentCharacter.LightningNum--;
        //修改对手状态
        if (opponentCharacter.LightningNum < 0) {
            opponentCharacter.LightningNum = 0;
            opponentCharacter.LifeNum--;
        }

        selfStruct.isWaitPlayer = false;
        ShowState(true);
    }

    //小游戏失败

    void miniGameLost() {
        // The panel scales in from the zero scale that Show set.
        LostObj.SetActive(true);
        LostObj.transform.DOScale(1, 0.2f);
        // Quit stops turn handling. The exit button stays disabled until the next duel opens.
        mstate = OperatorState.Quit;
        ResultGet(false);
        showResult = true;
        ExitButton.interactable = false;
    }

    //小游戏胜利
    void miniGameSuccess() {
        SuccessObj.SetActive(true);
        SuccessObj.transform.DOScale(1, 0.2f);
        mstate = OperatorState.Quit;
        ResultGet(true);
        showResult = true;
        ExitButton.interactable = false;
    }

    /// <summary>
    /// A win adds 200 coins. Both outcomes save the player character and refresh the displayed
    /// balls and coins.
    /// </summary>
    void ResultGet(bool success) {
        if (success) {
            GameData.AddCoin(200);
        }
        GameController.Instance.SaveData(selfCharacter);
        GameController.Instance.UpdateBallAndCoin();
    }

    public void SuccessButtonClick() {
        // Shrinks the panel in 0.05 s, after which Hide closes the duel.
        SuccessObj.transform.DOScale(0, 0.05f).OnComplete(Hide);
    }
    public void LostButtonClick() {
        LostObj.transform.DOScale(0, 0.05f).OnComplete(Hide);
    }
    /// <summary>
    /// Opens the confirm panel and disables the exit button so it can't be opened again while
    /// shown.
    /// </summary>
    public void ExitShow() {
        ExitObj.transform.DOScale(1, 0.2f);
        ExitButton.interactable = false;
    }
    /// <summary>
    /// Confirming counts as a loss, and miniGameLost then disables the exit button again.
    /// </summary>
    public void EixtYes() {
        ExitObj.transform.DOScale(0, 0.1f);
        ExitButton.interactable = true;
        miniGameLost();
    }
    public void ExitCancel() {
        ExitObj.transform.DOScale(0, 0.1f);
        ExitButton.interactable = true;
    }


}
