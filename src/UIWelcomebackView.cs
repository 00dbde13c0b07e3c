/*
 * Fills a popup with reward amounts, one slot per reward index.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;
using DG.Tweening;

public class UIWelcomebackView : UIMoveAnimationView {
    public List<GameObject> rewards;
    public List<Text> numbers;

	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
	}

    /// <summary>
    /// Positive amounts show their slot with x and the amount, adding h from index 3 on, e.g. 2 at
    /// index 3 shows x2h; other slots are hidden. Both lists need at least reward.Count entries.
    /// </summary>
    public void Setup(List<int> reward)
    {
        for(int i=0; i< reward.Count;i++)
        {
            if(reward[i] > 0)
            {
                rewards[i].SetActive(true);
                if(i < 3)
                {
                    numbers[i].text = "x" + reward[i].ToString();
                }
                else
                {
                    numbers[i].text = "x" + reward[i].ToString() + "h";
                }
            }
            else
            {
                rewards[i].SetActive(false);
            }
        }
    }
}
