/*
 * Slides a three-tab screen for bag, shop and gem in and out with DOTween, and registers itself as
 * the static Instance in Start. ShowScreen turns on the chosen tab and runs the Show coroutine,
 * which refreshes the knapsack, activates the model view and slides the controls in. HideScreen
 * stops that coroutine and any running tweens before sliding everything off, and it hides the
 * model once the tab strip has finished moving.
 */
using UnityEngine;
using System.Collections;
using DG.Tweening;
using UnityEngine.UI;

public class ShopScreenManager : MonoBehaviour
{
	public GameController GameC;
	public SoundController SoundC;
	public GameObject ToggleGroup;
	public Toggle ToggleBag;
	public Toggle ToggleShop;
	public Toggle ToggleGem;
	public GameObject BagPanel;
	public GameObject ShopPanel;
	public GameObject GemPanel;
	public GameObject BtnBack;
	bool isActive=false;
	int toggleindex;
	Coroutine showCoroutine;

	public GameObject ModelShow;
	public static ShopScreenManager Instance;
	
	Vector2 deltaMove;
	Vector2 touch0Pos;
	bool StartSlider = false;
	
	// Use this for initialization
	void Start ()
	{
		Instance = this;
	}
	
	// Update is called once per frame
	void Update ()
	{				
	}

	public void PlayToggleSound (bool play)
	{
		if (play) {
			SoundC.PlaySound (SoundController.SoundType.buttonSound);
		}
	}
	
	public void ShowScreen (int index)
	{
		toggleindex = index;
		if(toggleindex==0)
		ToggleBag.isOn = true;
		if(toggleindex==1)
		ToggleShop.isOn = true;
		if(toggleindex==2)
		ToggleGem.isOn = true;
		
		// Keeping the handle lets HideScreen stop the coroutine before its delayed panel tweens
		// start.
		showCoroutine = StartCoroutine (Show ());
		isActive = true;
	}

	public void HideScreen ()
	{
		if (showCoroutine != null) {
			StopCoroutine (showCoroutine);
			showCoroutine = null;
		}
		// Show tweens still running are stopped, so they cannot slide anything back in.
		ToggleGroup.transform.DOKill ();
		BagPanel.transform.DOKill ();
		GemPanel.transform.DOKill ();
		ShopPanel.transform.DOKill ();
		BtnBack.transform.DOKill ();
		// Only the tab strip's tween carries the callback, so ModelShow is hidden once, 0.1 s
		// after HideScreen.
		ToggleGroup.transform.DOLocalMoveX (720f, 0.1f).SetEase (Ease.OutQuint).OnComplete (
			SetScreenInactive);
		BagPanel.transform.DOLocalMoveX (720f, 0.1f).SetEase (Ease.OutQuint);
		GemPanel.transform.DOLocalMoveX (720f, 0.1f).SetEase (Ease.OutQuint);
		ShopPanel.transform.DOLocalMoveX (720f, 0.1f).SetEase (Ease.OutQuint);
		BtnBack.transform.DOLocalMoveY (-700, 0.1f).SetEase (Ease.OutQuint);
		isActive = false;
	}

	void SetScreenInactive ()
	{
		ModelShow.SetActive (false);
	}
	
	IEnumerator Show(){
		KnapsackController.Instance.UpdateProperty();
		ModelShow.SetActive (true);
		gameObject.SetActive(true);
		ToggleGroup.transform.DOLocalMoveX (0f, 0.5f).SetEase (Ease.OutQuint);
		BtnBack.transform.DOLocalMoveY (-560f, 0.5f).SetEase (Ease.OutQuint);
		// The panels start 0.1 s after the tab strip and back button, which staggers the entrance.
		yield return new WaitForSeconds(0.1f);
		
		BagPanel.transform.DOLocalMoveX (0f, 0.5f).SetEase (Ease.OutQuint);
		GemPanel.transform.DOLocalMoveX (0f, 0.5f).SetEase (Ease.OutQuint);
		ShopPanel.transform.DOLocalMoveX (0f, 0.5f).SetEase (Ease.OutQuint);
	}
	
	public void BackClick ()
	{
		SoundC.PlaySound (SoundController.SoundType.buttonSound);
		HideScreen ();
		
		GameC.ShowBackUI ();
	}
}
