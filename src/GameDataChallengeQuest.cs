/*
 * Read-only view of a challenge-quest row: each property returns one field of the row last passed
 * to SetData, and each of the two reward slots is split into an id property and a count property.
 */
using GameDataEditor;

public class GameDataChallengeQuest : GDEDataWrapper<GDEChallengeQuestData>
{
    public override int Id
    {
        get { return mGDEData.id; }
    }

    public string Name
    {
        get { return mGDEData.name; }
    }

    public string Icon
    {
        get { return mGDEData.icon; }
    }

    public int Type
    {
        get { return mGDEData.type; }
    }

    public string Info
    {
        get { return mGDEData.info; }
    }

    /// <summary>
    /// This is the reward's id; the amount to grant is read separately through Reward1Count.
    /// </summary>
    public int Reward1
    {
        get { return mGDEData.reward1_id; }
    }

    public int Reward1Count
    {
        get { return mGDEData.reward1_count; }
    }

    public int Reward2
    {
        get { return mGDEData.reward2_id; }
    }

    public int Reward2Count
    {
        get { return mGDEData.reward2_count; }
    }

    public int Count
    {
        get { return mGDEData.count; }
    }
}
