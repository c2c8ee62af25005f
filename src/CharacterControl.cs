/*
 * Each init call pulses the child Animator's "fall" bool to true for 0.1 seconds through the wait
 * coroutine.
 */
using UnityEngine;
using System.Collections;

public class CharacterControl : MonoBehaviour
{
	public void init ()
	{
		GetComponentInChildren<Animator> ().SetBool ("fall", true);
		StartCoroutine (wait ());

	}

	IEnumerator wait ()
	{
		yield return new WaitForSeconds (0.1f);
		GetComponentInChildren<Animator> ().SetBool ("fall", false);

	}
}
