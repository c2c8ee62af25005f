/*
 * Loads and keeps game-wide data: at Start it picks a table by version flag, builds one Character
 * per character row of ExcelRead.AtOpenExcel and reads the pickup and obstacle probabilities from
 * the same rows. It then loads coins, balls and ownership from PlayerPrefs. ReadAllCharacter has
 * to run before ReadCharacterData, because the latter walks GameCharacterList to split owned
 * characters (KnapsackList, with their saved stats) from the rest (LackCharacter). Coins, balls
 * and probabilities are static; everything else is reached through Instance. AddCharacterData,
 * SaveCharacterData, AddCoin and AddBall write each change straight back to PlayerPrefs, and the
 * two JSON helpers convert a Character to and from text with LitJson.
 */
using UnityEngine;
using System.Collections.Generic;
using LitJson;
using System.Text;

public class GameData : MonoBehaviour {
    /// <summary>
    /// Static so any script can read it without Instance; Start loads it from GameCoin, which is
    /// 1000 when unset, and AddCoin writes it back on every change.
    /// </summary>
    public static int CoinNum;
    /// <summary>
    /// Loaded from GameBall, which is 1 when unset, and written back by AddBall; KnapsackController
    /// makes one empty slot per ball.
    /// </summary>
    public static int BallNum;
    [HideInInspector]
    public int CharacterNum;
    [HideInInspector]
    public List<Character> KnapsackList;
    [HideInInspector]
    public List<Character> GameCharacterList;
    [HideInInspector]
    public List<int> LackCharacter;

    /// <summary>
    /// Set in Start, so it is null to any script that reads it before this Start has run.
    /// </summary>
    public static GameData Instance;
    // 概率
    public static float probability_Life;
    /// <summary>
    /// Like probability_Life, each field is parsed from column 21 of the row with its type name; if
    /// the table has no such row, the field keeps its earlier value, which is 0 on first load.
    /// </summary>
    public static float probability_ice;
    public static float probability_fire;
    public static float probability_lightning;

    // 障碍物概率
    public static float probability_iceGround;
    public static float probability_fireGround;
    public static float probability_LightningGround;
    public static float probability_Character;

    void Start() {
        Instance = this;

        // The first flag is checked first, so it wins if both are set; with neither set, only an
        // error is logged and Start still goes on to read.
        if (JumpJumpGameDefine.DragonBall_Version) {
            ExcelRead.OpenExcel("GameData_DragonBall");
        }else if (JumpJumpGameDefine.Pokemon_Version)
        {
            ExcelRead.OpenExcel("GameData");
        }
        else {
            Debug.LogError("need config project version");
        }


        // The lists are created before the two read methods fill them, and are rebuilt on every
        // Start.
        KnapsackList = new List<Character>();												//玩家背包内角色
        GameCharacterList = new List<Character>();											//游戏内所有角色数据
        LackCharacter = new List<int>();													//玩家尚未拥有的角色

        //对游戏内所有角色的数据进行初始化（属性数值、捕获所需经验）
        ReadAllCharacter();
        CharacterNum = PlayerPrefs.GetInt("GameCharacterNum", 0);
        CoinNum = ReadCoin();
        BallNum = ReadBall();
        // Must follow ReadAllCharacter, since it classifies the entries of GameCharacterList.
        ReadCharacterData();
    }

