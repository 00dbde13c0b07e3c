using UnityEngine;
using UnityEngine.UI;
using PelviRio;

/// <summary>
/// One Facebook friend who plays: picture, name and a check mark for sending a request. The
/// unlock-world view also uses it as a helper slot, showing the question mark until filled.
/// </summary>
public class UICurrentFriend : MonoBehaviour
{
	public Text name;
	public Image image;
	public Sprite defaultImage;
	public GameObject questionMark;
	public Image checkMark;
	string friendID;

	void Start ()
	{

	}

	void Update ()
	{
	
	}

	public string GetFriendFacebookID()
	{
		return friendID;
	}

	/// <summary>
	/// Uses activeInHierarchy, so a mark hidden only by an inactive parent is set active on toggle.
	/// </summary>
	public void ToggleCheckMark()
	{
		if (checkMark.gameObject.activeInHierarchy)
		{
			checkMark.gameObject.SetActive(false);
		}
		else
		{
			checkMark.gameObject.SetActive(true);
		}
	}

	public void UpdateInformation(string friendName, string picture, string friendID)
	{
		name.text = friendName;
		image.sprite = defaultImage;
		// The image load runs on NetworkHost, so it keeps going even if this entry is disabled.
		Singleton<NetworkHost>.Instance.StartCoroutine(Singleton<NetworkHost>.Instance.UpdateImage(picture, image, false, friendID));
		this.friendID = friendID;
	}
}
