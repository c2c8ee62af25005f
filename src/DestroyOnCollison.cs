using UnityEngine;
using System.Collections;

public class DestroyOnCollison : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
		
	void OnTriggerEnter (Collider other) 
	{
		//If the Gameobject we collide with has a tag of "Player," then do the following
		if(other.gameObject.tag.Equals("Player"))
		{
			// The 0.1s wait lets the contact register before the object is removed.
			StartCoroutine(WaitToDestroy());

		}
	}

	IEnumerator WaitToDestroy()
	{
		yield return new WaitForSeconds(0.1f);
	 	Destroy(gameObject);
	}
}
