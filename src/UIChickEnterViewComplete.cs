/*
 * Completed-state screen for the event. Setup shows the day marker for the days left, using the
 * same rule as UIChickEnterView, plus the plural letter; closing it from the puzzle main scene
 * loads the loading screen.
 */
using System.Collections.Generic;
using PelviRio;
using UnityEngine;

public class UIChickEnterViewComplete : UIMoveAnimationView
{
    public List<GameObject> days;
    public GameObject letterS;

    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }

    public void Setup()
    {
        int leftDay = GameUtility.GetEventLeftDays();
        for (int i = 0; i < days.Count; i++)
        {
            days[i].SetActive(i + 1 == leftDay);
        }
        letterS.SetActive(leftDay > 1);
    }

    public override void PostClose()
    {
        base.PostClose();
        if (UnityScene.GetCurrentScene().CurrentSceneType == UnityScene.SceneType.GamePuzzleMain)
        {
            UILoadLevelManager.LoadLoading(true, GameMain.Instance.FaderLayer);
        }
    }
}
