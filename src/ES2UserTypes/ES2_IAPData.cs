/*
 * Converts an IAPData to and from Easy Save 2 named fields. Write stores the receipt, item id,
 * state, verify code and token dictionary under fixed keys, and Read takes the same keys back into
 * the IAPData constructor. The keys and types in the two methods must match, or saved data no
 * longer reads.
 */
using System.Collections.Generic;

namespace ES2Types
{
	/// <summary>
	/// Saves an IAPData for UserSocial's VerityIAPDic.
	/// </summary>
	public class ES2_IAPData : ES2Type
	{
		public ES2_IAPData() : base(typeof(IAPData))
		{
		}

		public override void Write(object data, ES2Writer writer)
		{
			IAPData iapData = (IAPData)data;
			writer.Write(iapData.Receipt, "Receipt");
			writer.Write(iapData.ItemID, "ItemID");
			writer.Write(iapData.State, "State");
			writer.Write(iapData.VerifyCode, "VerifyCode");
			writer.Write<string, string>(iapData.tokens, "tokens");
		}

		public override object Read(ES2Reader reader)
		{
			string receipt = reader.Read<string>("Receipt");
			string itemId = reader.Read<string>("ItemID");
			IAPData.IAPState state = reader.Read<IAPData.IAPState>("State");
			int verifyCode = reader.Read<int>("VerifyCode");
			return new IAPData(receipt, itemId, state, verifyCode, reader.ReadDictionary<string, string>("tokens"));
		}
	}
}
