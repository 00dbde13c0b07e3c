/*
 * Kitchen scene controller, reached through a lazily found scene instance. It switches between the
 * recipe list, the kitchen view and other scenes, computes the storage cap from game values and
 * the unlock count, and places a help bubble that toggles on and off.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class GameKitchenMain : MonoBehaviourEx
{
	private static GameKitchenMain sSelf = null;
	public static GameKitchenMain Instance
	{
		get
		{
			if (sSelf == null)
			{
				sSelf = FindObjectOfType<GameKitchenMain>();
			}
			return sSelf;
		}
	}

	public int StoreNum { set; get; }

	public const int KitchenRoomCount = 7;
	public const int CanCookRoomId = 0;
	[System.NonSerialized] public UIKitchen ActiveKitchen;

	public UIRecipeList RecipeListUI;

	public GameObject KitchenView;

	private void Awake()
	{

	}

	public Transform recipeHelp;
	
	public void GoToRecipeListUI()
	{
		RecipeListUI.Show(ActiveKitchen.KitchenSave);
	}

	public void GoToKitchenView()
	{
		KitchenView.SetActive(true); 
	}
	
	public void GoToMainMenu()
	{
		UILoadLevelManager.LoadMainMenu(true, null);
	}

	public void GoToQuest()
	{
		UILoadLevelManager.LoadQuest(true);
	}

	/// <summary>
	/// Full once StoreNum reaches the cap, so being equal to the cap already counts as full.
	/// </summary>
	public bool CheckStoreIsFull()
	{
		return StoreNum >= GetNowStoreLimit();
	}

	public int GetNowStoreLimit()
	{
		int originStoreLimit = GameValueManager.Instance.GetValue(31).Value;
		int posEachStore = GameValueManager.Instance.GetValue(32).Value;
		int _unlockTimes = UserStatusManager.Instance.GetKitchenStoreUnlockTimes();
		
		// Value 32 plus value 31 per unlock; with 10 and 5 and two unlocks the cap is 20.
		return (posEachStore + originStoreLimit * _unlockTimes);
	}

	public void ShowRecipeHelp(Transform t, string desc)
	{
		recipeHelp.gameObject.SetActive(!recipeHelp.gameObject.activeSelf);
		recipeHelp.transform.position = t.position;
		
		// Past the left edge the bubble is mirrored about Y, and the text's world rotation is
		// reset so it still reads forward.
		if(recipeHelp.transform.localPosition.x < -90)
		{
			recipeHelp.transform.localEulerAngles = new Vector3(0, 180, 0);
			recipeHelp.GetComponentInChildren<Text>().transform.eulerAngles = Vector3.zero;
		}
		else
		{
			recipeHelp.transform.eulerAngles = Vector3.zero;
			recipeHelp.GetComponentInChildren<Text>().transform.eulerAngles = Vector3.zero;
		}

		UIUtility.SetText(recipeHelp, desc);
	}



}
