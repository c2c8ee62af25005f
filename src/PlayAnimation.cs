/*
 * Waits a random 3 to 8 seconds, sets the Idle state's speed from speed, then calls
 * Animation.Play(), which plays the default clip, and repeats indefinitely.
 */
using UnityEngine;
using System.Collections;

public class PlayAnimation : MonoBehaviour {

    public float speed = 1;

    // Use this for initialization
    void Start() {

    }

    void OnEnable() {
        StartCoroutine(WaitToPlayAni());
    }

    //协程函数 随机播放动画
    IEnumerator WaitToPlayAni() {
        while (true) {
            float time = Random.Range(3f,8f);
            yield return new WaitForSeconds(time);
            GetComponent<Animation>()["Idle"].speed = speed;
            GetComponent<Animation>().Play();
        }
    }

}
