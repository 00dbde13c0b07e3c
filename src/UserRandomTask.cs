/*
 * Holds six random-task slots for a user, keyed 0 to 5, each storing a Quest. When Read finds a
 * slot count other than six, it rebuilds placeholder quests. IsBlank treats a missing key or a
 * quest with zero Bonus as empty. None of the setters call Save.
 */
using System;
using System.Collections.Generic;
using PelviRio;

public class UserRandomTask : UserData
{
    public Dictionary<int, Quest> UserRandomTasks = new Dictionary<int, Quest>();
    protected string mDicName = "RandomTasK";

    public static string SaveName = "UserRandomTask";
    public UserRandomTask(int id) : base(id) { }

    public override void Read(ES2Reader reader)
    {
        if (TagExists(mDicName))
        {
            UserRandomTasks = reader.ReadDictionary<int, Quest>(TagWithId(mDicName));
        }
        // Any saved count other than six clears and rebuilds all slots.
        if (UserRandomTasks.Count != 6)
        {
            UserRandomTasks.Clear();
            ResetUserRandomTasks();
        }
    }

    public override void Write(ES2Writer writer)
    {
        writer.Write(UserRandomTasks, TagWithId(mDicName));
    }

    protected override string GetFileName()
    {
        return SaveName;
    }

    /// <summary>
    /// Adds keys 0 to 5, each holding a Quest built from two five-element lists of zeros, the value
    /// 0 and the current local ticks; Add throws if a key already exists, which is why Read clears
    /// first.
    /// </summary>
    private void ResetUserRandomTasks()
    {
        for (int i = 0; i < 6; i++)
        {
            List<int> n = new List<int>(5);
            List<int> s = new List<int>(5);
            int j = 0;
            for (; j < 5; j++)
            {
                n.Add(0);
                s.Add(0);
            }
            Quest q = new Quest(n, s, 0, DateTime.Now.Ticks);
            UserRandomTasks.Add(i, q);
        }
    }

    /// <summary>
    /// True for an absent key or a quest whose Bonus is 0.
    /// </summary>
    public bool IsBlank(int index)
    {
        return !UserRandomTasks.ContainsKey(index) || UserRandomTasks[index].Bonus == 0;
    }

    public void SetRandomTask(int index, Quest q)
    {
        if (UserRandomTasks.ContainsKey(index))
        {
            UserRandomTasks[index] = q;
        }
        else
        {
            UserRandomTasks.Add(index, q);
        }
    }

    /// <summary>
    /// If the counts differ, nothing changes and only a warning is logged; keys not in the input
    /// keep their quests.
    /// </summary>
    public void SetRandomTasks(List<int> keys, List<Quest> quests)
    {
        if (keys.Count == quests.Count)
        {
            for (var i = 0; i < keys.Count; i++)
            {
                // Assignment replaces the quest of a key already present.
                UserRandomTasks[keys[i]] = quests[i];
            }
        }
        else
        {
            GameDebug.LogWarning("Fetch datas error!");
        }
    }

    /// <summary>
    /// Appends to the caller's lists without clearing them; both come from one dictionary, so keys
    /// and quests line up by position.
    /// </summary>
    public void GetRandomTasks(ref List<int> keys, ref List<Quest> quests)
    {
        keys.AddRange(UserRandomTasks.Keys);
        quests.AddRange(UserRandomTasks.Values);
    }
}
