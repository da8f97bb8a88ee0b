/*
 * Exercises GameManager, QuestManager, AchievementManager, GameSettings and NotificationCenter
 * directly, without loading a scene, and most tests call Initialize first. Notifications are
 * counted through Listen from the Scene base, and Engine.Run moves time forward for the station
 * respawn timer.
 */
using System;
using UnityEngine;
using Xunit;

/// <summary>The game's rules with no scene loaded, joined as GameManager.Initialize joins them.</summary>
public class RulesTests : Scene
{
    [Fact]
    public void FirstInitializationUnlocksEarthAndTheMachineGunOnceAndRestoresHealth()
    {
        // A stored hull level of 2 must restore health to that level's full 350, not keep 10.
        Game.ShipHealthLevel = 2;
        Game.ShipHealth = 10;
        var unlocked = Listen(Notification.ID.LocationUnlocked);

        Game.Initialize();
        // Initialize runs twice, and Earth's unlock notification must still be sent only once.
        Game.Initialize();

        Assert.False(Game.IsLocationLocked(GameSettings.LocationType.Earth));
        Assert.True(Game.IsLocationLocked(GameSettings.LocationType.Mars));
        Assert.False(Game.IsGunLocked(GameSettings.GunType.MachineGun));
        Assert.True(Game.IsGunLocked(GameSettings.GunType.Cannon));
        Assert.Single(unlocked);
        Assert.Equal(350, Game.ShipHealth);
    }

    [Fact]
    public void MinedResourcesCompleteTheQuestWhichPaysOnceAndStartsTheNext()
    {
        Game.Initialize();
        var completed = Listen(Notification.ID.QuestComplete);

        // 150 of the 200 Black needed: the quest stays at 1 and no QuestComplete is sent.
        QuestManager.Instance.AddMinedResourceCount(GameSettings.AsteroidType.Black, 150);
        QuestManager.Instance.AttemptToIncreaseQuest();
        Assert.Equal(1, Game.Quest);
        Assert.Empty(completed);

        // 150 + 60 = 210 crosses 200 and another 10 makes 220, yet QuestComplete must be sent only
        // once.
        QuestManager.Instance.AddMinedResourceCount(GameSettings.AsteroidType.Black, 60);
        QuestManager.Instance.AddMinedResourceCount(GameSettings.AsteroidType.Black, 10);
        Assert.Single(completed);
        Assert.True(Game.IsQuestComplete());

        // Two attempts must pay 30 only once and move on to quest 2, which needs 275 Black, with
        // the mined count reset to 0.
        QuestManager.Instance.AttemptToIncreaseQuest();
        QuestManager.Instance.AttemptToIncreaseQuest();
        Assert.Equal(30, Game.Coins);
        Assert.Equal(2, Game.Quest);
        Assert.Equal(0, QuestManager.Instance.GetMinedResourceCount(GameSettings.AsteroidType.Black));
        Assert.Equal(275, QuestManager.Instance.GetCurrentQuestResourcesCountNeed(GameSettings.AsteroidType.Black));
    }

    [Fact]
    public void CountersSetAchievementProgressAndACompleteOneIsNotLowered()
    {
        Game.Initialize();
        // Achievement 08 is set complete first, so the counters below must not lower it.
        Game.SetAchievementProgress("ACHIEVEMENT_ID_08", 100);

        for (int i = 0; i < 10; i++)
        {
            // Ten calls of 50 destroy 500 Black asteroids in all, which must give achievement 01
            // full progress, 07 a fifth of it, and a score of 50.
            Game.IncreaseAsteroidDestroyCount(GameSettings.AsteroidType.Black, 50);
        }

        Assert.Equal(100f, Game.GetAchievementProgress("ACHIEVEMENT_ID_01"));
        Assert.Equal(20f, Game.GetAchievementProgress("ACHIEVEMENT_ID_07"));
        Assert.Equal(100f, Game.GetAchievementProgress("ACHIEVEMENT_ID_08"));
        Assert.Equal(50, Game.Score);
    }

