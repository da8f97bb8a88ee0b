/*
 * Turns game counters into achievement progress and later sends scores and unreported achievements
 * out through GameManager. Initialize links four counter notifications to the Check handlers. Each
 * handler reads its counter from GameManager and sets a first-tier achievement to 100 when the
 * counter equals the smallest target. It also sets two longer achievements to counter / target *
 * 100, capped at 100. Progress lives in GameManager, so the handlers share no state of their own.
 * UpdateToPost posts five leaderboard values, then reports each achievement not yet marked as
 * updated.
 */
using UnityEngine;

public class AchievementManager : Singleton<AchievementManager>
{
	/// <summary>
	/// The Check methods pick achievements by index, and the mapping is not in counter order:
	/// stations use 4, 3 and 0, and missions use 2, 11 and 10.
	/// </summary>
	private string[] _achId = new string[] 
    {
        "ACHIEVEMENT_ID_00",//0
        "ACHIEVEMENT_ID_01",//1
        "ACHIEVEMENT_ID_02",//2
        "ACHIEVEMENT_ID_03",//3
        "ACHIEVEMENT_ID_04",//4
        "ACHIEVEMENT_ID_05",//5
        "ACHIEVEMENT_ID_06",//6
        "ACHIEVEMENT_ID_07",//7
        "ACHIEVEMENT_ID_08",//8
        "ACHIEVEMENT_ID_09",//9
        "ACHIEVEMENT_ID_10",//10
        "ACHIEVEMENT_ID_11" //11
    };

	/// <summary>
	/// Each target array has three tiers. Index 0 completes an achievement outright; indices 1 and
	/// 2 are the denominators of the two progress percentages.
	/// </summary>
	private int[] _targetEnemies = new int[] { 1, 15, 50 };
    private int[] _targetAsteroids = new int[] { 10, 50, 150 };
    private int[] _targetStations = new int[] { 3, 15, 50 };
    private int[] _targetMissions = new int[] { 2, 25, 50 };

    protected AchievementManager()
    {
    }
        
    private void CheckEnemy(Notification n)
	{	
		int enemyCount = Singleton<GameManager>.Instance.GetEnemyDestroyCount();
		// The first kill completes achievement 5 here. Later notifications fail the equality test,
		// and CompleteAchievement ignores repeats once progress is 100.
		if(enemyCount == _targetEnemies[0])
		{			
			CompleteAchievement(_achId[5]);
		}

		// The float cast avoids integer division. For example, 6 enemies against target 15 gives 6
		// / 15 * 100 = 40, where integer division would give 0.
		IncreaseAchievement(_achId[9], (float)enemyCount/_targetEnemies[1] * 100);

        IncreaseAchievement(_achId[6], (float)enemyCount/_targetEnemies[2] * 100);
    }

    private void CheckAsteroids(Notification n)
    {
        int asteroidCount = Singleton<GameManager>.Instance.GetAllTypeAsteroidDestroyCount();        

        if (asteroidCount == _targetAsteroids[0])
        {
            CompleteAchievement(_achId[1]);
        }
                
        // For example, 30 asteroids gives 30 / 50 * 100 = 60 for achievement 7 and 30 / 150 * 100
        // = 20 for achievement 8.
        IncreaseAchievement(_achId[7], (float)asteroidCount / _targetAsteroids[1] * 100f);

        IncreaseAchievement(_achId[8], (float)asteroidCount / _targetAsteroids[2] * 100f);
    }

    private void CheckStations(Notification n)
    {
        int count = Singleton<GameManager>.Instance.StationsCleared;

        if (count == _targetStations[0])
        {
            CompleteAchievement(_achId[4]);
        }

        // For example, 3 stations completes achievement 4 and sets achievement 3 to 20 and
        // achievement 0 to 6.
        IncreaseAchievement(_achId[3], (float)count / _targetStations[1] * 100f);
        IncreaseAchievement(_achId[0], (float)count / _targetStations[2] * 100f);
    }
    
