using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Daily quest progress the server reports: a spin's progress waits in a queue (so it shows after the reels stop), any
/// other reply's shows at once together with what waited.
/// </summary>
public static class QuestProgressManager
{
    private static readonly List<NET_COMMON_DailyQuest> _queued = new List<NET_COMMON_DailyQuest>();

    public static List<NET_COMMON_DailyQuest> Queued
    {
        get { return _queued; }
    }

    public static void AddQuestProgress(List<NET_COMMON_DailyQuest> quests)
    {
        _queued.AddRange(quests);
    }

    public static void NotifyQuestProgress(List<NET_COMMON_DailyQuest> quests)
    {
        _queued.AddRange(quests);
        foreach (NET_COMMON_DailyQuest quest in _queued)
        {
            Debug.Log("Quest progress: " + JsonUtility.ToJson(quest));
        }
        _queued.Clear();
    }
}
