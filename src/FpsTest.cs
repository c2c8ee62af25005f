/*
 * Shows a rough frame rate in the attached UI Text each frame, computed from the last frame's
 * delta time.
 */
using UnityEngine;

public class FpsTest : MonoBehaviour
{

	//记录帧数
	public int
		fps;

	//帧数的最小值
	public int
		minFps;

	//运行时占用的内存
	public float
		runtimeMemery;
	
	#region 绘制帧数

	void Update ()
	{

		//绘制帧数
		fps = (int)(1f / Time.deltaTime);

		// The raw rate is truncated and then bucketed. For example, a delta of 0.016s gives 62,
		// shown as 60, and 0.018s gives 55, shown as 50.
		if (fps > 55) {
			fps = 60;
		} else if (fps > 45) {
			fps = 50;
		} else if (fps > 35) {
			fps = 40;
		} else if (fps > 25) {
			fps = 30;
		} else if (fps > 15) {
			fps = 20;
		} else if (fps > 5) {
			fps = 15;
		} else {
			fps = 5;

		}

		GetComponent<UnityEngine.UI.Text> ().text = "frame:" + fps;
	}

	#endregion
}