    //读取游戏内所有角色的数据
    public void ReadAllCharacter() {
        // Each row is an array of strings; column 1 holds the row type, which decides whether the
        // row becomes a character or supplies one probability.
        for (int i = 0; i < ExcelRead.AtOpenExcel.Length-1; i++) {

            if (ExcelRead.AtOpenExcel[i][1].Equals("obj_type_role"))
            {
                // The columns are not in field order: lightning is 8–9, fire 10–11 and ice 12–13;
                // the init gathering values are in 14–15 and the max values in 16–17, with life
                // before skill in each pair. A non-numeric cell makes int.Parse throw and stops
                // the load.
                Character tempc = new Character();
                tempc.ID = int.Parse(ExcelRead.AtOpenExcel[i][0]);
                tempc.Name = ExcelRead.AtOpenExcel[i][2];
                tempc.salePrice = int.Parse(ExcelRead.AtOpenExcel[i][5]);
                tempc.MinLifeNum = int.Parse(ExcelRead.AtOpenExcel[i][6]);
                tempc.MaxLifeNum = int.Parse(ExcelRead.AtOpenExcel[i][7]);
                tempc.MinIceNum = int.Parse(ExcelRead.AtOpenExcel[i][12]);
                tempc.MaxIceNum = int.Parse(ExcelRead.AtOpenExcel[i][13]);
                tempc.MinFireNum = int.Parse(ExcelRead.AtOpenExcel[i][10]);
                tempc.MaxFireNum = int.Parse(ExcelRead.AtOpenExcel[i][11]);
                tempc.MinLightningNum = int.Parse(ExcelRead.AtOpenExcel[i][8]);
                tempc.MaxLightningNum = int.Parse(ExcelRead.AtOpenExcel[i][9]);
                tempc.life_gathering_init = int.Parse(ExcelRead.AtOpenExcel[i][14]);
                tempc.life_gathering_max = int.Parse(ExcelRead.AtOpenExcel[i][16]);
                tempc.skill_gathering_init = int.Parse(ExcelRead.AtOpenExcel[i][15]);
                tempc.skill_gathering_max = int.Parse(ExcelRead.AtOpenExcel[i][17]);
                // Only the four minimums are passed; the current stats as they stand after this
                // call are the defaults ReadCharacterData falls back on.
                tempc.InitCharacter(tempc.MinLifeNum, tempc.MinIceNum, tempc.MinFireNum, tempc.MinLightningNum);


                GameCharacterList.Add(tempc);

            }

            // These are separate ifs rather than else-ifs, so each row is tested against every
            // type name, and a repeated type overwrites the earlier value (the later row wins).
            if (ExcelRead.AtOpenExcel[i][1].Equals("obj_type_hp")) {
                probability_Life = float.Parse( ExcelRead.AtOpenExcel[i][21]);
            }
            if (ExcelRead.AtOpenExcel[i][1].Equals("obj_type_ice")) {
                probability_ice = float.Parse(ExcelRead.AtOpenExcel[i][21]);
            }

            if (ExcelRead.AtOpenExcel[i][1].Equals("obj_type_fire")) {
                probability_fire = float.Parse(ExcelRead.AtOpenExcel[i][21]);
            }
            if (ExcelRead.AtOpenExcel[i][1].Equals("obj_type_flash")) {
                probability_lightning = float.Parse(ExcelRead.AtOpenExcel[i][21]);
            }

            if (ExcelRead.AtOpenExcel[i][1].Equals("obj_obstacle_ice")) {
                probability_iceGround =  float.Parse(ExcelRead.AtOpenExcel[i][21]);
            }
            if (ExcelRead.AtOpenExcel[i][1].Equals("obj_obstacle_fire")) {
                probability_fireGround = float.Parse(ExcelRead.AtOpenExcel[i][21]);
            }
            if (ExcelRead.AtOpenExcel[i][1].Equals("obj_obstacle_flash")) {
                probability_LightningGround =  float.Parse(ExcelRead.AtOpenExcel[i][21]);
            }
        }
    }

    //读取游戏币数量
    public int ReadCoin() {
        // A fresh install starts with 1000 coins.
        return PlayerPrefs.GetInt("GameCoin", 1000);
    }

    //读取道具球数量
    public int ReadBall() {
        return PlayerPrefs.GetInt("GameBall", 1);
    }

    //增加货币
    public static void AddCoin(int addcoin) {
        // A negative argument subtracts, with no floor at zero; the total is saved at once.
        CoinNum = CoinNum + addcoin;
        PlayerPrefs.SetInt("GameCoin", CoinNum);
    }

    //增加道具球
    public static void AddBall(int addball) {
        // KnapsackController.AddBall reads BallNum to size its panel, so it sees the new total
        // only if this runs first.
        BallNum = BallNum + addball;
        PlayerPrefs.SetInt("GameBall", BallNum);
    }

    public void InitKnapsack() {
        // Reads CharacterNum saved JSON strings, whose keys are numbered from 0, and appends each
        // parsed Character to KnapsackList.
        for (int i = 0; i < CharacterNum; i++) {
            string str = PlayerPrefs.GetString("Chararcter" + i, string.Empty);
            Character character = ParseCharacterSerializeData(str);
            KnapsackList.Add(character);
        }
    }

    public void InitGameCharacter() {
    }

    //读取游戏内角色数据
    //将玩家已拥有或者未拥有的角色分类
    public void ReadCharacterData() {
        for (int i = 0; i < GameCharacterList.Count; i++) {
            // The flag is 1 only after AddCharacterData; a missing key reads as 0, and the
            // character counts as lacking.
            if (PlayerPrefs.GetInt("CharacterID" + GameCharacterList[i].ID, 0) == 1) {
                Character tempc = GameCharacterList[i];
                // Saved stats override the record; when a key is missing, the value already on the
                // record is kept.
                tempc.LifeNum = PlayerPrefs.GetInt("CurLife" + tempc.ID, tempc.LifeNum);
                tempc.IceNum = PlayerPrefs.GetInt("CurIce" + tempc.ID, tempc.IceNum);
                tempc.FireNum = PlayerPrefs.GetInt("CurFire" + tempc.ID, tempc.FireNum);
                tempc.LightningNum = PlayerPrefs.GetInt("CurLightning" + tempc.ID, tempc.LightningNum);
                KnapsackList.Add(tempc);
            }
            else {
                // Stores i, not the ID.
                LackCharacter.Add(i);
            }
        }
    }

