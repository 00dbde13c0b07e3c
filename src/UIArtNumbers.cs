/*
 * Builds an integer out of digit sprites. ShowNumbers clears numbersGrid, then AddNumbers recurses
 * on num / 10, so digits are appended most significant first, each as a new Image child.
 */
using UnityEngine;
using System.Collections.Generic;
using PelviRio;
using UnityEngine.UI;

public class UIArtNumbers : MonoBehaviourEx {
	public Transform numbersGrid;
	public List<Sprite> numbers;
	// Use this for initialization
	void Start () {
		if (numbers.Count < 10) {
			GameDebug.LogError("Please check the pictures of number!");
		}
	}

	public void ShowNumbers(int num) {
		numbersGrid.KillChildren();
		AddNumbers(num);
	}

	protected void AddNumbers(int num) {
		if (num >= 10) {
			AddNumbers(num / 10);
		}
		// A negative num adds no children.
		if (num >= 0) {
			int shw = num % 10;
			AddNumber(shw);
		}
	}

	protected void AddNumber(int index) {
		GameObject num = new GameObject("Num " + index);
		Image image = num.AddComponent<Image>();
		image.sprite = numbers[index];
		image.transform.SetParent(numbersGrid, false);
	}
}
