/*
 * Places the level image and label according to how many digits the level number has.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;


public class UILevelNumber : MonoBehaviour 
{
	public List<Vector2> ImagePositions;
	public List<Vector2> TextPositions;
	public Image 	LevelImage;
	public Text		LevelText;
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		
	}
	public void SetUpLevel(int level)
	{
		// Level 42 gives count 2, so index 1 of both position lists is used.
		int count = level.ToString().Length;
		LevelImage.GetComponent<RectTransform>().anchoredPosition = ImagePositions[count - 1];
		LevelText.GetComponent<RectTransform>().anchoredPosition = TextPositions[count - 1];
		LevelText.text = level.ToString();
	}
}
