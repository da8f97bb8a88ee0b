/*
 * Tracks progress on the current quest. Required resource types and counts come from GameSettings
 * by quest id. The current id, mined counters, coins and completion flag are held by GameManager.
 * Mining reports arrive through AddMinedResourceCount, and AttemptToIncreaseQuest pays the award
 * and moves on.
 */
using UnityEngine;

public class QuestManager : Singleton<QuestManager> 
{
    protected QuestManager(){}

    /// <summary>
    /// Only the counters for types the new quest needs are reset.
    /// </summary>
    private void InitQuest(int id)
    {
        GameManager.Instance.Quest = id;

        GameSettings.AsteroidType[] resType = GameSettings.Instance.GetQuestResourceTypes(id);

        foreach (GameSettings.AsteroidType type in resType)
        {
            GameManager.Instance.ResetCurrentQuestResourcesMined(type);
        }
    }

    bool IsQuestComplete()
    {
        int questId = GameManager.Instance.Quest;
        GameSettings.AsteroidType[] resType = GameSettings.Instance.GetQuestResourceTypes(questId);
        int[] resCounts = GameSettings.Instance.GetQuestResourceCounts(questId);

        // Types and counts are paired by index. For example, types Yellow and Blue with counts 10
        // and 5, and 12 and 4 mined, give false because 5 > 4. A quest with no types counts as
        // complete at once.
        for (var i = 0; i < resType.Length; i++)
        {
            GameSettings.AsteroidType type = resType[i];
            int need = resCounts[i];
            int mined = GameManager.Instance.GetCurrentQuestResourcesMined(type);
            if (need > mined)
            {
                return false;
            }
        }

        return true;
    }

    public int GetCurrentQuestResourcesCountNeed(GameSettings.AsteroidType resType)
    {
        int questId = GameManager.Instance.Quest;
        GameSettings.AsteroidType[] types = GameSettings.Instance.GetQuestResourceTypes(questId);
        int[] resCounts = GameSettings.Instance.GetQuestResourceCounts(questId);

        for (var i = 0; i < types.Length; i++)
        {
            GameSettings.AsteroidType type = types[i];
            if (type != resType) continue;

            return resCounts[i];
        }

        // Returns 0 when the current quest does not need this type; if a type were listed twice,
        // only its first count would be used.
        return 0;
    }

    public int GetMinedResourceCount(GameSettings.AsteroidType asterType)
    {
        return GameManager.Instance.GetCurrentQuestResourcesMined(asterType);
    }

    public void AddMinedResourceCount(GameSettings.AsteroidType asterType, int resCount)
    {
        GameManager.Instance.AddCurrentQuestResourcesMined(asterType,resCount);

        if (!IsQuestComplete()) return;

        // The completion flag is set only once per quest, however many more resources arrive.
        if (GameManager.Instance.IsQuestComplete()) return;

        GameManager.Instance.SetQuestComplete();
    }

    /// <summary>
    /// Checks the counters again rather than the flag, then adds the coin award and starts quest id
    /// + 1.
    /// </summary>
    public void AttemptToIncreaseQuest()
    {
        if (!IsQuestComplete()) return;

        int questId = GameManager.Instance.Quest;
        int awardCoins = GameSettings.Instance.GetQuestAwardCoins(questId);
        GameManager.Instance.Coins += awardCoins;

        InitQuest(GameManager.Instance.Quest + 1);
    }

    public void Initialize()
    {
        
    }
}
