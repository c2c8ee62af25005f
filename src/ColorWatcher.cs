/*
 * Each LateUpdate compares the Text's color, and the child Image's color if there is one, with the
 * last seen value. When a color has changed, it is reapplied.
 */
using UnityEngine;
using UnityEngine.UI;

public class ColorWatcher : MonoBehaviour
{
	private Color lastTextColor;
	private Color lastImageColor;

	private Text text;
	private Image image;

	void Start ()
	{
		text = GetComponent<Text> ();
		// The child Image may be absent, so every use of image is null-checked.
		image = GetComponentInChildren<Image> ();
		lastTextColor = text.color;
		if (image != null) {
			lastImageColor = image.color;
		}
	}

	void LateUpdate ()
	{
		if (text.color != lastTextColor) {
			lastTextColor = text.color;
			// Writing a blank color before the new one makes each assignment a real change, so the
			// graphic gets marked for redraw.
			this.text.color = new Color ();
			this.text.color = lastTextColor;
		}

		if (image != null && image.color != lastImageColor) {
			lastImageColor = image.color;
			this.image.color = new Color ();
			this.image.color = lastImageColor;
		}

	} 
}
