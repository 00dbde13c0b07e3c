/*
 * Shows a badge with the free lottery count, re-checked every second, and opens the lottery view
 * when its button is pressed.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class UIMapLottory : MonoBehaviour
{
	public GameObject NumberGroup;
	public Text Number;

	// Use this for initialization
	void Start () {
        StartCoroutine(UpdateNumber());
	}

	// Update is called once per frame
	void Update () {
		
	}

	public void PressLottoryButton()
	{
        // The tutorial check runs before the view opens.
        GameTutorialMain.Instance.CheckIsTutorialBtn(GameTutorialMain.TutorButtonType.EventTable);
		GameMenuMain.Instance.ShowLottoryView(true);
	}

	public IEnumerator UpdateNumber()
	{
        bool bShowNumber = GameLottoryManager.HaveFreeClawChance();
        NumberGroup.SetActive(bShowNumber);
        if (bShowNumber) {
            Number.text = "1"; // 免费抽奖轮数
        }
		yield return new WaitForSeconds(1);
        // Each pass starts a fresh coroutine instead of looping, so the one-second poll keeps
        // going while the object stays active.
        StartCoroutine(UpdateNumber());
	}
}
