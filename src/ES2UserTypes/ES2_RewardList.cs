using System.Collections.Generic;

namespace ES2Types
{
	/// <summary>
	/// Saves a RewardList for UserStatus; its rewards are kept as two lists, types and values, in
	/// the same order.
	/// </summary>
	public class ES2_RewardList : ES2Type
	{
		public ES2_RewardList() : base(typeof(RewardList))
		{
		}

		public override void Write(object data, ES2Writer writer)
		{
			RewardList rewards = (RewardList)data;
			List<GiftType> types = new List<GiftType>();
			List<int> values = new List<int>();
			foreach (MyReward reward in rewards.list)
			{
				types.Add(reward.type);
				values.Add(reward.value);
			}
			writer.Write<GiftType>(types, "Types");
			writer.Write<int>(values, "Values");
		}

		public override object Read(ES2Reader reader)
		{
			RewardList rewards = new RewardList();
			List<GiftType> types = reader.ReadList<GiftType>("Types");
			List<int> values = reader.ReadList<int>("Values");
			for (int i = 0; i < types.Count; i++)
			{
				MyReward reward = new MyReward();
				reward.type = types[i];
				reward.value = values[i];
				rewards.list.Add(reward);
			}
			return rewards;
		}
	}
}