    [Fact]
    public void AchievementsAreReportedOnlyWhenSignedIn()
    {
        AchievementManager.Instance.Initialize();
        // Progress made while signed out is held back and is posted only after sign-in.
        Game.IncreaseEnemyDestroyCount(100);

        AchievementManager.Instance.UpdateToPost();
        Assert.False(Game.IsAchievementUpdated("ACHIEVEMENT_ID_05"));

        Game.PlayGamesServicesAuthenticate();
        AchievementManager.Instance.UpdateToPost();
        Assert.True(Game.IsAchievementUpdated("ACHIEVEMENT_ID_05"));
        Assert.Equal(100, Platform.Progress["ACHIEVEMENT_ID_05"]);
        Assert.Equal(33, Platform.Scores["LEADERBOARD_ID_SCORE"]);
        Assert.Equal(1, Platform.Scores["LEADERBOARD_ID_ENEMIES"]);
    }

    [Fact]
    public void ClearingAStationOpensTheNextAndTheLastWrapsToTheFirst()
    {
        Game.Initialize();
        GameSettings settings = GameSettings.Instance;

        // Clearing station 1 closes it and opens station 2, clearing station 2 wraps back to
        // station 1, and Initialize reopens station 1.
        settings.UpdateStationsActive(1);
        Assert.False(settings.GetStationActive(1));
        Assert.True(settings.GetStationActive(2));

        settings.UpdateStationsActive(2);
        Assert.True(settings.GetStationActive(1));
        Assert.False(settings.GetStationActive(2));

        settings.Initialize();
        Assert.True(settings.GetStationActive(1));
    }

    [Fact]
    public void BulletDamageRisesWithThePowerUpgradeToTheGunsMaximum()
    {
        Game.Initialize();
        // 30 with no upgrade, 55 after two and 80 after four, while the Cannon's 100 is not
        // changed by the MachineGun's upgrades.
        Assert.Equal(30, Game.GetBulletDamage(GameSettings.GunType.MachineGun));

        Game.IncreaseGunPowerUpgrade(GameSettings.GunType.MachineGun);
        Game.IncreaseGunPowerUpgrade(GameSettings.GunType.MachineGun);
        Assert.Equal(55, Game.GetBulletDamage(GameSettings.GunType.MachineGun));

        Game.IncreaseGunPowerUpgrade(GameSettings.GunType.MachineGun);
        Game.IncreaseGunPowerUpgrade(GameSettings.GunType.MachineGun);
        Assert.Equal(80, Game.GetBulletDamage(GameSettings.GunType.MachineGun));
        Assert.Equal(100, Game.GetBulletDamage(GameSettings.GunType.Cannon));
    }

    [Fact]
    public void TheStationRespawnTimerCountsDownEachSecondThenFinishes()
    {
        var updates = Listen(Notification.ID.StationRespawnUpdate);
        var finished = Listen(Notification.ID.StationRespawnFinished);

        // A 3-second timer: after 2.05 s one second is left and it has not finished; 2 s more give
        // three updates in all, one per second, and one finished notification carrying StationId
        // 2.
        Game.SetStationRespawnTimer(GameSettings.LocationType.Mars, 2, 3);
        Engine.Run(2.05f);
        Assert.Equal(1, Game.GetStationRespawnTime(GameSettings.LocationType.Mars, 2));
        Assert.Empty(finished);

        Engine.Run(2f);
        Assert.Equal(3, updates.Count);
        Assert.Single(finished);
        Assert.Equal(2, finished[0].Data["StationId"]);
    }

    [Fact]
    public void AFailingSubscriberIsLoggedAndTheOthersStillRun()
    {
        int heard = 0;
        // The first subscriber throws, yet the second must hear both sends: 1 on the first send
        // and 2 after the failing one is removed.
        Action<Notification> failing = n => throw new InvalidOperationException("subscriber fault");
        Action<Notification> counting = n => heard++;
        NotificationCenter.Subscribe(Notification.ID.EmptyNotify2, failing);
        NotificationCenter.Subscribe(Notification.ID.EmptyNotify2, counting);

        NotificationCenter.Send(Notification.ID.EmptyNotify2);
        NotificationCenter.Unsubscribe(Notification.ID.EmptyNotify2, failing);
        NotificationCenter.Send(Notification.ID.EmptyNotify2);
        NotificationCenter.Unsubscribe(Notification.ID.EmptyNotify2, counting);

        Assert.Equal(2, heard);
    }
}
