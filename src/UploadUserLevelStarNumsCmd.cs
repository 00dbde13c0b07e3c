/*
 * Upload command that captures level star counts from the level save at construction and sends
 * them under the key "KitchenStoreUnlockTimes"; SetUserLevelStarNums can replace that list before
 * sending.
 */
using System.Collections.Generic;
using PelviRio;

public class UploadUserLevelStarNumsCmd : UploadCmd
{
  public List<int> UserLevelStarNums;

  public UploadUserLevelStarNumsCmd() :
    base()
  {
    SetUploadCmd("uploaduserlevelstarnums");
    //Link
    UserLevelStarNums = UserDataManager.Instance.LevelDataSave.GetLevelStarNums();
  }

  public override void Serialize(IArchive ar)
  {
    base.Serialize(ar); //meta information
    if (ar.IsSending())
    {
      ar.DoSomething("KitchenStoreUnlockTimes", UserLevelStarNums);
    }
  }

  /// <summary>
  /// Rebuilds the list in the dictionary's enumeration order and widens each byte to int; for
  /// example, entries enumerated with stars 3, 0, 2 give [3, 0, 2].
  /// </summary>
  public void SetUserLevelStarNums(Dictionary<int,byte> StarNumsDict)
  {
    UserLevelStarNums = new List<int>(StarNumsDict.Count);
    foreach (var key in StarNumsDict.Keys)
    {
      UserLevelStarNums.Add(StarNumsDict[key]);
    }
  }
}
