/*
 * ISerializable records used by the fetch commands: FriendInfo for user summaries, NoticeData with
 * its Attachment items, and FriendScore for scores. Each Serialize passes its fields to the
 * archive by key. NoticeData also indexes its attachments by item id once they pass through.
 * FriendInfo decodes its icon bytes from the IconData JSON only when they are first asked for.
 */
using UnityEngine;
using PelviRio;
using System.Collections.Generic;
using MiniJSON;
using System;

/// <summary>
/// 每一个朋友的信息
/// </summary>
public class FriendInfo : ISerializable
{
    public string UDID;

    public string Name;

    /// <summary>
    /// Decoded cache of IconData. It stays empty until Icon is read while IconData is set, or until
    /// the setter assigns a list.
    /// </summary>
    private List<byte> mIcon = new List<byte>();

    public string IconData;

    public List<byte> Icon
    {
        get
        {
            // Decodes lazily from IconData on the first read while mIcon is empty. If the JSON is
            // not a list, mIcon stays an empty list.
            if (mIcon.Count == 0 && !String.IsNullOrEmpty(IconData))
            {
                // MiniJSON yields numbers as long or double. Convert.ToByte turns "[12,0,255]"
                // into the bytes 12, 0 and 255, and throws OverflowException for any value outside
                // 0 to 255.
                List<object> items = Json.Deserialize(IconData) as List<object>;
                mIcon = new List<byte>();
                if (items != null)
                {
                    foreach (object item in items)
                    {
                        mIcon.Add(Convert.ToByte(item));
                    }
                }
            }
            // An empty decode, such as "[]", leaves mIcon empty, so the next read parses IconData
            // again.
            return mIcon;
        }
        set
        {
            // A list assigned here takes precedence. While it is non-empty, IconData is not
            // decoded.
            mIcon = value;
        }
    }

    /// <summary>
    /// 进度
    /// </summary>
    public int Progress;

    /// <summary>
    /// 总共星星数
    /// </summary>
    public int TotalStar;

    public string ActiveTime;

    public string FacebookID;

    public void Serialize(IArchive ar)
    {
        ar.DoSomething("UDID", ref UDID);

        ar.DoSomething("Name", ref Name);

        ar.DoSomething("IconData", ref IconData);

        ar.DoSomething("Progress", ref Progress);

        ar.DoSomething("TotalStar", ref TotalStar);

        ar.DoSomething("ActiveTime", ref ActiveTime);

        ar.DoSomething("FacebookID", ref FacebookID);
    }
}

public class NoticeData : ISerializable
{
    public string NoticeId;
    public string BeginTime;
    public string EndTime;
    public string Title;
    public string Content;
    public bool HadRead;

    public List<Attachment> Attachments = new List<Attachment>();
    /// <summary>
    /// Filled from Attachments during Serialize, mapping each ItemId to its parsed Count.
    /// </summary>
    public Dictionary<string, int> AttachmentDict = new Dictionary<string, int>();

    public void Serialize(IArchive ar)
    {
        ar.DoSomething("NoticeId", ref NoticeId);

        ar.DoSomething("BeginTime", ref BeginTime);

        ar.DoSomething("EndTime", ref EndTime);

        ar.DoSomething("Title", ref Title);

        ar.DoSomething("Content", ref Content);

        ar.DoSomething<Attachment>("Attachment", Attachments);

        foreach (var att in Attachments)
        {
            // Dictionary.Add throws ArgumentException on a repeated ItemId. int.Parse throws
            // FormatException if Count is not an integer string; a valid value such as "3" becomes
            // 3.
            AttachmentDict.Add(att.ItemId, int.Parse(att.Count));
        }
    }
}

public class Attachment : ISerializable
{
    public string ItemId;
    public string Count;

    public void Serialize(IArchive ar)
    {
        ar.DoSomething("ItemId", ref ItemId);
        ar.DoSomething("Count", ref Count);
    }
}

public class FriendScore : ISerializable
{
    public string UDID;
    public string Score;
    public string Image;
    public string Name;
    public int ScoreNumber;

    /// <summary>
    /// Only UDID and Score pass through the archive. Image, Name and ScoreNumber are left as they
    /// are.
    /// </summary>
    public void Serialize(IArchive ar)
    {
        ar.DoSomething("UDID", ref UDID);
        ar.DoSomething("Score", ref Score);
    }
   
   
}
