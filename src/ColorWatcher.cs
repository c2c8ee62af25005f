using UnityEngine;
using UnityEngine.UI;

public class ColorWatcher : MonoBehaviour
{
	private Color lastColor;
	private Color lastColor2;

	private Text img;
	private Image img2;

	void Start ()
	{
		img = GetComponent<Text> ();
		// The child Image may be absent, so every use of img2 is null-checked.
		img2 = GetComponentInChildren<Image> ();
		lastColor = img.color;
		if (img2 != null) {
			lastColor2 = img2.color;
		}
	}

	void LateUpdate ()
	{
		if (img.color != lastColor) {
			lastColor = img.color;
			// Assigning a default colour and then the stored one makes each detected colour change
			// be set twice.
			this.img.color = new Color ();
			this.img.color = lastColor;
		}

		if (img2 != null && img2.color != lastColor2) {
			lastColor2 = img2.color;
			this.img2.color = new Color ();
			this.img2.color = lastColor2;
		}

	} 
}
