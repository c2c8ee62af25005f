/*
 * Tracks pointer state for this UI element: a press on it sets onpress, the pointer entering it
 * sets istouching, and any left-button release clears both.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class CheckTouchIn : MonoBehaviour, IPointerDownHandler,IPointerEnterHandler{

	public bool istouching;//判断是否长按 点击进入弹出阈值图标
	public bool onpress=false;//判断长按还是点击

	public void OnPointerDown(PointerEventData eventData)
	{
		onpress=true;
	}

	public void OnPointerEnter(PointerEventData eventData)
	{
		istouching=true;
	}



	void Start(){

	}



	void Update(){
		//松开鼠标按键
		if(Input.GetMouseButtonUp(0))
		{
			istouching=false;
			onpress=false;
		}
	}
}
