/*
 * Static helpers that turn game ids and puzzle target types into UI resources: sprites loaded from
 * Resources by item, ally or UI path, sprite names and paths for puzzle targets, the counter shape
 * drawn behind a target, and a sprite built from raw image bytes. Item and ally lookups go through
 * the GameItemManager and GameSkillManager singletons, whose data supplies the Icon path that
 * Resources.Load then resolves. GetPicPath builds on GetPicName and SetChildrenItemImage builds on
 * GetItemImage; the class holds no state of its own.
 */
#pragma warning disable 168,219
using UnityEngine;
using System.Collections.Generic;
using PelviRio;

public class UIUtilityManager  
{
    #region static get image
    /// <summary>
    /// Ids above zero load the item's Icon sprite; zero or negative ids fall back to the locked
    /// placeholder, so an empty slot can be shown without an item lookup.
    /// </summary>
    public static Sprite GetItemImage(int id)
    {
        if (id > 0)
        {
            GameDataItem item = GameItemManager.Instance.GetItem(id);
            return Resources.Load<Sprite>(item.Icon);
        }
        return Resources.Load<Sprite>("item/item_locked");
    }
    public static Sprite GetCharacterImage(int id)
    {
        // Character sprites come from the same ally data, so both methods return the same sprite
        // for an id.
        return UIUtilityManager.GetAllyImage(id);
    }
    public static Sprite GetAllyImage(int id)
    {
        GameDataCharacterAlly ally = GameSkillManager.Instance.LoadAlly(id);
        return Resources.Load<Sprite>(ally.Icon);
    }
    public static Sprite GetSkillImage(int id)
    {
        GameDataItem item = GameItemManager.Instance.GetItem(301);
        return Resources.Load<Sprite>(item.Icon);
    }
    public static Sprite GetQuestImage(int id)
    {
        GameDataItem item = GameItemManager.Instance.GetItem(302);
        return Resources.Load<Sprite>(item.Icon);
    }
    public static Sprite GetPlayerIcon(int iconId)
    {
        return null;
    }

    /// <summary>
    /// Paths are relative to a Resources folder under UI/, so GetUIImage("common/right") loads
    /// UI/common/right; Resources.Load returns null when nothing is found there.
    /// </summary>
    public static Sprite GetUIImage(string name)
    {
        string path = "UI/" + name;
        return Resources.Load<Sprite>(path);
    }
    public static Sprite GetUICheckImage(bool b)
    {
        return UIUtilityManager.GetUIImage("common/" + (b ? "right" : "wrong"));
    }
    /// <summary>
    /// One sprite is loaded per id in the same order, so ids[0] maps to list[0]; ids of zero or
    /// less yield the locked placeholder rather than being skipped, which keeps positions aligned.
    /// </summary>
    public static void SetChildrenItemImage(Transform node, List<int> ids)
    {
        List<Sprite> list = new List<Sprite>();
        for (int i = 0; i < ids.Count; i++)
        {
            list.Add(GetItemImage(ids[i]));
        }
        UIUtility.SetChildrenImage(node, list);

    }
   
    
    /// <summary>
    /// Maps each listed target type to a sprite name; any type not listed returns null, which
    /// GetPicPath passes on. Most names are flat, but Jam maps to a name inside a subfolder,
    /// PuzzleState/Jam.
    /// </summary>
    public static string GetPicName(GameMain.TargetType type, int targetId)
    {
        string imageName = null;
        switch (type)
        {
			case GameMain.TargetType.Blue:
                imageName = "PuzzleNodeNormalBlue";
                break;
			case GameMain.TargetType.AutoBlue:
				imageName = "PuzzleNodeComboBlue";
                break;
			case GameMain.TargetType.Red:
                imageName = "PuzzleNodeNormalRed";
                break;

			case GameMain.TargetType.AutoRed:
				imageName = "PuzzleNodeComboRed";
                break;
			case GameMain.TargetType.Yellow:
				imageName = "PuzzleNodeNormalYellow";
                break;

			case GameMain.TargetType.AutoYellow:
				imageName = "PuzzleNodeComboYellow";
                break;

			case GameMain.TargetType.Orange:
                imageName = "PuzzleNodeNormalOrange";
                break;
			case GameMain.TargetType.AutoOrange:
				imageName = "PuzzleNodeComboOrange";
                break;

			case GameMain.TargetType.Purple:
                imageName = "PuzzleNodeNormalPurple";
                break;

			case GameMain.TargetType.AutoPurple:
				imageName = "PuzzleNodeComboPurple";
                break;

			case GameMain.TargetType.Green:
                imageName = "PuzzleNodeNormalGreen";
                break;
			case GameMain.TargetType.AutoGreen:
				imageName = "PuzzleNodeComboGreen";
                break;

			case GameMain.TargetType.AutoUniversal:
				imageName = "PuzzleNodeComboUniversal";
                break;
			case GameMain.TargetType.Spice:
                imageName = "PuzzleNodeSpice";
                break;

			case GameMain.TargetType.Spice2:
				imageName = "PuzzleNodeSpice1";
                break;

			case GameMain.TargetType.Spice3:
				imageName = "PuzzleNodeSpice2";
                break;

			case GameMain.TargetType.Spice4:
				imageName = "PuzzleNodeSpice3";
                break;

			case GameMain.TargetType.Egg:
				imageName = "PuzzleNodeEgg";
                break;

			case GameMain.TargetType.ColorBalloon:
				imageName = "PuzzleNodeBalloonColor";
                break;

			case GameMain.TargetType.PropBlocker:
				imageName = "PuzzleNodePropBlocker";
                break;

			case GameMain.TargetType.WrappedCombo:
				imageName = "PuzzleNodePopToComboRed";
                break;

			case GameMain.TargetType.Cake:
				imageName = "PuzzleNodeCakeTG";
                break;

			case GameMain.TargetType.Dirty:
				imageName = "PuzzleObstacleDirtyTarget";
                break;

			case GameMain.TargetType.Ice:
				imageName = "PuzzleNodeIce";
                break;

			case GameMain.TargetType.Chocolate:
				imageName = "PuzzleNodeChocolate";
                break;

			case GameMain.TargetType.Pig:
				imageName = "PuzzleNodePig";
                break;

			case GameMain.TargetType.ColoredCake:
				imageName = "PuzzleNodeCakeBlue";
                break;

			case GameMain.TargetType.Calabash:
				imageName = "PuzzleNodeCalabashBlue";
                break;

			case GameMain.TargetType.Mole:
				imageName = "CharacterMole";
                break;

			case GameMain.TargetType.Elephant:
				imageName = "CharacterElephant";
                break;

			case GameMain.TargetType.Plant:
				imageName = "PuzzleNodePlant";
				break;

			case GameMain.TargetType.EggHouse:
				imageName = "PuzzleNodeGenerator";
				break;

			case GameMain.TargetType.MagicBall:
				imageName = "PuzzleNodeMagicBallColor";
				break;

			case GameMain.TargetType.Jam:
				imageName = "PuzzleState/Jam";
				break;

			case GameMain.TargetType.ItemHV:
				imageName = "PuzzleNodeItemLine1";
				break;

			case GameMain.TargetType.ItemArea:
				imageName = "PuzzleNodeItemArea3";
				break;

			case GameMain.TargetType.ItemAll:
				imageName = "PuzzleNodeItemAllBlue";
				break;

			case GameMain.TargetType.LockedPig:
				imageName = "PuzzleNodePigLocked";
				break;

			case GameMain.TargetType.SnowMan:
				imageName = "PuzzleNodeSnowMan";
				break;

			case GameMain.TargetType.TargetRocket:
				imageName = "PuzzleNodeBigRocket";
				break;

			case GameMain.TargetType.Owl:
				imageName = "PuzzleNodeOwl";
				break;

			case GameMain.TargetType.DropCake:
				imageName = "PuzzleNodeDropCake";
				break;

			case GameMain.TargetType.Balloon:
				imageName = "PuzzleNodeBalloon";
				break;

			case GameMain.TargetType.Sun:
				imageName = "Sun";
				break;

			case GameMain.TargetType.Amber:
				imageName = "PuzzleNodeAmber";
				break;

			case GameMain.TargetType.Airplane:
				imageName = "PuzzleNodeAirplane";
				break;

			default:
				imageName = null;
				break;
			}
		return imageName;
	}

