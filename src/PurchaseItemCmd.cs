/*
 * Upload command that archives ItemId and ReceiptId in both directions; on sending it adds
 * Platform, receiptData and ProjectName, and on receiving it reads back the integer verified.
 */
using PelviRio;

public class PurchaseItemCmd : UploadCmd
{
  public string ItemId;
  public string ReceiptId;
  
  // 再送一次驗證
  public string Platform;
  public ReceiptData receiptData;
  public string ProjectName;
  public int verified;

  public PurchaseItemCmd() :
    base()
  {
    SetUploadCmd("purchaseitem", isNormalRespond: false);
  }

  public override void Serialize(IArchive ar)
  {
    base.Serialize(ar); //meta information
    ar.DoSomething("ItemId", ref ItemId);
    ar.DoSomething("ReceiptId", ref ReceiptId);

    // 再送一次驗證
    if (ar.IsSending())
    {
      ar.DoSomething("Platform", ref Platform);
      // receiptData is archived as a nested object, so its own Serialize decides which fields are
      // written.
      ar.DoSomething("receiptData", receiptData);
      ar.DoSomething("ProjectName", ref ProjectName);
    }
    else if (ar.IsReceiving())
    {
      ar.DoSomething("verified", ref verified);
    }
  }
}
