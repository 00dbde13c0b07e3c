namespace ES2Types
{
	/// <summary>
	/// Saves a MessageData for UserSocial's message lists. Its constructor stamps the current time,
	/// so the saved TimeTicks is put back after construction.
	/// </summary>
	public class ES2_MessageData : ES2Type
	{
		public ES2_MessageData() : base(typeof(MessageData))
		{
		}

		public override void Write(object data, ES2Writer writer)
		{
			MessageData message = (MessageData)data;
			writer.Write(message.FriendUDID, "FriendUDID");
			writer.Write(message.Value, "Value");
			writer.Write(message.State, "State");
			writer.Write(message.TimeTicks, "TimeTicks");
		}

		public override object Read(ES2Reader reader)
		{
			MessageData message = new MessageData(reader.Read<string>("FriendUDID"), reader.Read<int>("Value"), reader.Read<byte>("State"));
			message.TimeTicks = reader.Read<long>("TimeTicks");
			return message;
		}
	}
}
