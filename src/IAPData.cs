using System.Collections.Generic;

/// <summary>
/// One in-app purchase, kept by receipt in UserSocial.VerityIAPDic until it is verified or dropped,
/// so a purchase survives a restart.
/// </summary>
public class IAPData
{
	/// <summary>
	/// A purchase begins, then finishes, waits or is cancelled in the store; a finished one is sent
	/// for verification, which ends Verified or Failed; End closes a receipt whose check gave no answer.
	/// </summary>
	public enum IAPState
	{
		BeginPurchase,
		FinishPurchase,
		DelayPurchase,
		CancelPurchase,
		BeginVerify,
		Verifying,
		Verified,
		Failed,
		End,
	}

	public string Receipt;
	public string ItemID;
	public IAPState State;

	/// <summary>
	/// The server's verify answer (0 verified, 1 to 3 refused, as in PurchaseItemCmd.verified);
	/// -1 until there is one.
	/// </summary>
	public int VerifyCode;

	/// <summary>
	/// The store's receipt fields (signature, originalJson, fullReceipt, transactionId) sent for
	/// verification. Never null: callers test tokens.Count.
	/// </summary>
	public Dictionary<string, string> tokens;

	public IAPData(string receipt, string itemId, IAPState state, int verifyCode, Dictionary<string, string> tokens)
	{
		Receipt = receipt;
		ItemID = itemId;
		State = state;
		VerifyCode = verifyCode;
		this.tokens = tokens != null ? tokens : new Dictionary<string, string>();
	}
}
