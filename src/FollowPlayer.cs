/*
 * Keeps this object on the player's position every frame once SetTarget has been called, and shows
 * capture progress fed through SetCollectProcess. A full process reports success to GameController
 * and hides the progress object 0.5 s later, while ResetState hides it at once. Instance is
 * assigned in Start, so it is null before that first Start runs.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class FollowPlayer : MonoBehaviour
{
    public Text AddText;
    public Text AddIce;
    public Text AddFire;
    public Text AddLightning;
    public Text AddLife;
    public GameObject SnatchObj;
    public Image Process;

    PlayerController followTarget;
    bool HaveTarget;

    public bool isCollecttingState;

    public static FollowPlayer Instance;

    void Start()
    {
        Instance = this;
    }

    public void SetTarget(PlayerController target)
    {
        HaveTarget = true;
        followTarget = target;
    }

    void Update()
    {
        if (HaveTarget)
        {
            transform.position = followTarget.transform.position;
        }
    }

    public void ResetState()
    {
        StartCoroutine(hideAfterPlayerEffect(true));
    }

    /// <summary>
    /// process is the fill amount; any value of 1 or more counts as complete.
    /// </summary>
    public void SetCollectProcess(float process)
    {
        SnatchObj.SetActive(true);
        Process.fillAmount = process;
        if (process >= 1)//完成
        {
            GameController.Instance.CatchSuccess();
            StartCoroutine(hideAfterPlayerEffect(false));
        }
    }

    IEnumerator hideAfterPlayerEffect(bool immediately)
    {
        if (immediately)
        {
            SnatchObj.SetActive(false);
            yield return null;
        }
        else
        {
            yield return new WaitForSeconds(0.5f);
            SnatchObj.SetActive(false);
        }
    }
}
