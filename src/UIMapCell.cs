/*
 * Fills one entry of the planet index with a world's name, picture, level range and stars earned.
 * When clicked, it hides the right column and jumps the map to that world unless the player is
 * still on the tutor planet.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using PelviRio;

/// <summary>
/// 星球目錄上的各單位。
/// </summary>
public class UIMapCell : MonoBehaviour
{
    public Text worldDes;
    public Image worldImage;
    public List<Sprite> imageList;
    public Text levelText;
    public Text starText;
    public RectTransform content;

    private int WorldId = -1;

    void Awake()
    {
        
    }

    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }

    public void OnClick()
    {
        CitrusEventManager.instance.Raise(new RightColumnHideEvent());

        if (!GameLevelManager.Instance.IsInTutorPlanet())
        {
            GameMenuMain.Instance.JumpToWorld(WorldId);
        }
    }

    public void SetupWithWorldId(int id)
    {
        this.WorldId = id;

        // World 0 is the tutor planet and gets a fixed name; world n reads deblocking entry n-1
        // for its description.
        if (id > 0)
        {
            GameDataDeblocking data = GameLevelManager.Instance.GetDeblockingData(WorldId - 1);
            worldDes.text = I2.Loc.ScriptLocalization.Get(data.LevelDesc);
        }
        else
        {
            worldDes.text = "Tutor Planet";
        }
        // The world id indexes imageList directly, so the list needs one sprite per world,
        // starting at 0.
        worldImage.sprite = imageList[WorldId];
        
        // 關卡數量
        int levelNumber = GameLevelManager.Instance.GetLevelCountOnWorld(id);
        int maxLevel = GameLevelManager.Instance.MaxLevelOnWorld(id);
        // Example: a world with 15 levels whose last level is 30 shows Level 16-30 and a star
        // maximum of 45, three per level.
        int minLevel = maxLevel - levelNumber + 1;
        levelText.text = I2.Loc.ScriptLocalization.Get("Level") + " " + minLevel + "-" + maxLevel;

        // 星星數量
        int star = UserDataManager.Instance.LevelDataSave.GetLevelStarCount(minLevel, maxLevel);
        int maxStar = levelNumber * 3;
        starText.text = star.ToString() + "/" + maxStar.ToString();
    }

    public void ApplyOffset(float offset)
    {
        content.anchoredPosition = new Vector2(content.anchoredPosition.x, offset);
    }
}
