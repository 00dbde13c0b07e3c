/*
 * Shows one of two images at a time. UpdateImage sets a normal sprite and hides the special image;
 * UpdateSpecialImage hides the normal image and sets a special sprite. When the special image is
 * null, only the normal image is toggled. The index must fall within the matching sprite list.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;

public class UIImageUpdate : MonoBehaviour
{
	public Image updateImage;
	public List<Sprite> updateSprites;
	public Image updateSpecialImage;
	public List<Sprite> updateSpecialSprites;

	// Use this for initialization
	void Start ()
    {
    }
	
	public void UpdateImage(int index)
	{
		updateImage.gameObject.SetActive(true);
		updateImage.sprite = updateSprites[index];

		if (updateSpecialImage != null)
		{
			updateSpecialImage.gameObject.SetActive(false);
		}
	}

	public void UpdateSpecialImage(int index)
	{
		updateImage.gameObject.SetActive(false);

		if (updateSpecialImage != null)
		{
			updateSpecialImage.gameObject.SetActive(true);
			updateSpecialImage.sprite = updateSpecialSprites[index];
		}
	}
}
