/*
 * Every frame, fills the bar with the skill charge rate of monster 0 in the current puzzle scene,
 * and leaves the bar alone when there is no scene or monster.
 */
using PelviRio;
using UnityEngine;
using UnityEngine.UI;

public class UIMonsterCD : MonoBehaviour
{
    [SerializeField]
    private Image bar;

	protected int mMonsterId;

	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
        PuzzleSceneInstance currentScene = GameMain.Instance.GetScene();
        if (currentScene != null)
        {
            PuzzleMonster monster = GameMain.Instance.GetScene().GetMonster(0);
            if (monster != null)
            {
                bar.fillAmount = monster.GetSkillChargeRate();
            }
        }
	}
}
