/*
 * Every 0.2 seconds while the coroutine runs, sets the SkinnedMeshRenderer material's main texture
 * to a randomly chosen entry of anitexture.
 */
using UnityEngine;
using System.Collections;

public class PictureAnimation : MonoBehaviour {

    public Texture[] anitexture;

    void OnEnable() {
        StartCoroutine(setpic());								//协程函数
    }

    IEnumerator setpic() {
        while (true) {
            yield return new WaitForSeconds(0.2f);
            GetComponent<SkinnedMeshRenderer>().material.mainTexture = anitexture[Random.Range(0, anitexture.Length)];				//随机选取一张贴图
        }
    }
}
