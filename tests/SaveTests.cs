/*
 * Checks the character sheet that GameData loads at Start, the keeping of coins, balls and owned
 * characters across a second Start, a serialize-and-parse round trip of one Character, and
 * ExcelRead outside the sheet's bounds. The save test depends on calling Start twice. Changes made
 * through GameData's add and save methods during the first run must be visible after the second
 * Start loads again.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class SaveTests : GameTest
{
    [Fact]
    public void SheetLoadsAndSavedDataIsThereOnTheNextRun()
    {
        Start();
        GameData data = GameData.Instance;
        // The sheet yields four characters in order, so Frost is at index 1.
        Assert.Equal(new[] { "Ember", "Frost", "Volt", "Stone" }, data.GameCharacterList.Select(c => c.Name));
        Character frost = data.GameCharacterList[1];
        Assert.Equal((1, 5, 1, 4, 1, 3, 1, 3), (frost.LifeNum, frost.MaxLifeNum, frost.IceNum, frost.MaxIceNum, frost.FireNum, frost.MaxFireNum, frost.LightningNum, frost.MaxLightningNum));
        Assert.Equal((1, 1, 2, 2, 120), (frost.life_gathering_init, frost.skill_gathering_init, frost.life_gathering_max, frost.skill_gathering_max, frost.salePrice));
        Assert.Equal((0.3f, 0.2f, 0.05f), (GameData.probability_Life, GameData.probability_ice, GameData.probability_LightningGround));
        // A fresh start has 1000 coins and 1 ball, and all four character indices are listed as
        // lacking.
        Assert.Equal((1000, 1), (GameData.CoinNum, GameData.BallNum));
        Assert.Equal(new[] { 0, 1, 2, 3 }, data.LackCharacter);

        // 1000 - 300 = 700 coins and 1 + 2 = 3 balls. Adding Frost removes index 1 from
        // LackCharacter, and its IceNum of 3 is saved.
        GameData.AddCoin(-300);
        GameData.AddBall(2);
        data.AddCharacterData(frost);
        Assert.Equal(new[] { 0, 2, 3 }, data.LackCharacter);
        frost.IceNum = 3;
        data.SaveCharacterData(frost);

        // After the second Start, the knapsack holds only Frost with IceNum 3, and the coin label
        // shows "700".
        Start();
        Assert.Equal((700, 3), (GameData.CoinNum, GameData.BallNum));
        Character saved = GameData.Instance.KnapsackList.Single();
        Assert.Equal(("Frost", 3), (saved.Name, saved.IceNum));
        Assert.Equal(new[] { 0, 2, 3 }, GameData.Instance.LackCharacter);
        Assert.Equal("700", Text("Canvas/CoinText"));
    }

    [Fact]
    public void CharacterJsonRoundTripKeepsEveryWrittenField()
    {
        Start();
        Character c = GameData.Instance.GameCharacterList[2];
        // LifeNum is changed to 5, so a value other than the sheet's must survive. The two
        // assertions compare fourteen fields of the original and the parsed copy.
        c.LifeNum = 5;
        Character back = GameData.Instance.ParseCharacterSerializeData(GameData.Instance.CreateCharacterSerializeData(c));
        Assert.Equal(
            (c.ID, c.Name, c.MinLifeNum, c.MaxLifeNum, c.LifeNum, c.MinIceNum, c.MaxIceNum, c.IceNum),
            (back.ID, back.Name, back.MinLifeNum, back.MaxLifeNum, back.LifeNum, back.MinIceNum, back.MaxIceNum, back.IceNum));
        Assert.Equal(
            (c.MinFireNum, c.MaxFireNum, c.FireNum, c.MinLightningNum, c.MaxLightningNum, c.LightningNum),
            (back.MinFireNum, back.MaxFireNum, back.FireNum, back.MinLightningNum, back.MaxLightningNum, back.LightningNum));
    }

    [Fact]
    public void ReadExcelGivesEmptyOutsideTheSheet()
    {
        Start();
        // (2, 3) reads "Volt". Pushing either argument past the sheet, as in (22, 3) or (0, 99),
        // gives an empty string instead of failing.
        Assert.Equal("Volt", ExcelRead.ReadExcel(2, 3));
        Assert.Equal("", ExcelRead.ReadExcel(22, 3));
        Assert.Equal("", ExcelRead.ReadExcel(0, 99));
    }
}
