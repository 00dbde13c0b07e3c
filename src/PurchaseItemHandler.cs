/*
 * Applies the server's check of a purchase receipt. On success, a verified value of 0 marks the
 * receipt Verified, while 1, 2 or 3 mark it Failed and refund the pack for that receipt. Other
 * values and failed replies leave the state unchanged. Social data is saved on every path.
 */
using PelviRio;
using SimpleJson;

public class PurchaseItemHandler : INetworkHandlerBase
{
    static IProtocolMessageBase ProtocolMessage = new PurchaseItemCmd();

    public PurchaseItemHandler()
        : base()
    {
    }

    public void Execute(JsonObject param)
    {
        PurchaseItemCmd cmd = new PurchaseItemCmd();
        ArchiveI ar = new ArchiveI(param);
        ar.DoSomething(cmd);
        HandlerLog.ShowUploadExecuteLog(cmd);

        if (cmd.code == CmdCode.RespondSuccess)
        {
            if (cmd.verified == 0)
            {
                UserSocialManager.Instance.SocialSave.SetIAPState(cmd.ReceiptId, IAPData.IAPState.Verified);
            }
            else if (cmd.verified == 1 || cmd.verified == 2 || cmd.verified == 3)
            {
                UserSocialManager.Instance.SocialSave.SetIAPState(cmd.ReceiptId, IAPData.IAPState.Failed);
                UserSocialManager.Instance.RefundIAP_Pack(cmd.ReceiptId);
            }
        }

        UserSocialManager.Instance.SaveData();
    }

    public IProtocolMessageBase GetProtocolMessage()
    {
        return ProtocolMessage;
    }
}
