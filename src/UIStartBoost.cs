using UnityEngine;
using PelviRio;
using UnityEngine.UI;

public class UIStartBoost : MonoBehaviour {

    public int ItemId;

	// Use this for initialization
	void Start () {
		GetComponent<UIItem>().SetItem(ItemId);
	}
	
	// Update is called once per frame
	void Update () {
		
	}

    /// <summary>
    /// Tells the tutorial that the boost button was pressed.
    /// </summary>
    public void OnBoosterSelected()
    {
        GameTutorialMain.Instance.CheckIsTutorialBtn(TutorialButtonType.BT_BOOST);
    }
}
