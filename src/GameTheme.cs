/*
 * Holds one theme's settings as public fields, all set by a single constructor except IsInEvent,
 * Progress and bHaveFreeTrial, which keep their defaults of false, -1 and false.
 */
using UnityEngine;

/// <summary>
/// Game theme.
/// </summary>
public class GameTheme
{
	public string ThemeName;
	public string UnlockDesc;
	public bool IsFree;
	
	// used to unlock themes using purchase
	public string ProductId;
	
	public string NoticeKey;
	public string Price;
	
	public bool IsInEvent;
	
	public float Progress = -1f;
	public string ShownName = string.Empty;
	
	public int ThemeId;
	public int TimerId;
    public bool bHaveFreeTrial;

	/// <summary>
	/// The arguments map to fields in a different order from their declarations (iapId to
	/// ProductId, id to ThemeId), so check positions when adding parameters.
	/// </summary>
	public GameTheme(string name, string desc, bool free, string iapId, string notice, string price, int id, int timerId, string shownName)
	{
		ThemeName = name;
		UnlockDesc = desc;
		IsFree = free;
		ProductId = iapId;
		NoticeKey = notice;
		Price = price;
		ThemeId = id;
		TimerId = timerId;
		ShownName = shownName;
	}
}
