/*
 * Awake registers this object as the shared instance and keeps its AudioSource; PlaySound then
 * loads the clip for the requested type and plays it.
 */
using UnityEngine;

/// <summary>
/// Plays the interface sounds on this object's AudioSource.
/// </summary>
public class SoundController : MonoBehaviour {
	public enum SoundType
	{
		buttonSound,
	}

	public static SoundController Instance;
	public AudioClip buttonSound;
	private AudioSource audioSource;

	void Awake()
	{
		Instance = this;
		audioSource = GetComponent<AudioSource>();
	}

	public void PlaySound(SoundType type)
	{
		switch (type)
		{
			case SoundType.buttonSound:
				audioSource.clip = buttonSound;
				break;
		}
		// Playing restarts the clip from the beginning, and a type without a case plays whichever
		// clip was set last.
		audioSource.Play();
	}
}