    private void CheckMissions(Notification n)
    {
        int count = Singleton<GameManager>.Instance.Quest;

        if(count == _targetMissions[0])
        {
            CompleteAchievement(_achId[2]);
        }

        // For example, 5 quests gives 5 / 25 * 100 = 20 for achievement 11 and 5 / 50 * 100 = 10
        // for achievement 10.
        IncreaseAchievement(_achId[11], (float)count / _targetMissions[1] * 100f);
        IncreaseAchievement(_achId[10], (float)count / _targetMissions[2] * 100f);
    }

	/// <summary>
	/// Progress only moves on notifications that arrive after this call.
	/// </summary>
	public void Initialize()
	{
		NotificationCenter.Subscribe(Notification.ID.EnemyDestroyCountUpdate, CheckEnemy);
        NotificationCenter.Subscribe(Notification.ID.DestroyAsteroidsCountUpdate, CheckAsteroids);
        NotificationCenter.Subscribe(Notification.ID.CurrentQuestUpdate, CheckMissions);
        NotificationCenter.Subscribe(Notification.ID.UserStationsClearedUpdate, CheckStations);
	}

    private void UpdateLeaderboards()
    {
		//Score
        Singleton<GameManager>.Instance.PostToLeaderboard("LEADERBOARD_ID_SCORE", Singleton<GameManager>.Instance.Score);

		//Total stations cleared
        Singleton<GameManager>.Instance.PostToLeaderboard("LEADERBOARD_ID_STATIONS", Singleton<GameManager>.Instance.StationsCleared);

		//Total completed quest
        Singleton<GameManager>.Instance.PostToLeaderboard("LEADERBOARD_ID_QUESTS", Singleton<GameManager>.Instance.Quest);

		//Total destroyed asteroids
        Singleton<GameManager>.Instance.PostToLeaderboard("LEADERBOARD_ID_ASTEROIDS", Singleton<GameManager>.Instance.GetAllTypeAsteroidDestroyCount());

       //Total destroyed enemies
        Singleton<GameManager>.Instance.PostToLeaderboard("LEADERBOARD_ID_ENEMIES", Singleton<GameManager>.Instance.GetEnemyDestroyCount());
    }

    /// <summary>
    /// An achievement whose report fails stays unmarked, so the next UpdateToPost tries it again
    /// with its current progress.
    /// </summary>
    private void UpdateAchievements()
    {
        foreach (string id in _achId)
        {
            if (Singleton<GameManager>.Instance.IsAchievementUpdated(id))
            {
                continue;
            }

            float progress = Singleton<GameManager>.Instance.GetAchievementProgress(id);
            bool isSuccess = Singleton<GameManager>.Instance.ReportAchievement(id, progress);

            if (isSuccess)
            {
                Singleton<GameManager>.Instance.UpdateAchievement(id);
            }
        }
    }

    /// <summary>
    /// Leaderboards are posted before achievements are reported.
    /// </summary>
    public void UpdateToPost()
    {
        UpdateLeaderboards();
        UpdateAchievements();
    }

    private void CompleteAchievement(string ach)
    {
        float progress = Singleton<GameManager>.Instance.GetAchievementProgress(ach);

        // Returns early when progress is already 100, so the stored value is not written again.
        if (progress == 100)
        {
            return;
        }

        Singleton<GameManager>.Instance.SetAchievementProgress(ach, 100);
    }

    private void IncreaseAchievement(string ach, float progress)
    {
        float ourProgress = Singleton<GameManager>.Instance.GetAchievementProgress(ach);

        // Once progress reaches 100 this method leaves it alone. Below 100, the new value replaces
        // the stored one even when it is smaller: stored 60 with 40 passed in becomes 40.
        if (ourProgress >= 100)
        {
            return;
        }

        // Clamps to 100. For example, 20 enemies against target 15 gives 133.3, which is stored as
        // 100.
        progress = progress > 100 ? 100 : progress;
        Singleton<GameManager>.Instance.SetAchievementProgress(ach, progress);
    }
}
