using PelviRio;
using System.Collections.Generic;

/// <summary>
/// Receipt fields sent with a purchase so the server can check it.
/// </summary>
public class ReceiptData : ISerializable
{
  // 以下來自google play inapp billing
  public string packageName;
  public string productId;
  public string receipt;

  // 目前沒用到
  public string keyObject;

  public ReceiptData()
  { }

  public void Serialize(IArchive ar)
  {
    ar.DoSomething("packageName", ref packageName);
    ar.DoSomething("productId", ref productId);
    // When sending, the keyObject field is always replaced by a freshly serialized dictionary, so
    // any key assigned earlier is not sent.
    if (ar.IsSending()) 
    {
      var dict = new Dictionary<string, string>(2);
      dict.Add("client_email", "");
      dict.Add("private_key", "");
      keyObject = MiniJSON.Json.Serialize(dict);
    }
    // The receipt and keyObject are written or read on both directions after the branch.
    ar.DoSomething("receipt", ref receipt);
    ar.DoSomething("keyObject", ref keyObject);
  }
}
