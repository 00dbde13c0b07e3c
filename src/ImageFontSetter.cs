/*
 * Draws a non-negative integer with digit sprites. Values under 100 use the two-image group when
 * that group has entries, and all other values use the three-image group. The group not in use is
 * hidden.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class ImageFontSetter : MonoBehaviour
{
	public List<Image> TwoDigitGroup = new List<Image>();
	public List<Image> ThreeDigitGroup = new List<Image>();
	public List<Sprite> FontSprites = new List<Sprite>();
	public bool Padding = true;
	// Use this for initialization
	void Start()
	{

	}

	public void SetNumber(int count)
	{
		// Negative values are shown as 0.
		if (count < 0)
			count = 0;
		if (count < 100 && TwoDigitGroup.Count != 0)
		{
			int i = 100;
			bool padding = Padding;
			// Digits are taken from the most significant down by dividing by 10, then 1. For
			// example, 7 gives a 0 sprite and then a 7 sprite. While padding is false, which
			// covers leading zeros when Padding is off, the digit's parent is hidden; the ones
			// digit always sets padding to true, so it always shows.
			for (int j = 0; j < 2; j++)
			{
				i /= 10;
				int a = count / i;
				if (a > 0 || i == 1)
					padding = true;

				TwoDigitGroup[j].sprite = FontSprites[a];
				count -= i * a;
				TwoDigitGroup[j].gameObject.SetActive(true);
				TwoDigitGroup[j].transform.parent.gameObject.SetActive(padding);
			}
			for (int j = 0; j < ThreeDigitGroup.Count; j++)
			{
				ThreeDigitGroup[j].gameObject.SetActive(false);
			}
		}
		else
		{
			// Same scheme with divisors 100, 10 and 1. For example, 45 with Padding off hides the
			// leading 0 and shows 4 and 5.
			int i = 1000;
			bool padding = Padding;
			for (int j = 0; j < 3; j++)
			{
				i /= 10;
				int a = count / i;
				if (a > 0 || i == 1)
					padding = true;

				ThreeDigitGroup[j].sprite = FontSprites[a];
				count -= i * a;
				ThreeDigitGroup[j].gameObject.SetActive(true);
				ThreeDigitGroup[j].transform.parent.gameObject.SetActive(padding);
			}
			for (int j = 0; j < TwoDigitGroup.Count; j++)
			{
				TwoDigitGroup[j].gameObject.SetActive(false);
			}
		}


	}
}
