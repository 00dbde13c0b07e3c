/*
 * Converts a Quest to and from Easy Save 2 fields under matching keys. Source and SourceCount are
 * int lists, Bonus is an int and canShowTicks is a long, so each ReadList or Read must use the
 * same item type that Write used.
 */
using System.Collections.Generic;

namespace ES2Types
{
	/// <summary>
	/// Saves a Quest for UserRandomTask.
	/// </summary>
	public class ES2_Quest : ES2Type
	{
		public ES2_Quest() : base(typeof(Quest))
		{
		}

		public override void Write(object data, ES2Writer writer)
		{
			Quest quest = (Quest)data;
			writer.Write<int>(quest.Source, "Source");
			writer.Write<int>(quest.SourceCount, "SourceCount");
			writer.Write(quest.Bonus, "Bonus");
			writer.Write(quest.canShowTicks, "canShowTicks");
		}

		public override object Read(ES2Reader reader)
		{
			Quest quest = new Quest();
			quest.Source = reader.ReadList<int>("Source");
			quest.SourceCount = reader.ReadList<int>("SourceCount");
			quest.Bonus = reader.Read<int>("Bonus");
			quest.canShowTicks = reader.Read<long>("canShowTicks");
			return quest;
		}
	}
}
