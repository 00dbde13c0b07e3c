/*
 * Converts a NoticeData to and from Easy Save 2 fields. The plain fields are written and read
 * under matching keys. The Attachment objects are split into parallel lists on write and rebuilt
 * on read, and AttachmentDict is saved as its own string-to-int dictionary.
 */
using System.Collections.Generic;

namespace ES2Types
{
	/// <summary>
	/// Saves a NoticeData for UserSocial's Notices; its attachments are kept as two lists, item ids
	/// and counts, in the same order.
	/// </summary>
	public class ES2_NoticeData : ES2Type
	{
		public ES2_NoticeData() : base(typeof(NoticeData))
		{
		}

		public override void Write(object data, ES2Writer writer)
		{
			NoticeData notice = (NoticeData)data;
			writer.Write(notice.NoticeId, "NoticeId");
			writer.Write(notice.BeginTime, "BeginTime");
			writer.Write(notice.EndTime, "EndTime");
			writer.Write(notice.Title, "Title");
			writer.Write(notice.Content, "Content");
			writer.Write(notice.HadRead, "HadRead");

			List<string> itemIds = new List<string>();
			List<string> counts = new List<string>();
			// Each attachment adds one entry to both lists, so index i of itemIds and of counts
			// always describes the same attachment. An empty Attachments gives two empty lists.
			foreach (Attachment attachment in notice.Attachments)
			{
				itemIds.Add(attachment.ItemId);
				counts.Add(attachment.Count);
			}
			writer.Write<string>(itemIds, "AttachmentItemIds");
			writer.Write<string>(counts, "AttachmentCounts");
			writer.Write<string, int>(notice.AttachmentDict, "AttachmentDict");
		}

		public override object Read(ES2Reader reader)
		{
			NoticeData notice = new NoticeData();
			notice.NoticeId = reader.Read<string>("NoticeId");
			notice.BeginTime = reader.Read<string>("BeginTime");
			notice.EndTime = reader.Read<string>("EndTime");
			notice.Title = reader.Read<string>("Title");
			notice.Content = reader.Read<string>("Content");
			notice.HadRead = reader.Read<bool>("HadRead");

			List<string> itemIds = reader.ReadList<string>("AttachmentItemIds");
			List<string> counts = reader.ReadList<string>("AttachmentCounts");
			// The loop runs over itemIds.Count and reads counts[i] at the same index, so it relies
			// on both lists having the equal length that Write gives them.
			for (int i = 0; i < itemIds.Count; i++)
			{
				Attachment attachment = new Attachment();
				attachment.ItemId = itemIds[i];
				attachment.Count = counts[i];
				notice.Attachments.Add(attachment);
			}
			notice.AttachmentDict = reader.ReadDictionary<string, int>("AttachmentDict");
			return notice;
		}
	}
}