	//获取图片的地址，无则为null
	public static string GetPicPath(GameMain.TargetType type, int targetId)
	{
		// Null or empty names give null, so callers can test a single value for a missing picture;
		// for Jam the result is Puzzle/PuzzleState/Jam.
		string name = GetPicName(type, targetId);
		if (string.IsNullOrEmpty(name))
			return null;
		return "Puzzle/" + name;
	}

	/// <summary>
	/// Picks the counter shape for a target: Round for ItemArea, Egg, AutoUniversal and Jam, None
	/// for ItemHV, Elephant and Sun, Rocket for TargetRocket, Bubble for Dirty, and Square for
	/// every other type, including ones GetPicName does not list.
	/// </summary>
	public static PuzzleCounter.PuzzleCounterType GetShadow(GameMain.TargetType type)
	{
		if (type == GameMain.TargetType.ItemArea || type == GameMain.TargetType.Egg || type == GameMain.TargetType.AutoUniversal || type == GameMain.TargetType.Jam)
		{
			return PuzzleCounter.PuzzleCounterType.Round;
		}
		if (type == GameMain.TargetType.ItemHV || type == GameMain.TargetType.Elephant || type == GameMain.TargetType.Sun){
			return PuzzleCounter.PuzzleCounterType.None;
		}
		if (type == GameMain.TargetType.TargetRocket){
			return PuzzleCounter.PuzzleCounterType.Rocket;
		}
		if (type == GameMain.TargetType.Dirty){
			return PuzzleCounter.PuzzleCounterType.Bubble;
		}
		return PuzzleCounter.PuzzleCounterType.Square;
	}
	
	//判断是否相同的图片
	public static bool IsSamePicture(Texture2D a, Texture2D b)
	{
		// Textures of different sizes are never equal. For equal sizes only the first row and the
		// first column of pixels are compared, returning false at the first mismatch; pixels
		// outside that row and column are not checked.
		bool isSame = a.width == b.width && a.height == b.height;
		if (isSame) {
			for (int i = 0; i < a.width; i++) {
				Color c1 = a.GetPixel (i, 0);
				Color c2 = b.GetPixel (i, 0);
				if (!c1.Equals (c2)) {
					isSame = false;
					return isSame;
				} 
			}
			
			for (int i = 0; i < a.height; i++) {
				Color c1 = a.GetPixel (0, i);
				Color c2 = b.GetPixel (0, i);
				if (!c1.Equals (c2)) {
					isSame = false;
					return isSame;
				} 
			}
		}
		return isSame;
	}

	#endregion

	#region Get Image
	public static Sprite GetUserSprite(List<byte> icon)
	{	
		// The 240 by 240 size is only a starting size: LoadImage replaces it with the decoded
		// image's own dimensions, which is why the rect is read back from the texture afterwards.
		// The pivot of Vector2.one/2 centers the sprite.
		Texture2D texture = new Texture2D(240, 240);
		texture.LoadImage (icon.ToArray());
		return Sprite.Create(texture,new Rect(new Vector2(0,0),new Vector2(texture.width,texture.height)),Vector2.one/2);
		
	}

    #endregion
}
