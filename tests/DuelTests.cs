/*
 * Plays FightMiniGame duels between characters made by Fighter, whose stats all have a maximum of
 * 5. Each test advances the test clock and checks round labels, which element buttons are enabled,
 * coin payouts and the result panels. Show must run after Start, and its 0.05-second wait sets up
 * the first round before any assertion.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class DuelTests : GameTest
{
    FightMiniGame fight;

    /// <summary>
    /// Builds an unsaved character, so only stat changes on the player's own character show up in
    /// PlayerPrefs.
    /// </summary>
    static Character Fighter(int life, int ice, int fire, int lightning)
    {
        return new Character { Name = "Fighter", LifeNum = life, MaxLifeNum = 5, IceNum = ice, MaxIceNum = 5, FireNum = fire, MaxFireNum = 5, LightningNum = lightning, MaxLightningNum = 5 };
    }

    /// <summary>
    /// Stores the duel component in fight for the assertions that follow.
    /// </summary>
    void Show(Character self, Character opponent)
    {
        fight = Component<FightMiniGame>();
        fight.Show(self, opponent);
        Run("wait 0.05");
    }

    [Fact]
    public void WinningPays200AndSavesThePlayersCharacter()
    {
        StartOwningEmber();
        Character ember = GameData.Instance.KnapsackList[0];
        // The opponent has no ice and 1 life, so Ember's single ice charge wins. That pays 200
        // coins (1000 to 1200) and saves Ember's spent ice as 0 under CurIce0.
        Show(ember, Fighter(1, 0, 1, 1));
        Assert.Equal("My Round", fight.RoundName.text);
        Assert.True(fight.iceButton.interactable && fight.fireButton.interactable && fight.lightningButton.interactable);
        Run("click iceButton");
        // All element buttons lock as soon as one is chosen, until the next round.
        Assert.False(fight.iceButton.interactable || fight.fireButton.interactable);
        Run("wait 0.75");
        Assert.Equal("Success! +200", Text("Canvas/FightMiniGame/SuccessPanel/SuccessText"));
        Assert.Equal((1200, "1200"), (GameData.CoinNum, Text("Canvas/CoinText")));
        Assert.Equal((0, 0), (ember.IceNum, PlayerPrefs.GetInt("CurIce0", -1)));
        Run("click SuccessButton", "wait 0.1");
        Assert.False(fight.gameObject.activeSelf);
    }

    [Fact]
    public void TheOpponentAnswersWithAnElementItHasAndAHitWithoutChargeCostsALife()
    {
        StartOwningEmber();
        Character self = Fighter(2, 1, 0, 1), opponent = Fighter(3, 2, 0, 0);
        Show(self, opponent);
        // A side with no fire charge gets its fire button disabled.
        Assert.False(fight.fireButton.interactable);
        Run("click iceButton", "wait 0.75");
        // By 0.75 seconds the opponent has spent one ice charge (2 to 1) and lost no life.
        Assert.Equal((0, 1, 3), (self.IceNum, opponent.IceNum, opponent.LifeNum));
        Assert.Equal("Opponent Round", fight.RoundName.text);
        Run("wait 1.2");
        // The opponent's ice hit lands on a side with no ice left, costing a life (2 to 1). Only
        // lightning can still be chosen.
        Assert.Equal((0, 1, 0), (self.IceNum, self.LifeNum, opponent.IceNum));
        Assert.Equal("My Round", fight.RoundName.text);
        Assert.True(fight.lightningButton.interactable && !fight.iceButton.interactable);
        Assert.False(fight.LostObj.activeSelf || fight.SuccessObj.activeSelf);
    }

    [Fact]
    public void NeitherSideWithAChargeLoses()
    {
        StartOwningEmber();
        Show(Fighter(1, 0, 0, 0), Fighter(1, 0, 0, 0));
        // Neither side has a charge, so the duel ends lost within a second and no coins are paid.
        Run("wait 1");
        Assert.Equal("Lost", Text("Canvas/FightMiniGame/LostPanel/LostText"));
        Assert.Equal(1000, GameData.CoinNum);
    }

    [Fact]
    public void ExitCancelGoesBackAndExitYesGivesUp()
    {
        StartOwningEmber();
        Show(Fighter(3, 1, 1, 1), Fighter(3, 1, 1, 1));
        // The exit dialog scales to 1 by 0.3 seconds and Cancel scales it back to 0.
        Run("click ExitButton", "wait 0.3");
        Assert.Equal(1, fight.ExitObj.transform.localScale.x);
        Run("click CancelButton", "wait 0.2");
        Assert.Equal(0, fight.ExitObj.transform.localScale.x);
        Assert.True(fight.ExitButton.interactable && !fight.LostObj.activeSelf);
        Run("click ExitButton", "click YesButton");
        Assert.True(fight.LostObj.activeSelf);
        Assert.Equal(1000, GameData.CoinNum);
        Run("click LostButton", "wait 0.1");
        // A new duel after giving up has its exit button enabled again.
        Show(Fighter(3, 1, 1, 1), Fighter(3, 1, 1, 1));
        Assert.True(fight.ExitButton.interactable);
    }

    [Fact]
    public void ADuelAfterTheOpponentsWinningHitStillWaitsForTheOpponentsTurn()
    {
        StartOwningEmber();
        Show(Fighter(1, 1, 0, 0), Fighter(3, 0, 0, 1));
        // The first duel ends lost when the opponent's lightning meets a side with no lightning.
        Run("click iceButton", "wait 2");
        Assert.True(fight.LostObj.activeSelf);
        Run("click LostButton", "wait 0.1");
        Character self = Fighter(3, 1, 1, 1);
        Show(self, Fighter(3, 0, 0, 1));
        // In the next duel, the turn after the player's move still goes to the opponent. The
        // player's lightning is spent before My Round returns.
        Run("click iceButton", "wait 0.75");
        Assert.Equal("Opponent Round", fight.RoundName.text);
        Assert.False(fight.fireButton.interactable);
        Run("wait 1.2");
        Assert.Equal((0, "My Round"), (self.LightningNum, fight.RoundName.text));
    }
}
