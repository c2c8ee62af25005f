/*
 * Turns raw input into gesture flags and deltas that other scripts read from the public fields: a
 * tap (isHit, hitPos), a drag (deltaMove) and a two-finger pinch (deltaDistance, isScale). On
 * Android it reads Input touches. On every other platform it emulates one finger with the left
 * mouse button and never sets isScale. The private last-position fields carry state across frames,
 * so each Update measures movement against where the finger was on the previous frame, while
 * isPossibleHit tracks whether a press is still small enough to count as a tap.
 */
using UnityEngine;

public class GestureRecognition : MonoBehaviour {
    //单指触碰移动位置（x,y）
    public Vector2 deltaMove;		
    //双指触碰移动距离
    public float deltaDistance;
	//单击
    public bool isHit;			
	//移动
    public bool isMove;				
	//放缩
    public bool isScale;	
	//进入判定范围
    public bool isEnter;
	//断开判定范围
    public bool isUp;
	//单击起始位置
    public Vector2 beganPos;
	//单击结束位置
    public Vector2 endPos;
	//单击位置
    public Vector2 hitPos;
	//第一指触碰移动位置（x,y）
    private Vector2 deltaMove1;
	//第二指触碰移动位置（x,y）
    private Vector2 deltaMove2;
	//触碰之间距离
    private float distance;

    /// <summary>
    /// True from press until the pointer moves past the threshold; a tap is reported only if it is
    /// still true at release.
    /// </summary>
    private bool isPossibleHit;

    private Touch touch0;
    private Vector2 touch0Pos;
    private Touch touch1;
    private Vector2 touch1Pos;

    void Update() {
        if (Application.platform == RuntimePlatform.Android) {
            if (Input.touchCount > 0) {			
                // Read before the count check, because both the one-finger and the two-finger
                // branch use it.
                touch0 = Input.GetTouch(0);		
                // deltaMove is this frame's movement, so a finger that holds still reports none.
                deltaMove = Vector2.zero;
                if (Input.touchCount == 1) {							
					//第一指触碰（单击事件）
                    if (touch0.phase == TouchPhase.Began) {				
                        touch0Pos = touch0.position;
                        isPossibleHit = true;
                        beganPos = touch0Pos;
                        isMove = true;
                        isEnter = true;
                    }
					//第一指进行移动
                    else if (touch0.phase == TouchPhase.Moved) {	
                        // This is the movement since the previous Began or Moved frame, because
                        // touch0Pos is then moved to the current position.
                        deltaMove = touch0.position - touch0Pos;
                        touch0Pos = touch0.position;
                        // A squared magnitude over 5 is more than about 2.24 pixels in one frame:
                        // a move of (2,2) gives 8 and cancels the tap, while (1,2) gives 5 and
                        // does not.
                        if (isPossibleHit && deltaMove.sqrMagnitude > 5) {
                            isPossibleHit = false;
                            isMove = true;
                        }
                    }
					//第一指停止碰触
                    else if (touch0.phase == TouchPhase.Ended) {		
                        if (isPossibleHit) {
                            isPossibleHit = false;
                            endPos = touch0.position;
                            // Start and end are compared directly, so drifting more than 5 pixels
                            // through several small moves still rejects the tap; isEnter is
                            // cleared only when a tap is reported.
                            if (Vector2.Distance(beganPos, endPos) <= 5) {
                                isHit = true;                
                                hitPos = beganPos;
                                isEnter = false;
                            }
                        }
                        isMove = false;
                        deltaMove = Vector2.zero;
                    }
                }
                else if (Input.touchCount > 1) {						

                    // A second finger cancels any tap still flagged.
                    isHit = false;

                    touch1 = Input.GetTouch(1);
					//开始触碰
                    if (touch0.phase == TouchPhase.Began) {				
                        touch0Pos = touch0.position;
                        beganPos = touch0Pos;
                        isEnter = true;
                    }
                    if (touch1.phase == TouchPhase.Began) {				
                        touch1Pos = touch1.position;
                        isEnter = true;
                    }
					//触碰中
                    if (touch0.phase == TouchPhase.Moved || touch1.phase == TouchPhase.Moved) {	

                        // distance uses the positions stored last frame, so deltaDistance is this
                        // frame's change in the gap: fingers 100 apart before and 110 now give
                        // +10, and pinching in gives a negative value.
                        distance = Vector2.Distance(touch0Pos, touch1Pos);					
						//计算大小变化值
                        deltaDistance = Vector2.Distance(touch0.position, touch1.position) - distance;	


                        deltaMove1 = touch0.position - touch0Pos;
                        deltaMove2 = touch1.position - touch1Pos;
                        touch0Pos = touch0.position;
                        touch1Pos = touch1.position;
						
						//计算移动值
                        if (deltaMove1.sqrMagnitude >= 0.01 || deltaMove2.sqrMagnitude >= 0.01) {	
                            deltaMove = deltaMove1;    
                        }

						//进入缩放
                        if (Mathf.Abs(deltaDistance) >= 0.1) {										
                            // isScale stays true until a finger ends or all fingers lift; it is
                            // not cleared when the gap stops changing.
                            isScale = true;
                        }
                    }
					//结束触碰
                    else if (touch0.phase == TouchPhase.Ended || touch1.phase == TouchPhase.Ended) {										
                        isMove = false;
                        isScale = false;
                        isEnter = false;
                        deltaMove = Vector2.zero;
                    }
                    // The finger left holds index 0 from the next frame on.
                    if (touch0.phase == TouchPhase.Ended) {
                        touch0Pos = touch1.position;
                    }
                }
            }
            else if (isHit || isPossibleHit || isMove || isScale || isEnter) {
                isHit = false;
                isPossibleHit = false;
                isMove = false;
                isScale = false;
                isEnter = false;
                deltaMove = Vector2.zero;
            }
        }
        else {

            // On the mouse path a tap is reported for exactly one frame, since the next Update
            // clears it first.
            if (isHit) {
                isHit = false;
            }
            
			//单击开始
            if (Input.GetMouseButtonDown(0)) {										
                touch0Pos = new Vector2(Input.mousePosition.x, Input.mousePosition.y);
                isPossibleHit = true;
                beganPos = touch0Pos;
                isMove = true;
                isEnter = true;
            }
			//持续单击
            else if (Input.GetMouseButton(0)) {										
                // While the button is held, this is the movement since the last frame.
                deltaMove = new Vector2(Input.mousePosition.x - touch0Pos.x, Input.mousePosition.y - touch0Pos.y);
                touch0Pos = new Vector2(Input.mousePosition.x, Input.mousePosition.y);
                // Any movement of 0.1 pixel or more cancels the tap, a much tighter limit than the
                // touch threshold.
                if (isPossibleHit && deltaMove.sqrMagnitude >= 0.01f) {
                    isPossibleHit = false;
                    isMove = true;
                }
            }
			//单击结束
            else if (Input.GetMouseButtonUp(0)) {										
                if (isPossibleHit) {
                    isPossibleHit = false;
                    // mousePosition has z 0, and beganPos converts with z 0, so this is the 2D
                    // distance.
                    if (Vector3.Distance(Input.mousePosition, beganPos) <= 0.1f) {
                        isHit = true;                
                        hitPos = beganPos;
                    }
                }
                isEnter = false;
                isMove = false;
                isScale = false;

                deltaMove = Vector2.zero;
            }
        }
    }
}