    //记录玩家拥有角色的属性数值
    public void SaveCharacterData(Character myCharacter) {
        // The caller must own a character with this ID, since the result of Find is used without a
        // check.
        Character character = KnapsackList.Find((Character t) => {
            return t.ID == myCharacter.ID;
        });
        character.LifeNum = myCharacter.LifeNum;
        character.IceNum = myCharacter.IceNum;
        character.FireNum = myCharacter.FireNum;
        character.LightningNum = myCharacter.LightningNum;
        // These keys are the ones ReadCharacterData reads on the next Start.
        PlayerPrefs.SetInt("CurLife" + myCharacter.ID, myCharacter.LifeNum);
        PlayerPrefs.SetInt("CurIce" + myCharacter.ID, myCharacter.IceNum);
        PlayerPrefs.SetInt("CurFire" + myCharacter.ID, myCharacter.FireNum);
        PlayerPrefs.SetInt("CurLightning" + myCharacter.ID, myCharacter.LightningNum);
    }

    public void AddCharacterData(Character newCharacter) {
        // The count, the ownership flag and the list change together. Nothing checks for a repeat,
        // so adding an owned ID again raises the count and adds a second list entry.
        CharacterNum++;
        PlayerPrefs.SetInt("GameCharacterNum", CharacterNum);
        PlayerPrefs.SetInt("CharacterID" + newCharacter.ID, 1);
        KnapsackList.Add(newCharacter);
        // The loop runs backwards so RemoveAt does not shift an unvisited entry. LackCharacter holds
        // positions in GameCharacterList, so each is compared by the ID found there.
        for (int i = LackCharacter.Count - 1; i >= 0; i--) {
            if (GameCharacterList[LackCharacter[i]].ID == newCharacter.ID) {
                LackCharacter.RemoveAt(i);
            }
        }
    }

    //将读取的Json数据转化为Character类
    public Character ParseCharacterSerializeData(string CharacterStr) {
        // Reads back exactly the 14 properties that CreateCharacterSerializeData writes. salePrice
        // and the gathering values are in neither, so a parsed Character keeps whatever new
        // Character() gives them.
        JsonData myJsonData = JsonMapper.ToObject(CharacterStr);
        Character temp = new Character();
        temp.ID = (int)myJsonData["ID"];
        temp.Name = (string)myJsonData["Name"];
        temp.MinLifeNum = (int)myJsonData["MinLifeNum"];
        temp.MaxLifeNum = (int)myJsonData["MaxLifeNum"];
        temp.LifeNum = (int)myJsonData["LifeNum"];
        temp.MinIceNum = (int)myJsonData["MinIceNum"];
        temp.MaxIceNum = (int)myJsonData["MaxIceNum"];
        temp.IceNum = (int)myJsonData["IceNum"];
        temp.MinFireNum = (int)myJsonData["MinFireNum"];
        temp.MaxFireNum = (int)myJsonData["MaxFireNum"];
        temp.FireNum = (int)myJsonData["FireNum"];
        temp.MinLightningNum = (int)myJsonData["MinLightningNum"];
        temp.MaxLightningNum = (int)myJsonData["MaxLightningNum"];
        temp.LightningNum = (int)myJsonData["LightningNum"];
        return temp;
    }

    //角色
    public string CreateCharacterSerializeData(Character myCharacter) {
        // Writes one flat JSON object into the StringBuilder; ParseCharacterSerializeData looks
        // properties up by name, so their order here is not significant.
        StringBuilder myStrBuilder = new StringBuilder();
        JsonWriter myJsonwriter = new JsonWriter(myStrBuilder);
        myJsonwriter.WriteObjectStart();
        myJsonwriter.WritePropertyName("ID");
        myJsonwriter.Write(myCharacter.ID);
        myJsonwriter.WritePropertyName("Name");
        myJsonwriter.Write(myCharacter.Name);
        myJsonwriter.WritePropertyName("MinLifeNum");
        myJsonwriter.Write(myCharacter.MinLifeNum);
        myJsonwriter.WritePropertyName("MaxLifeNum");
        myJsonwriter.Write(myCharacter.MaxLifeNum);
        myJsonwriter.WritePropertyName("LifeNum");
        myJsonwriter.Write(myCharacter.LifeNum);
        myJsonwriter.WritePropertyName("MinIceNum");
        myJsonwriter.Write(myCharacter.MinIceNum);
        myJsonwriter.WritePropertyName("MaxIceNum");
        myJsonwriter.Write(myCharacter.MaxIceNum);
        myJsonwriter.WritePropertyName("IceNum");
        myJsonwriter.Write(myCharacter.IceNum);
        myJsonwriter.WritePropertyName("MinFireNum");
        myJsonwriter.Write(myCharacter.MinFireNum);
        myJsonwriter.WritePropertyName("MaxFireNum");
        myJsonwriter.Write(myCharacter.MaxFireNum);
        myJsonwriter.WritePropertyName("FireNum");
        myJsonwriter.Write(myCharacter.FireNum);
        myJsonwriter.WritePropertyName("MinLightningNum");
        myJsonwriter.Write(myCharacter.MinLightningNum);
        myJsonwriter.WritePropertyName("MaxLightningNum");
        myJsonwriter.Write(myCharacter.MaxLightningNum);
        myJsonwriter.WritePropertyName("LightningNum");
        myJsonwriter.Write(myCharacter.LightningNum);
        myJsonwriter.WriteObjectEnd();
        return myStrBuilder.ToString();
    }
}
