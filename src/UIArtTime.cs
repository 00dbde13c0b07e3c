/*
 * Appends an hh:mm:ss clock to numbersGrid without clearing it first. Each part under 10 gets a
 * leading zero digit, so 9, 5 and 30 give 09:05:30.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIArtTime : UIArtNumbers {

	public Sprite colon;

	public void ShowTime(int hours, int minites, int seconds) {
		if (hours < 10) {
			AddNumber(0);
		}
		AddNumbers(hours);
		AddColon();
		if (minites < 10) {
			AddNumber(0);
		}
		AddNumbers(minites);
		AddColon();
		if (seconds < 10) {
			AddNumber(0);
		}
		AddNumbers(seconds);
	}

	protected void AddColon() {
		GameObject num = new GameObject("colon ");
		Image image = num.AddComponent<Image>();
		image.sprite = colon;
		image.transform.SetParent(numbersGrid, false);
	}

}
