using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

/// <summary>
/// Ties the round, the save data and the bag together: score, coin and ball labels, tips, the
/// capture of a new character and the player model in use.
/// </summary>
public class GameController : MonoBehaviour {
	public static GameController Instance;

	public Text CoinText;
	public Text BallText;
	public Text TipsText;
	// One display model per character ID, and the player models under the jumping character.
	public Rotate[] CharacterRotate;
	public GameObject[] PlayerModels;
	public DialogAcc DiaC;
	// False while the character in use is training.
	[HideInInspector]
	public bool CharacterState = true;

	// The round's charge flag under the name the blocks read.
	public bool DidCharge {
		get { return Jump.Instance.PressState; }
	}

	void Awake()
	{
		Instance = this;
	}

	void Start()
	{
		UpdateBallAndCoin();
		SwitchPlayer();
	}

	// playSound also plays the arrive sound; callers with a sound of their own pass false.
	public void UpdateScore(int score, bool playSound)
	{
		if (playSound)
		{
			Jump.Instance.PlaySound(Jump.SoundType.ARRIVE);
		}
		Jump.Instance.AddScore(score);
	}

	public void UpdateBallAndCoin()
	{
		CoinText.text = GameData.CoinNum.ToString();
		BallText.text = GameData.BallNum.ToString();
	}

	public void ShowTips(string tips)
	{
		TipsText.text = tips;
		TipsText.gameObject.SetActive(true);
	}

	// Puts one character the player lacks into an empty ball slot and uses up that ball.
	public void CatchSuccess()
	{
		List<int> lack = GameData.Instance.LackCharacter;
		Character character = GameData.Instance.GameCharacterList[lack[Random.Range(0, lack.Count)]];
		// The bag first: with no empty slot it throws before anything is saved.
		KnapsackController.Instance.AddCharacter(character);
		GameData.Instance.AddCharacterData(character);
		GameData.AddBall(-1);
		UpdateBallAndCoin();
	}

	public void SaveData(Character character)
	{
		GameData.Instance.SaveCharacterData(character);
	}

	public void SwitchPlayer()
	{
		int id = PlayerPrefs.GetInt("GameCharacterUseId", 0);
		for (int i = 0; i < PlayerModels.Length; i++)
		{
			PlayerModels[i].SetActive(i == id);
		}
	}

	public void SetGameResume()
	{
		Jump.Instance.enabled = true;
	}

	public void ShowBackUI()
	{
		Jump.Instance.GameStartUI.SetActive(true);
	}
}
