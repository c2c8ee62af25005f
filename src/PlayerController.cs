using UnityEngine;

/// <summary>
/// Sits on the jumping character and hands it to the capture marker to follow.
/// </summary>
public class PlayerController : MonoBehaviour {
	void Start()
	{
		FollowPlayer.Instance.SetTarget(this);
	}
}
