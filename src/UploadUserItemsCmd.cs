/*
 * Uploads item counts. The constructor copies the values of the current user items into a new
 * list, a snapshot taken at construction.
 */
using System.Collections.Generic;
using PelviRio;

public class UploadUserItemsCmd : UploadCmd
{
	public List<int> UserItemsValues;

	public UploadUserItemsCmd()
	{
		SetUploadCmd("uploaduseritems", true, true);
		UserItemsValues = new List<int>(UserItemManager.Instance.GetCurrentUserItems().Values);
	}

	public override void Serialize(IArchive ar)
	{
		base.Serialize(ar);

		if (ar.IsSending())
		{
			ar.DoSomething("UserItemsValues", UserItemsValues);
		}
    }
}
