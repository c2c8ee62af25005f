/*
 * Builds the whole game scene in code: it creates each GameObject, adds the game's components,
 * fills their public fields with the labels, buttons, clips and child objects they read, and
 * registers button listeners by target, method name and optional argument. Build works top to
 * bottom, because later sections take references made earlier, such as the canvas, the
 * GameController, the bag button and the model display. BuildFight, Side, Effect, Slot and Box
 * build the larger sub-trees. Obj, Add, Label, Btn, PriceBtn, Tab and Clip are the small helpers
 * every section uses. Objects the game shows later start inactive.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Builds in code the scene that the Unity editor would hold: every object the scripts need, their
/// fields set and each button wired to the method its name says. Tests build the same scene.
/// </summary>
public static class GameScene
{
    // The sheet Resources/GameData_DragonBall has this many characters (IDs 0..3).
    public const int CharacterCount = 4;

    public static void Build()
    {
        // GameData gets an object of its own with no fields set.
        Obj("GameData").AddComponent<GameData>();

        GameController gc = Obj("GameController").AddComponent<GameController>();
        // Canvas is a plain GameObject with no Canvas component; every UI object below is parented
        // under it, so its name starts their Screen paths.
        Transform canvas = Obj("Canvas").transform;
        gc.CoinText = Label("CoinText", canvas);
        gc.BallText = Label("BallText", canvas);
        gc.TipsText = Label("TipsText", canvas);
        // The tips label starts hidden; GameController.ShowTips sets its text and activates it.
        gc.TipsText.gameObject.SetActive(false);
        GameObject modelShow = Obj("ModelShow");
        // ModelShow starts inactive and holds one Rotate per character ID, named Model0 to Model3
        // and stored at the same index; the shop receives this same object later.
        modelShow.SetActive(false);
        gc.CharacterRotate = new Rotate[CharacterCount];
        for (int i = 0; i < CharacterCount; i++) gc.CharacterRotate[i] = Add<Rotate>("Model" + i, modelShow.transform);

        GameObject soundObj = Obj("SoundController");
        soundObj.AddComponent<AudioSource>();
        // SoundController shares its object with an AudioSource, added first.
        SoundController sound = soundObj.AddComponent<SoundController>();
        sound.buttonSound = Clip("button", 0.2f);

        GameObject cameraObj = Obj("Main Camera");
        // The camera object carries the MainCamera tag and an AudioSource of its own; Jump gets
        // the Camera component.
        cameraObj.tag = "MainCamera";
        Camera camera = cameraObj.AddComponent<Camera>();
        cameraObj.AddComponent<AudioSource>();

        Jump jump = Obj("Jump").AddComponent<Jump>();
        jump.MainCamera = camera;
        jump.Score = Label("Score", canvas);
        jump.AddText = Label("AddText", canvas);
        // AddText carries an Animation next to its Text.
        jump.AddText.gameObject.AddComponent<Animation>();
        jump.GameStartUI = Obj("GameStartUI", canvas);
        Label("Title", jump.GameStartUI.transform, "Hold to charge, release to jump");
        Btn("StartButton", jump.GameStartUI.transform, jump, "StartGameClick");
        // BagButton gets a null target, so Btn adds no listener; its listener is added once the
        // shop exists.
        Button bagButton = Btn("BagButton", jump.GameStartUI.transform, null, null);
        jump.GameOverUI = Obj("GameOverUI", canvas);
        Label("GameOverText", jump.GameOverUI.transform, "Game Over");
        Btn("ResumeButton", jump.GameOverUI.transform, jump, "ResumeGameClick");
        // Each clip gets a name and a length in seconds; press is the only one longer than one
        // second.
        jump.StartClip = Clip("start", 1);
        jump.Press = Clip("press", 2.298f);
        jump.Presslarge = Clip("presslarge", 1);
        jump.arrive = Clip("arrive", 0.5f);
        jump.arrivecenter = Clip("arrivecenter", 0.5f);
        jump.died = Clip("died", 1);
        jump.jinggai = Clip("jinggai", 1);
        jump.mofang = Clip("mofang", 1);
        jump.chaoshi = Clip("chaoshi", 1);
        jump.yinyuehe = Clip("yinyuehe", 1);
        // One mesh with unit bounds is shared by all six boxes.
        Mesh cube = new Mesh { name = "Cube", bounds = new Bounds { size = Vector3.one } };
        jump.AllBox = new GameObject[6];
        // Indices 0 to 4 get Box0 to Box4, each with the BoxTriggle type cast from its index.
        for (int type = 0; type < 5; type++) jump.AllBox[type] = Box("Box" + type, type, cube);
        // Index 5 is BoxStay, built like Box0 with type 0, plus the stay trigger child below.
        GameObject stayBox = jump.AllBox[5] = Box("BoxStay", 0, cube);
        GameObject stay = Obj("StayTrigger", stayBox.transform);
        stay.AddComponent<AudioSource>().clip = Clip("note", 1);
        Collider stayTrigger = stay.AddComponent<Collider>();
        stayTrigger.isTrigger = true;
        // The trigger matches the box collider's 1 by 2 by 1 size and holds a BoxStayTriggle of
        // type1 and an AudioSource with the note clip.
        stayTrigger.size = new Vector3(1, 2, 1);
        stay.AddComponent<BoxStayTriggle>().boxType = BoxStayTriggle.BoxType.type1;

        FollowPlayer follow = Obj("FollowPlayer").AddComponent<FollowPlayer>();
        // These labels are children of FollowPlayer itself, not of the canvas, so their paths
        // start with FollowPlayer.
        follow.AddText = Label("AddText", follow.transform);
        follow.AddIce = Label("AddIce", follow.transform);
        follow.AddFire = Label("AddFire", follow.transform);
        follow.AddLightning = Label("AddLightning", follow.transform);
        follow.AddLife = Label("AddLife", follow.transform);
        follow.SnatchObj = Obj("Snatch", follow.transform);
        // The Snatch object, with its Process image, starts hidden.
        follow.SnatchObj.SetActive(false);
        follow.Process = Add<Image>("Process", follow.SnatchObj.transform);

        GameObject character = Obj("Character");
        // The Player tag, Rigidbody, a 0.4 by 1 by 0.4 collider and the action Animator sit on the
        // character; PlayerController hands it to FollowPlayer in Start.
        character.tag = "Player";
        character.AddComponent<Rigidbody>();
        character.AddComponent<Collider>().size = new Vector3(0.4f, 1, 0.4f);
        jump.actionAnimator = character.AddComponent<Animator>();
        character.AddComponent<CharacterControl>();
        character.AddComponent<PlayerController>();
        GameObject body = Obj("Body", character.transform);
        // Body carries a mesh with 2 by 2 by 2 bounds and the move Animator.
        body.AddComponent<MeshFilter>().mesh = new Mesh { name = "Body", bounds = new Bounds { size = new Vector3(2, 2, 2) } };
        jump.moveAnimator = body.AddComponent<Animator>();
        jump.Character = character;
        gc.PlayerModels = new GameObject[CharacterCount];
        // Player0 to Player3 sit under the character; GameController.SwitchPlayer leaves active
        // only the index stored under GameCharacterUseId, 0 by default.
        for (int i = 0; i < CharacterCount; i++) gc.PlayerModels[i] = Obj("Player" + i, character.transform);

        GameObject bag = Obj("BagPanel", canvas);
        KnapsackController knapsack = bag.AddComponent<KnapsackController>();
        // Content is made with a RectTransform through the GameObject constructor rather than Obj,
        // so its parent is set on the next line.
        knapsack.KnaspackParent = new GameObject("Content", typeof(RectTransform)).transform;
        knapsack.KnaspackParent.parent = bag.transform;
        // knaspackprefab is the slot template built by Slot.
        knapsack.knaspackprefab = Slot();

        GameObject dialogObj = Obj("DialogAcc", canvas);
        dialogObj.SetActive(false);
        // The chained assignment stores the same DialogAcc in GameController.DiaC and in the local
        // variable.
        DialogAcc dialog = gc.DiaC = dialogObj.AddComponent<DialogAcc>();
        dialog.TrainingObj = Obj("TrainingPage", dialogObj.transform);
        dialog.UsingObj = Obj("UsingPage", dialogObj.transform);
        dialog.TrainingBuyButton = new Button[4];
        dialog.TrainingADButton = new Button[4];
        dialog.UsingBuyButton = new Button[4];
        // Each of the four rounds wires an index into the handlers: buy buttons pass i. The ad
        // buttons pass i on the training page and 4 + i on the using page, so WatchAd receives 0
        // to 7; for example UsingADButton2 passes 6.
        for (int i = 0; i < 4; i++)
        {
            dialog.TrainingBuyButton[i] = PriceBtn("TrainingBuyButton" + i, dialog.TrainingObj.transform, dialog, "TrainingCoinClick", i);
            dialog.TrainingADButton[i] = Btn("TrainingADButton" + i, dialog.TrainingObj.transform, dialog, "WatchAd", i);
            dialog.UsingBuyButton[i] = PriceBtn("UsingBuyButton" + i, dialog.UsingObj.transform, dialog, "UsingCoinClick", i);
            // Using-page ad buttons are wired but not stored in a DialogAcc field.
            Btn("UsingADButton" + i, dialog.UsingObj.transform, dialog, "WatchAd", 4 + i);
        }
        Btn("DialogBackButton", dialogObj.transform, dialog, "BackClick");

        GameObject shopObj = Obj("ShopScreen", canvas);
        ShopScreenManager shop = shopObj.AddComponent<ShopScreenManager>();
        // The bag button is wired here because the shop did not exist when the button was made; it
        // calls ShowScreen with 0.
        bagButton.onClick.AddPersistentListener(shop, "ShowScreen", 0);
        shop.GameC = gc;
        shop.SoundC = sound;
        shop.ToggleGroup = Obj("ToggleGroup", shopObj.transform);
        ToggleGroup group = shop.ToggleGroup.AddComponent<ToggleGroup>();
        // The three tabs share one ToggleGroup, and only ToggleBag starts on.
        shop.ToggleBag = Tab("ToggleBag", group, shop, true);
        shop.ToggleShop = Tab("ToggleShop", group, shop, false);
        shop.ToggleGem = Tab("ToggleGem", group, shop, false);
        // BagPanel is built under the canvas, then moved under ShopScreen so the shop owns it.
        bag.transform.parent = shopObj.transform;
        shop.BagPanel = bag;
        shop.ShopPanel = Obj("ShopPanel", shopObj.transform);
        shop.GemPanel = Obj("GemPanel", shopObj.transform);
        // The tab bar and the three panels are each shifted to local x 720.
        foreach (GameObject slide in new[] { shop.ToggleGroup, bag, shop.ShopPanel, shop.GemPanel }) slide.transform.localPosition = new Vector3(720, 0, 0);
        shop.BtnBack = Btn("ShopBackButton", shopObj.transform, shop, "BackClick").gameObject;
        // The back button sits at local y -700 under the shop screen.
        shop.BtnBack.transform.localPosition = new Vector3(0, -700, 0);
        shop.ModelShow = modelShow;

        FreeManager free = Obj("FreePanel", canvas).AddComponent<FreeManager>();
        string[] rewards = { "Share", "Rate", "Video", "Download", "Email", "Facebook" };
        free.RewardText = new Text[rewards.Length];
        // RewardText keeps the order of rewards, so index 0 is Share and index 5 is Facebook.
        for (int i = 0; i < rewards.Length; i++) free.RewardText[i] = Label(rewards[i] + "Reward", free.transform);
        Btn("FreeBackButton", free.transform, free, "BackClick");
        Btn("ShareButton", free.transform, free, "ShareClick");
        Btn("RateButton", free.transform, free, "RateClick");
        Btn("VideoButton", free.transform, free, "WatchVideoClick");
        Btn("SubscribeButton", free.transform, free, "SubscribeClick");
        Btn("DownloadButton", free.transform, free, "DownLoadClick");
        Btn("FacebookButton", free.transform, free, "FaceboolClick");

        BuildFight(canvas);

        // The remaining objects stand alone, each holding one component and the few fields or
        // children it uses.
        Add<Text>("FpsText", canvas).gameObject.AddComponent<FpsTest>();
        Obj("Billboard").AddComponent<LookAtCamera>();
        GameObject picture = Obj("PictureAnimation");
        picture.AddComponent<SkinnedMeshRenderer>();
        picture.AddComponent<PictureAnimation>().anitexture = new[] { new Texture { name = "Frame0" }, new Texture { name = "Frame1" }, new Texture { name = "Frame2" } };
        GameObject idle = Obj("IdleModel");
        idle.AddComponent<Animation>();
        idle.AddComponent<PlayAnimation>().speed = 1.5f;
        GameObject colorLabel = Add<Text>("ColorLabel", canvas).gameObject;
        Add<Image>("Image", colorLabel.transform);
        colorLabel.AddComponent<ColorWatcher>();
        GameObject coin = Obj("Coin");
        // The coin sits at height 2 with a 0.5-unit trigger collider and DestroyOnCollison.
        coin.transform.position = new Vector3(0, 2, 0);
        Collider coinTrigger = coin.AddComponent<Collider>();
        coinTrigger.isTrigger = true;
        coinTrigger.size = new Vector3(0.5f, 0.5f, 0.5f);
        coin.AddComponent<DestroyOnCollison>();
        Obj("Gesture").AddComponent<GestureRecognition>();
    }

    /// <summary>
    /// Builds the fight mini-game under the canvas, inactive. It holds the round name, the launch
    /// image, three attack buttons, both sides' labels, launch points at local x -200 and 200, six
    /// hidden effects, the success and lost panels and the exit dialog.
    /// </summary>
    static void BuildFight(Transform canvas)
    {
        GameObject fightObj = Obj("FightMiniGame", canvas);
        fightObj.SetActive(false);
        FightMiniGame fight = fightObj.AddComponent<FightMiniGame>();
        Transform f = fightObj.transform;
        fight.RoundName = Label("RoundName", f);
        fight.Launch = Add<RawImage>("Launch", f);
        fight.iceButton = Btn("iceButton", f, fight, "IceFightClick");
        fight.fireButton = Btn("fireButton", f, fight, "FireFightClick");
        fight.lightningButton = Btn("lightningButton", f, fight, "LightningFightClick");
        fight.selfStruct = Side("Self", f);
        fight.opponentStruct = Side("Opponent", f);
        fight.selflaunchpoint = Obj("SelfLaunchPoint", f).transform;
        fight.selflaunchpoint.localPosition = new Vector3(-200, 0, 0);
        fight.opponentlaunchpoint = Obj("OpponentLaunchPoint", f).transform;
        fight.opponentlaunchpoint.localPosition = new Vector3(200, 0, 0);
        fight.IceEffect = Effect("IceEffect", f);
        fight.FireEffect = Effect("FireEffect", f);
        fight.LightningEffect = Effect("LightningEffect", f);
        fight.ReduceIceEffect = Effect("ReduceIceEffect", f);
        fight.ReduceFireEffect = Effect("ReduceFireEffect", f);
        fight.ReduceLightningEffect = Effect("ReduceLightningEffect", f);
        // Each reduce effect carries a -1 label, shown once its effect is active.
        foreach (Transform reduce in new[] { fight.ReduceIceEffect, fight.ReduceFireEffect, fight.ReduceLightningEffect }) Label("Text", reduce, "-1");
        fight.SuccessObj = Obj("SuccessPanel", f);
        Label("SuccessText", fight.SuccessObj.transform, "Success! +200");
        Btn("SuccessButton", fight.SuccessObj.transform, fight, "SuccessButtonClick");
        fight.LostObj = Obj("LostPanel", f);
        Label("LostText", fight.LostObj.transform, "Lost");
        Btn("LostButton", fight.LostObj.transform, fight, "LostButtonClick");
        fight.ExitObj = Obj("ExitDialog", f);
        // The exit dialog stays active but is hidden by zero scale rather than by SetActive.
        fight.ExitObj.transform.localScale = Vector3.zero;
        Btn("YesButton", fight.ExitObj.transform, fight, "EixtYes");
        Btn("CancelButton", fight.ExitObj.transform, fight, "ExitCancel");
        fight.ExitButton = Btn("ExitButton", f, fight, "ExitShow");
    }

    /// <summary>
    /// Builds one side's picture and five labels under an object named by side; both sides use the
    /// same label names, so their parent tells them apart in Screen paths.
    /// </summary>
    static FightMiniGame.Fightstruct Side(string side, Transform parent)
    {
        Transform t = Obj(side, parent).transform;
        return new FightMiniGame.Fightstruct
        {
            Pic = Add<RawImage>("Pic", t),
            Name = Label("Name", t),
            Property_life = Label("Life", t),
            Property_ice = Label("Ice", t),
            Property_fire = Label("Fire", t),
            Property_lightning = Label("Lightning", t),
        };
    }

    /// <summary>
    /// Returns the transform of a hidden object that carries an Image.
    /// </summary>
    static Transform Effect(string name, Transform parent)
    {
        GameObject effect = Obj(name, parent);
        effect.SetActive(false);
        effect.AddComponent<Image>();
        return effect.transform;
    }

    // One bag slot; KnapsackController copies it for each character and ball.
    static GameObject Slot()
    {
        GameObject slot = Host.Prefab("Slot");
        // The template stays inactive; Screen in Program lists only objects active in the
        // hierarchy.
        slot.SetActive(false);
        KnapsackItem item = slot.AddComponent<KnapsackItem>();
        Transform t = slot.transform;
        item.Pic = Add<RawImage>("Pic", t);
        // The slot picture also gets CheckTouchIn.
        item.Pic.gameObject.AddComponent<CheckTouchIn>();
        item.Name = Label("Name", t);
        item.Property_life = Label("Life", t);
        item.Property_ice = Label("Ice", t);
        item.Property_fire = Label("Fire", t);
        item.Property_lightning = Label("Lightning", t);
        item.EmptyObj = Obj("Empty", t);
        Label("BallText", item.EmptyObj.transform, "Ball");
        item.active = new Texture { name = "Active" };
        item.Inactive = new Texture { name = "Inactive" };
        item.lifeProcess = Label("LifeProcess", t);
        item.iceProcess = Label("IceProcess", t);
        item.fireProcess = Label("FireProcess", t);
        item.lightningProcess = Label("LightningProcess", t);
        item.Training = Btn("TrainButton", t, item, "TrainButtonEvent");
        // The train and use buttons each hold a child label named Text, told apart by their parent
        // in paths.
        item.TrainingText = Label("Text", item.Training.transform);
        item.Useing = Btn("UseButton", t, item, "UseButtonEvent");
        item.UsingingText = Label("Text", item.Useing.transform);
        item.TrainTime = Label("TrainTime", t);
        item.trainingAcc = Btn("TrainingAccButton", t, item, "TrainingAccClick");
        item.usingAcc = Btn("UsingAccButton", t, item, "UsingAccClick");
        return slot;
    }

    /// <summary>
    /// Builds one jump box with the shared mesh, an Animator, a 1 by 2 by 1 collider and a
    /// BoxTriggle of the given type, plus a TextMesh child named Label and an empty child named
    /// black_piece.
    /// </summary>
    static GameObject Box(string name, int type, Mesh mesh)
    {
        GameObject box = Host.Prefab(name);
        box.AddComponent<MeshFilter>().mesh = mesh;
        box.AddComponent<Animator>();
        box.AddComponent<Collider>().size = new Vector3(1, 2, 1);
        box.AddComponent<BoxTriggle>().boxType = (BoxTriggle.BoxType)type;
        Add<TextMesh>("Label", box.transform);
        Obj("black_piece", box.transform);
        return box;
    }

    /// <summary>
    /// Makes a clip with only a name and a length in seconds.
    /// </summary>
    static AudioClip Clip(string name, float length) { return new AudioClip { name = name, length = length }; }

    /// <summary>
    /// With no parent the object stays at the root, which is how Build creates top-level objects.
    /// </summary>
    static GameObject Obj(string name, Transform parent = null)
    {
        GameObject go = new GameObject(name);
        if (parent != null) go.transform.parent = parent;
        return go;
    }

    static T Add<T>(string name, Transform parent) where T : Component { return Obj(name, parent).AddComponent<T>(); }

    /// <summary>
    /// Text defaults to empty, and Screen skips empty texts, so such a label appears only once the
    /// game writes to it.
    /// </summary>
    static Text Label(string name, Transform parent, string text = "")
    {
        Text label = Add<Text>(name, parent);
        label.text = text;
        return label;
    }

    /// <summary>
    /// With a null target no listener is added; a non-null argument is registered along with the
    /// method name.
    /// </summary>
    static Button Btn(string name, Transform parent, Object target, string method, object argument = null)
    {
        Button button = Add<Button>(name, parent);
        if (target != null) button.onClick.AddPersistentListener(target, method, argument);
        return button;
    }

    // A price button: its label sits at "Image/Text", where DialogAcc writes the cost.
    static Button PriceBtn(string name, Transform parent, Object target, string method, int argument)
    {
        Button button = Btn(name, parent, target, method, argument);
        // The label path under the button is Image/Text.
        Label("Text", Obj("Image", button.transform).transform);
        return button;
    }

    static Toggle Tab(string name, ToggleGroup group, ShopScreenManager shop, bool on)
    {
        Toggle toggle = Add<Toggle>(name, group.transform);
        toggle.group = group;
        toggle.isOn = on;
        // Every change of the toggle's value calls PlayToggleSound on the shop with no argument.
        toggle.onValueChanged.AddPersistentListener(shop, "PlayToggleSound");
        return toggle;
    }
}
