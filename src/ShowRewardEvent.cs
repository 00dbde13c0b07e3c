using System.Collections.Generic;
using PelviRio;

/// <summary>
/// Asks the current scene to show the items and counts just given.
/// </summary>
public class ShowRewardEvent : CitrusGameEvent
{
    public List<int> ItemIds;
    public List<int> ItemCounts;

    public ShowRewardEvent(int itemId, int count) : base()
    {
        ItemIds = new List<int> { itemId };
        ItemCounts = new List<int> { count };
    }

    public ShowRewardEvent(List<int> itemIds, List<int> itemCounts) : base()
    {
        ItemIds = itemIds;
        ItemCounts = itemCounts;
    }
}
