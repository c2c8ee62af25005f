/*
 * Drives the bag, training, boost dialog, capture and shop screens through GameTest's Start and
 * Run commands. After each step it checks shown texts, saved PlayerPrefs, coin counts and object
 * positions. Slots and Ember read the scene that Start builds, so they are only valid after Start.
 * The ownership and stat values in the assertions come from the PlayerPrefs each test passes to
 * Start.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class BagTests : GameTest
{
    /// <summary>
    /// Keeps only KnapsackItems that are active in the hierarchy, so slots on hidden objects are
    /// left out. Tests index the result by position, so they rely on the order Host.SceneObjects
    /// returns.
    /// </summary>
    static KnapsackItem[] Slots()
    {
        return Host.SceneObjects.Select(g => g.GetComponent<KnapsackItem>()).Where(i => i != null && i.gameObject.activeInHierarchy).ToArray();
    }

    /// <summary>
    /// Each test that reads this owns CharacterID0 from Start, so entry 0 is that character.
    /// </summary>
    static Character Ember { get { return GameData.Instance.KnapsackList[0]; } }

    [Fact]
    public void BagShowsOwnedAndBallSlotsUseSwitchesModelAndDragTurnsIt()
    {
        // Owning characters 0 and 2 plus one ball gives three slots: two owned characters and one
        // empty slot.
        Start(("GameCharacterNum", 2), ("CharacterID0", 1), ("CharacterID2", 1), ("GameBall", 1));
        KnapsackItem[] slots = Slots();
        Assert.Equal(3, slots.Length);
        // With three slots, Content's height is expected to be 395 * 2 + 20 = 810.
        Assert.Equal(395 * 2 + 20, Find("Content").GetComponent<RectTransform>().sizeDelta.y);
        Assert.Equal(new[] { "Ember", "3/4", "1/2", "2/3", "1/2", "Using" },
            new[] { slots[0].Name, slots[0].Property_life, slots[0].Property_ice, slots[0].Property_fire, slots[0].Property_lightning, slots[0].UsingingText }.Select(t => t.text));
        Assert.Equal(("Volt", "Use"), (slots[1].Name.text, slots[1].UsingingText.text));
        Assert.True(slots[2].EmptyObj.activeSelf);

        // Volt, slots[1] with ID 2, becomes the character in use. The saved use id, both slot
        // labels and the active player model all switch together.
        Run("click UseButton#2");
        Assert.Equal(2, PlayerPrefs.GetInt("GameCharacterUseId", 0));
        Assert.Equal(("Use", "Using"), (slots[0].UsingingText.text, slots[1].UsingingText.text));
        Assert.True(Find("Player2").activeSelf && !Find("Player0").activeSelf);

        // The drag only counts after the pointer enters and goes down on Pic. A 30-unit horizontal
        // mouse move then turns the shown model by 30 degrees of y, checked to 3 decimals.
        Run("click BagButton", "wait 0.7", "pointer Pic enter", "pointer Pic down", "press", "mouse 30 0", "release");
        Assert.Equal(30, GameController.Instance.CharacterRotate[0].transform.localEulerAngles.y, 3);
        // This second drag has no new pointer down on Pic, so the angle stays at 30.
        Run("press", "mouse 60 0", "release");
        Assert.Equal(30, GameController.Instance.CharacterRotate[0].transform.localEulerAngles.y, 3);
    }

    [Fact]
    public void TrainingAddsAPointEachIntervalSavesItAndStopsAtFull()
    {
        StartOwningEmber();
        KnapsackItem slot = Slots()[0];
        // Half of the 60-second interval has passed: 30 seconds shows 50%, and no point has been
        // added yet.
        Run("click TrainButton", "wait 30");
        Assert.Equal(("Training", "00:00:30", "50%"), (slot.TrainingText.text, slot.TrainTime.text, slot.lifeProcess.text));
        // CharacterState is false while training runs and is true again once every stat is full.
        Assert.False(GameController.Instance.CharacterState);
        Assert.Equal("3/4", slot.Property_life.text);
        Run("wait 31");
        // At 61 seconds each stat gains one point, and that point fills it. Life 3/4 becomes 4/4,
        // and the new value is saved under CurLife0.
        Assert.Equal(new[] { "4/4", "2/2", "3/3", "2/2" }, new[] { slot.Property_life, slot.Property_ice, slot.Property_fire, slot.Property_lightning }.Select(t => t.text));
        Assert.Equal(4, PlayerPrefs.GetInt("CurLife0", 0));
        Assert.Equal("Full", slot.TrainingText.text);
        Assert.False(slot.Training.interactable || slot.TrainTime.gameObject.activeSelf);
        Assert.True(GameController.Instance.CharacterState);
    }

    [Fact]
    public void ProgressCountsFromTheLastPointGained()
    {
        Start(("GameCharacterNum", 1), ("CharacterID1", 1));
        Run("click TrainButton", "wait 180");
        // After 180 seconds, life shows 2/5 with 50% progress. So the percentage counts from the
        // last point gained, not from when training began.
        Assert.Equal(("2/5", "50%"), (Slots()[0].Property_life.text, Slots()[0].lifeProcess.text));
    }

    [Fact]
    public void BoostDialogPaysCoinsToDoubleTrainingOrAddAStatPoint()
    {
        StartOwningEmber();
        KnapsackItem slot = Slots()[0];
        Run("click TrainButton", "click TrainingAccButton");
        // The second training boost is labelled 100 coins, and the purchase takes 1000 down to
        // 900.
        Assert.Equal("100", Text("Canvas/DialogAcc/TrainingPage/TrainingBuyButton2/Image/Text"));
        Run("click TrainingBuyButton2");
        Assert.Equal(("900", 900), (Text("Canvas/CoinText"), GameData.CoinNum));
        Assert.True(slot.trainingAccDouble[2] && !slot.trainingAccDouble[0]);
        // Only the bought boost is locked: both its coin and ad buttons turn off, while index 0
        // stays available.
        Assert.False(Find("TrainingBuyButton2").GetComponent<Button>().interactable || Find("TrainingADButton2").GetComponent<Button>().interactable);
        Assert.True(Find("TrainingBuyButton0").GetComponent<Button>().interactable);
        Assert.Equal("Don't leave the game during training!", Text("Canvas/TipsText"));

        Run("click DialogBackButton", "click UsingAccButton", "click UsingBuyButton0");
        // A life point costs 100 coins (900 to 800). The second press is refused because life is
        // at its maximum of 4, so no coins are taken.
        Assert.Equal((4, 800), (Ember.LifeNum, GameData.CoinNum));
        Run("click UsingBuyButton0");
        Assert.Equal((4, 800), (Ember.LifeNum, GameData.CoinNum));
        Assert.Equal("The current property is full!", Text("Canvas/TipsText"));
        // The slot text keeps the old value until ShowScreen 0 redraws the bag.
        Assert.Equal("3/4", slot.Property_life.text);
        Run("call ShopScreenManager.ShowScreen 0");
        Assert.Equal("4/4", slot.Property_life.text);
    }

    [Fact]
    public void TooFewCoinsCloseTheDialogAndOpenTheGemTab()
    {
        Start(("GameCharacterNum", 1), ("CharacterID0", 1), ("GameCoin", 50));
        // 50 coins is not enough, so the dialog closes and the gem tab opens. Nothing is spent and
        // ice stays at 1.
        Run("click UsingAccButton", "click UsingBuyButton1");
        Assert.False(Find("DialogAcc").activeSelf);
        Assert.True(Component<ShopScreenManager>().ToggleGem.isOn && !Component<ShopScreenManager>().ToggleBag.isOn);
        Assert.Equal((50, 1), (GameData.CoinNum, Ember.IceNum));
    }

    [Fact]
    public void RewardedAdsBoostForFree()
    {
        StartOwningEmber();
        // Init has to run before the ad buttons can grant their boost.
        Run("call TelnebexAdsHelper.Init", "click TrainButton", "click TrainingAccButton", "click TrainingADButton1");
        Assert.True(Slots()[0].trainingAccDouble[1]);
        Run("click DialogBackButton", "click UsingAccButton", "click UsingADButton3");
        // The ad adds a lightning point (1 to 2) and leaves the 1000 coins untouched.
        Assert.Equal((2, 1000), (Ember.LightningNum, GameData.CoinNum));
    }

    [Fact]
    public void CaptureAtAFullBarPutsALackingCharacterInTheBallSlot()
    {
        Start();
        // A half-full bar shows Snatch and fills Process to 0.5, but catches nothing.
        Run("call FollowPlayer.SetCollectProcess 0.5");
        Assert.True(Find("Snatch").activeSelf);
        Assert.Equal(0.5f, Find("Process").GetComponent<Image>().fillAmount);
        Assert.Empty(GameData.Instance.KnapsackList);
        // A full bar catches one character. It is removed from LackCharacter, leaving 3, and its
        // CharacterID flag is saved as 1.
        Run("call FollowPlayer.SetCollectProcess 1");
        Character caught = GameData.Instance.KnapsackList.Single();
        Assert.DoesNotContain(caught.ID, GameData.Instance.LackCharacter);
        Assert.Equal(3, GameData.Instance.LackCharacter.Count);
        Assert.Equal((0, "0", 1), (GameData.BallNum, Text("Canvas/BallText"), PlayerPrefs.GetInt("CharacterID" + caught.ID, 0)));
        Assert.Equal(caught.Name, Slots().Single().Name.text);
        Assert.Equal(Jump.Instance.Character.transform.position, Find("FollowPlayer").transform.position);
        // Snatch is still shown at 0.4 seconds after the catch and is hidden by 0.6 seconds.
        Run("wait 0.4");
        Assert.True(Find("Snatch").activeSelf);
        Run("wait 0.2");
        Assert.False(Find("Snatch").activeSelf);
        // ResetState hides Snatch even when a partial process has just shown it.
        Run("call FollowPlayer.SetCollectProcess 0.2", "call FollowPlayer.ResetState");
        Assert.False(Find("Snatch").activeSelf);
    }

    [Fact]
    public void ShopSlidesInOnATabAndBackSlidesItOutToTheStartScreen()
    {
        Start();
        ShopScreenManager shop = Component<ShopScreenManager>();
        // Choosing tab 1 turns on the shop toggle and plays the button sound, which
        // Commands.Screen reports under "SoundController sound".
        Run("click StartButton", "call ShopScreenManager.ShowScreen 1");
        Assert.True(shop.ToggleShop.isOn && !shop.ToggleBag.isOn);
        Assert.Equal("button", Commands.Screen()["SoundController sound"]);
        Assert.True(shop.ModelShow.activeSelf);
        // Mid-slide, the toggle group lies strictly between 0 and 720, while the bag panel waits
        // at 720.
        Assert.InRange(shop.ToggleGroup.transform.localPosition.x, 0.1f, 719);
        Assert.Equal(720, shop.BagPanel.transform.localPosition.x);
        Run("wait 1");
        // After one second every panel rests at x 0 and the back button at y -560.
        Assert.Equal(new float[] { 0, 0, 0, 0, -560 }, new[] { shop.ToggleGroup.transform.localPosition.x, shop.BagPanel.transform.localPosition.x,
            shop.ShopPanel.transform.localPosition.x, shop.GemPanel.transform.localPosition.x, shop.BtnBack.transform.localPosition.y });
        // Showing the tab that is already open plays no sound.
        Run("wait 0.3", "call ShopScreenManager.ShowScreen 1");
        Assert.False(Commands.Screen().ContainsKey("SoundController sound"));

        Run("wait 0.6", "click ShopBackButton", "wait 0.2");
        // Back slides every panel out to x 720 and the back button down to y -700, then returns to
        // the start screen.
        Assert.Equal(new float[] { 720, 720, 720, 720, -700 }, new[] { shop.ToggleGroup.transform.localPosition.x, shop.BagPanel.transform.localPosition.x,
            shop.ShopPanel.transform.localPosition.x, shop.GemPanel.transform.localPosition.x, shop.BtnBack.transform.localPosition.y });
        Assert.False(shop.ModelShow.activeSelf);
        Assert.True(Find("GameStartUI").activeSelf);
    }
}
