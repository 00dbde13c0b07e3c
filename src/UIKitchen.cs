/*
 * The kitchen screen. Start builds the kitchen save from the current user and creates seven rooms
 * with ids 0 to 6. Choosing a recipe, collecting from a room and receiving food each change that
 * save and then call Save.
 */
using UnityEngine;
using PelviRio;
using System.Collections.Generic;
using PelviRio.DictionaryParser;

public class UIKitchen : MonoBehaviour
{
    public UserKitchen KitchenSave;

    [SerializeField]
    private UIKitchenRoom RoomPrefeb;

    [SerializeField]
    private UnityEngine.UI.GridLayoutGroup RoomGrid;

    private List<UIKitchenRoom> mRooms = new List<UIKitchenRoom>();

	void Start()
	{
        KitchenSave = new UserKitchen(UserStatusManager.Instance.GetCurrentUser());
        if (RoomPrefeb)
        {
            for (int i = 0; i < 7; ++i)
            {
                var room = Instantiate(RoomPrefeb);
                room.Kitchen = this;
                room.Id = i;
                room.transform.SetParent(RoomGrid.transform, false);
                mRooms.Add(room);
            }
        }
    }
    
	void Update ()
    {
	}

    public void OnRecipeSelected(GameDataFoodRecipe recipe)
    {
        if (GameFoodManager.Instance.CanCook(recipe))
        {
            // This fails when no free slot is left, which shows the unlock popup instead.
            if (KitchenSave.TryToAddRecipeIds(recipe.Id))
            {
                GameFoodManager.Instance.StartCooking(recipe);
                KitchenSave.TryToStartCooking(0);   // 直接從Runing Kitchen開始
                KitchenSave.Save();
            }
            else
            {
                UIPopupPanel.Show("Please unlock new blank!");
            }
        }
        else
        {
            UIPopupPanel.Show("You need more sources.");
        }
    }

    public void OnFoodRecieve()
    {
        // Ready food goes to the food manager first and is then cleared, so it is handed over
        // once.
        GameFoodManager.Instance.OnReceiveFood(KitchenSave.ReadyFood);
        KitchenSave.ResetReadyFood();
        KitchenSave.Save();
    }

    // false if store is full.
    public bool OnReceive(int roomId)
    {
        // When the store is full the room keeps cooking, and false tells the room to show its full
        // state.
        if (GameKitchenMain.Instance.CheckStoreIsFull())
        {
            return false;
        }

        // The recipe is read before EndCooking, so the target id and count added to ready food
        // come from the recipe the room held.
        var recipe = GameFoodManager.Instance.GetRecipe(KitchenSave.CurrentRecipe(roomId));
        KitchenSave.EndCooking(roomId);
        KitchenSave.AddReadyFood(recipe.Target.Id, recipe.Target.Count);
        KitchenSave.Save();
        return true;
    }
}
