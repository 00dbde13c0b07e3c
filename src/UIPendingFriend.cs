/*
 * One entry in a pending friend list, showing name, picture and a toggleable check mark, and
 * keeping the invite id for later reads.
 */
using UnityEngine;
using UnityEngine.UI;
using PelviRio;

public class UIPendingFriend : MonoBehaviour
{
	public Text name;
	public Image image;
	public Image checkMark;
	string inviteID;

	void Start ()
	{

	}

	void Update ()
	{
	
	}

	public string GetInviteID()
	{
		return inviteID;
	}

	public void ToggleCheckMark()
	{
		// Flips the check mark between shown and hidden.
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
		// The image load runs as a coroutine on NetworkHost, so it belongs to that object and not
		// to this cell.
		Singleton<NetworkHost>.Instance.StartCoroutine(Singleton<NetworkHost>.Instance.UpdateImage(picture, image));
		inviteID = friendID;
	}
}
