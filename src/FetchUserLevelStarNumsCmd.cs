/*
 * Fetch command that reads level star counts as a byte list under the key
 * "KitchenStoreUnlockTimes", and that can also rebuild the list from a level-to-stars dictionary.
 */
using System.Collections.Generic;
using PelviRio;

public class FetchUserLevelStarNumsCmd : FetchCmd
{
  public List<byte> UserLevelStarNums;

  public FetchUserLevelStarNumsCmd()
  {
    SetFetchCmd("fetchuserlevelstarnums", isNormalRespond: false);
  }
  
  public override void Serialize(IArchive ar)
  {
    base.Serialize(ar);
    if (ar.IsReceiving())
    {
      ar.DoSomething("KitchenStoreUnlockTimes", UserLevelStarNums);
    }
  }

  /// <summary>
  /// Appends values in the dictionary's enumeration order, not sorted by key; an empty dictionary
  /// gives an empty list.
  /// </summary>
  public void SetUserLevelStarNums(Dictionary<int,byte> StarNumsDict)
  {
    UserLevelStarNums = new List<byte>(StarNumsDict.Count);
    foreach (var key in StarNumsDict.Keys)
    {
      UserLevelStarNums.Add(StarNumsDict[key]);
    }
  }
}
