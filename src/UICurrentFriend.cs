using UnityEngine;

/// <summary>
/// One Facebook friend who plays: a friend cell whose invite id is the friend's Facebook id. The
/// unlock-world view also uses it as a helper slot, showing the question mark until filled.
/// </summary>
public class UICurrentFriend : UIPendingFriend
{
	public Sprite defaultImage;
	public GameObject questionMark;

	public string GetFriendFacebookID()
	{
		return GetInviteID();
	}
}
