/*
 * A debug panel that lets testers change the local player state directly: add or remove items and
 * currencies, change level progress, stars, stamina, purchase records and language, delete saves,
 * and send network test requests. ShowPanel creates one instance from a prefab, keeps it across
 * scene loads and runs Init, which fills the item dropdown; later calls just reactivate it. UI
 * callbacks such as the Input* and DropDown* handlers write into requestData and itemData, and the
 * On* buttons then read those structs, so a value must be entered before its button is pressed.
 * Most actions call the user manager singletons, and some raise events so other views refresh.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using PelviRio;
using I2.Loc;
using Facebook.Unity;

public class CheatPanelMain : MonoBehaviour
{
    /// <summary>
    /// Cached panel reference, set by ShowPanel or by the first lookup in Instance; ShowPanel and
    /// ClosePanel read it directly.
    /// </summary>
    private static CheatPanelMain sSelf;

    public Dropdown cmdTypeDropdown;
    public Dropdown itemDropdown;
    public GameObject playingGroup;
    public bool showAllItems = false;

    public List<InputField> UDIDInputs = new List<InputField>();

    private NetworkCmdUnitTest unitTest;
    [Header("Fields for game play")]

    
    public InputField LevelInput;
    public InputField SpecialLevelInput;
    public InputField StarInput;
    public InputField TeamInput;
    public InputField IAPInput;
    public InputField PackInput;

    /// <summary>
    /// Filled field by field by InputUDID, InputFriendUDID, InputLevelId, InputScore and
    /// DropDownChangeType, then passed whole to the unit test helper by OnSendRequest.
    /// </summary>
    public RequestStruct requestData;
    /// <summary>
    /// Item id and count used by OnAddItem; the id comes from the item dropdown and the count from
    /// InputItemCount, starting at 5000 after Init.
    /// </summary>
    public ItemStruct itemData;

    [System.Serializable]
    public struct RequestStruct
    {
        public string UDID;
        public string friendUDID;
        public int levelId;
        public int score;
        public CmdType cmdType;
    }

    [System.Serializable]
    public struct ItemStruct
    {
        public int id;
        public int count;
    }

    /// <summary>
    /// Item ids in the same order as the dropdown options, so a dropdown index can be turned back
    /// into an id.
    /// </summary>
    private List<int> itemIds = new List<int>();

    /// <summary>
    /// Returns the cached panel, or searches the scene if the cache is empty or its object was
    /// destroyed, since Unity's == null covers both cases; FindObjectOfType skips inactive objects,
    /// so a closed panel is found only through the cache.
    /// </summary>
    public static CheatPanelMain Instance
    {
        get
        {
            if (sSelf == null)
            {
                sSelf = FindObjectOfType<CheatPanelMain>();
            }

            return sSelf;
        }
    }

    // Use this for initialization
    void Start()
    {

    }

    public void Toggle()
    {
        if (gameObject.activeSelf)
        {
            gameObject.SetActive(false);
        }
        else
        {
            gameObject.SetActive(true);
        }
    }

    /// <summary>
    /// Runs once, right after ShowPanel instantiates the prefab; it expects a NetworkCmdUnitTest on
    /// the same object and the item manager already loaded.
    /// </summary>
    private void Init()
    {
        unitTest = GetComponent<NetworkCmdUnitTest>();

        itemDropdown.ClearOptions();

        // The options list below is built by walking this same list, so dropdown index i matches
        // itemIds[i]; each option shows that item's Desc.
        itemIds.AddRange(GameItemManager.Instance.ItemDic.Keys);
        List<string> strList = new List<string>(itemIds.Count);
        foreach (int key in itemIds)
        {
            GameDataItem item = GameItemManager.Instance.GetItem(key);
            strList.Add(item.Desc);
        }

        itemDropdown.AddOptions(strList);

        itemData.count = 5000;
    }

    void Update()
    {

    }

    /// <summary>
    /// Creates the panel only when none exists; if Instance finds one already in the scene, the
    /// else branch just shows it and Init is not called.
    /// </summary>
    public static void ShowPanel(GameObject prefab)
    {
        if (Instance == null)
        {
            GameObject go = GameObject.Instantiate(prefab);
            sSelf = go.GetComponent<CheatPanelMain>();
            // Keeps the panel alive across scene loads so its inputs and state survive.
            DontDestroyOnLoad(Instance.gameObject);
            sSelf.Init();
        }
        else
        {
            sSelf.gameObject.SetActive(true);
        }
    }

    /// <summary>
    /// Only hides the panel; it stays cached, so a later ShowPanel reactivates it instead of
    /// building a new one. Unity's bool conversion makes the check false for a destroyed object.
    /// </summary>
    public static void ClosePanel()
    {
        if (sSelf)
        {
            sSelf.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Shows the first child, which holds the panel contents, and enables the in-game buttons only
    /// when a GameMain exists, since those handlers call GameMain.Instance without a null check;
    /// passing false skips buttons on inactive children.
    /// </summary>
    public void Show()
    {
        transform.GetChild(0).gameObject.SetActive(true);
        Button[] btns = playingGroup.GetComponentsInChildren<Button>(false);
        foreach (Button btn in btns)
        {
            btn.interactable = (GameMain.Instance != null);
        }
    }

    public void Hidden()
    {
        transform.GetChild(0).gameObject.SetActive(false);
    }

    /// <summary>
    /// Removes each listed save entry through ES2, then clears Unity's download cache; data that
    /// managers have already loaded into memory is not touched here.
    /// </summary>
    public void DeleteData()
    {
        ES2.Delete(UserItem.SaveName);
        ES2.Delete(UserKitchen.SaveName);
        ES2.Delete(UserRecipe.SaveName);
        ES2.Delete(UserStatus.SaveName);
        ES2.Delete(UserRandomTask.SaveName);
        ES2.Delete(UserLevelData.SaveName);
        ES2.Delete(UserAlly.SaveName);
        ES2.Delete(UserSocial.SaveName);
        ES2.Delete(UserShop.SaveName);
        ES2.Delete(UserCacheData.SaveName);
        ES2.Delete(UserProfiles.SaveName);

        Caching.CleanCache();
    }

    public void InputUDID(string ID)
    {
        requestData.UDID = ID;
    }

    public void InputFriendUDID(string ID)
    {
        requestData.friendUDID = ID;
    }

    /// <summary>
    /// Text that does not parse leaves the previous levelId unchanged instead of writing zero;
    /// InputScore and InputItemCount follow the same rule.
    /// </summary>
    public void InputLevelId(string ID)
    {
        int i = 0;
        if (int.TryParse(ID, out i))
        {
            requestData.levelId = i;
        }
    }

    public void InputScore(string scr)
    {
        int i = 0;
        if (int.TryParse(scr, out i))
        {
            requestData.score = i;
        }
    }

    public void InputItemCount(string count)
    {
        int i = 0;
        if (int.TryParse(count, out i))
        {
            itemData.count = i;
        }
    }

    /// <summary>
    /// Casts the dropdown index straight to CmdType, so the dropdown's option order must match the
    /// enum's values.
    /// </summary>
    public void DropDownChangeType(int index)
    {
        requestData.cmdType = ((CmdType)index);
    }

    public void DropDownChangeItemID(int index)
    {
        // Relies on the index-to-id pairing built in Init; an index outside itemIds throws.
        itemData.id = itemIds[index];
    }

    /// <summary>
    /// Reads only the first field in UDIDInputs.
    /// </summary>
    public void OnSetUDID()
    {
        unitTest.SetUDID(UDIDInputs[0].text);
    }

    public void OnSendRequest()
    {
        unitTest.SendRequest(requestData);
    }

    public void OnShowAllItem()
    {
        showAllItems = !showAllItems;
    }

    public void OnAddItem()
    {
        UserItemManager.Instance.AddItem(itemData.id, itemData.count);
        GameDebug.Log("Debug", string.Empty, "Add item " + itemData.id + "  " + itemData.count);
    }

    public void OnAddSteps()
    {
		GameMain.Instance.Level.AddLimitCounter(GameMain.LimitType.Move, -5);
    }

    public void OnAddScores()
    {
		GameMain.Instance.Level.AddScore(5000);
    }

    public void OnEndGame(bool b)
    {
        GameMain.Instance.Level.EndGame(b);
    }

    public void OnSwitchABBundle()
    {
        long ab = UserStatusManager.Instance.GetABTestId();
        // Swaps the A/B test id between 1 and 2: 3 - 1 gives 2 and 3 - 2 gives 1.
        UserStatusManager.Instance.SetABTestId(3 - ab);

    }

    public void OnIAP_10()
    {

    }

    public void OnIAP_100()
    {

    }

    public void OnIAP_Test1()
    {

    }

    public void OnIAP_Test2()
    {

    }

    public void OnIAP_Test3()
    {

    }

    public void OnIAP_Test4()
    {

    }

    public void SetEnglish()
    {
        LocalizationManager.CurrentLanguage = "English (United States)";
    }

    public void SetChinese()
    {
        LocalizationManager.CurrentLanguage = "Chinese (Simplified)";
    }

    public void SetFrench()
    {
        LocalizationManager.CurrentLanguage = "French (Standard)";
    }

    public void SetGerman()
    {
        LocalizationManager.CurrentLanguage = "German (Standard)";
    }

    public void SetSpanish()
    {
        LocalizationManager.CurrentLanguage = "Spanish (Spain)";
    }

    public void SetRussia()
    {
        LocalizationManager.CurrentLanguage = "Russian (Russia)";
    }

    public void Logout()
    {
        FB.LogOut();
    }

    public void EmptyDiamond()
    {
        // Removes the whole current count, then raises ResourceUpdateEvent so resource displays
        // refresh; EmptyGold and EmptySkinCoins follow the same pattern.
        int count = UserItemManager.Instance.GetCount(ITEM_TYPE.ITEM_DIAMOND);
        UserItemManager.Instance.TryRemoveItem(ITEM_TYPE.ITEM_DIAMOND, count);
        CitrusEventManager.instance.Raise(new ResourceUpdateEvent());
    }

    public void EmptyGold()
    {
        int count = UserItemManager.Instance.GetCount(ITEM_TYPE.ITEM_GOLD);
        UserItemManager.Instance.TryRemoveItem(ITEM_TYPE.ITEM_GOLD, count);
        CitrusEventManager.instance.Raise(new ResourceUpdateEvent());
    }

    public void EmptyStamina()
    {
        int count = UserItemManager.Instance.GetCount(ITEM_TYPE.ITEM_STAMINA);
        UserItemManager.Instance.TryRemoveItem(ITEM_TYPE.ITEM_STAMINA, count);
        // Besides removing the stamina, stores the current unbiased UTC time as the stamina
        // timestamp, clears unlimited stamina and resets notifications.
        long ticks = UnbiasedTime.Instance.UtcNow().Ticks;
        UserStatusManager.Instance.SetStaminaTicks(ticks);
        UserStatusManager.Instance.SetUnlimitedStaminaTicks(0);
        Singleton<NotificationUtility>.Instance.ResetAllNotification();
    }

    public void GetAllSkin()
    {
        // Grants one of each listed item id, then sets the new-skin status flag; RemoveAllSkin
        // removes one of each of the same ids.
        UserItemManager.Instance.AddItem(1010, 1);
        UserItemManager.Instance.AddItem(1020, 1);
        UserItemManager.Instance.AddItem(1030, 1);
        UserItemManager.Instance.AddItem(1040, 1);
        UserItemManager.Instance.AddItem(1050, 1);
        UserItemManager.Instance.AddItem(1060, 1);
        UserItemManager.Instance.AddItem(1070, 1);
        UserStatusManager.Instance.SetHaveNewSkin(1);
    }

    public void RemoveAllSkin()
    {
        UserItemManager.Instance.TryRemoveItem(1010, 1);
        UserItemManager.Instance.TryRemoveItem(1020, 1);
        UserItemManager.Instance.TryRemoveItem(1030, 1);
        UserItemManager.Instance.TryRemoveItem(1040, 1);
        UserItemManager.Instance.TryRemoveItem(1050, 1);
        UserItemManager.Instance.TryRemoveItem(1060, 1);
        UserItemManager.Instance.TryRemoveItem(1070, 1);
    }

    public void ResetDataId()
    {
        UserStatusManager.Instance.ResetDataId();
    }

    public void ResetPackPurchase()
    {
        UserStatusManager.Instance.SetDavinciPurchase(0);
        UserStatusManager.Instance.SetHotDealPurchase(0);
    }

    public void MaxMP()
    {
        if (GameMain.Instance != null)
        {
            GameMain.Instance.GetScene(0).GetAlly(0).ForceMaxMP();
        }
    }

    public void GetSkinThor()
    {
        // Sets the consecutive login count to 3, then raises AchievementUpdateEvent so listeners
        // of that event update.
        UserStatusManager.Instance.SetConsecutiveLogin(3);
		CitrusEventManager.instance.Raise(new AchievementUpdateEvent());
    }

    public void GetSkinMagician()
    {
        // Gives three stars to level ids 1 through 30, then raises AchievementUpdateEvent.
        for (int i = 1; i <= 30; i++)
        {
            UserDataManager.Instance.LevelDataSave.SetLevelStarNum(i, 3);
        }

		CitrusEventManager.instance.Raise(new AchievementUpdateEvent());
    }

    public void TestShare()
    {
        Singleton<NetworkHost>.Instance.TryToPostFeed();
    }

    public void TestShareInformation()
    {
        Singleton<NetworkHost>.Instance.PostFeed();
    }

    public void GrantAllCoupons()
    {
        UserItemManager.Instance.AddItem(1019, 1);
        UserItemManager.Instance.AddItem(1029, 1);
        UserItemManager.Instance.AddItem(1039, 1);
        UserItemManager.Instance.AddItem(1049, 1);
        UserItemManager.Instance.AddItem(1059, 1);
        UserItemManager.Instance.AddItem(1069, 1);
        UserItemManager.Instance.AddItem(1079, 1);
    }

    public void GetSkinCoins()
    {
        UserItemManager.Instance.AddItem(ITEM_TYPE.ITEM_COIN, 300);
        CitrusEventManager.instance.Raise(new ResourceUpdateEvent());
    }

    public void EmptySkinCoins()
    {
        int count = UserItemManager.Instance.GetCount(ITEM_TYPE.ITEM_COIN);
        UserItemManager.Instance.TryRemoveItem(ITEM_TYPE.ITEM_COIN, count);
        CitrusEventManager.instance.Raise(new ResourceUpdateEvent());
    }

    public void OnChangeLevel()
    {
        int level = 1;
        int.TryParse(LevelInput.text, out level);
        // TryParse writes 0 when parsing fails, so blank input stores -1; input "10" stores 9 as
        // the cleared level. Both play counts are zeroed as well.
        UserStatusManager.Instance.SetClearedLevel((level - 1));
        UserStatusManager.Instance.SetTotalPlayCountBefore(0);
        UserStatusManager.Instance.SetTotalPlayCount(0);

    }

    public void OnChangeStar()
    {
        int level = 1;
        int.TryParse(StarInput.text, out level);
        // Unlike GetSkinMagician, this starts at id 0: input "5" gives three stars to ids 0
        // through 4, and a failed parse gives 0, which sets none.
        for (int i = 0; i < level; i++)
        {
            UserDataManager.Instance.LevelDataSave.SetLevelStarNum(i, 3);
        }
    }

    public void OnChangeSpecialLevel()
    {
        int level = 1;
        int.TryParse(SpecialLevelInput.text, out level);
        // Input "7" stores progress 6 and status 6 / 3 = 2; a failed parse gives -1, and integer
        // division truncates toward zero, so the status becomes 0.
        UserStatusManager.Instance.SetChickProgress((level - 1));
        UserStatusManager.Instance.SetChickStatus((level - 1) / 3);
    }

    public void OnChangeForceId()
    {
        // Reads SpecialLevelInput, the same field that OnChangeSpecialLevel parses.
        UserStatusManager.Instance.SetCurrentUserFBId(SpecialLevelInput.text);
    }

    public void ResetChristmasTicket()
    {
        // Sets the ticket count to 3, then raises UpdateTicketEvent so ticket displays refresh.
        UserStatusManager.Instance.SetSunflowerTicket(3L);
        CitrusEventManager.instance.Raise(new UpdateTicketEvent());
    }


    public void OnInvite()
    {
        GameInitLoading.Instance.ShowTeamView();
    }

    public void OnDownloadHalloweenTheme()
    {
    }

    public void AddStamina()
    {
        UserItemManager.Instance.AddItem(ITEM_TYPE.ITEM_STAMINA, 1);
    }

    public void RemoveStamina()
    {
        int staminaCost = GameValueManager.Instance.GetValue(GameValueType.STAMINA_COST).Value;
        // When stamina is exactly at the configured maximum, the StaminaTicksUTC status is reset
        // before one stamina cost is removed.
        if (UserItemManager.Instance.GetCount(ITEM_TYPE.ITEM_STAMINA) == GameValueManager.Instance.GetValue(GameValueType.STAMINA_MAX).Value)
        {
            UserStatusManager.Instance.ResetTicks(UserStatus.StatusType.StaminaTicksUTC);
        }
        UserItemManager.Instance.TryRemoveItem(ITEM_TYPE.ITEM_STAMINA, staminaCost);
    }

    public void AddUnlimited()
    {
        UserStatusManager.Instance.AddUnlimited(30);
    }

    public void RemoveUnlimited()
    {
        UserStatusManager.Instance.SetUnlimitedStaminaTicks(0);
    }

    public void NextScreen()
    {
        GameMain.Instance.ResetToNextBoard();
    }

    public void FakeUDID()
    {
        UserStatusManager.Instance.SetCurrentUserFBId(StarInput.text);
        UserStatusManager.Instance.SetName("Player" + StarInput.text);
    }

    public void FakeInvite()
    {
        Dictionary<string, object> tmpDictID = new Dictionary<string, object>();
        tmpDictID["id"] = (UnbiasedTime.Instance.Now().Ticks).ToString();   //use time as key to avoid conflict

        Dictionary<string, object> tmpDictFrom = new Dictionary<string, object>();
        tmpDictFrom["id"] = SpecialLevelInput.text;
        tmpDictFrom["name"] = "Player" + SpecialLevelInput.text;

        tmpDictID["from"] = tmpDictFrom;
        // Builds an entry shaped like a social request (id, a from entry with id and name, and
        // data) and appends it to the saved request list; team input "4" gives data "data_4_50".
        tmpDictID["data"] = "data_" + TeamInput.text + "_50";

        UserSocialManager.Instance.SocialSave.RequestsList.Add(tmpDictID);
    }

    public void SetIAPMax()
    {
        // int.Parse throws on empty or non-numeric text, unlike the TryParse handlers above;
        // SetIAPAve, SetIAPDate and SetPackSale behave the same way.
        UserStatusManager.Instance.SetIAPMax(int.Parse(StarInput.text));
    }

    public void SetIAPAve()
    {
        // Stores the total as the entered average times the purchase count, so an average of 5
        // with 4 purchases stores 20; a zero count is first raised to 1 so the entered value is
        // not multiplied away.
        int count = UserStatusManager.Instance.GetIAPCount();
        if (count == 0)
        {
            count = 1;
            UserStatusManager.Instance.SetIAPCount(1);
        }
        UserStatusManager.Instance.SetIAPValue(int.Parse(IAPInput.text) * count);
    }

    public void SetIAPDate()
    {
        // Input n sets the last purchase n - 1 days back: "1" means now and "3" means two days
        // ago.
        long date = UnbiasedTime.Instance.Now().AddDays((int.Parse(TeamInput.text) - 1) * -1).Ticks;
        UserStatusManager.Instance.SetLastIAPTick(date);
    }

    public void SetPackSale()
    {
        UserStatusManager.Instance.SetLastPackSaleId(int.Parse(PackInput.text));
        UserStatusManager.Instance.SetLastPackSaleTick(UnbiasedTime.Instance.Now().Ticks);
    }

    public void ResetPackSale()
    {
        // An id of -1 and 0 ticks clear the last pack sale record that SetPackSale writes.
        UserStatusManager.Instance.SetLastPackSaleId(-1);
        UserStatusManager.Instance.SetLastPackSaleTick(0);
    }

}
