/*
 * Plays AsteroidsScene through the shared Scene base: each test starts the game with Play, opens a
 * station from LocationScene, then drives looking and waiting with Do and checks GameManager
 * counters and on-screen readouts. Loops capped at ten rounds let the battle run until the scene
 * changes or a count moves, so a test fails instead of hanging when that never happens. Some tests
 * set quest, location or station state before Play, so that LocationScene and the battle start
 * from it.
 */
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>AsteroidsScene, entered through a station of LocationScene.</summary>
public class BattleTests : Scene
{
    /// <summary>
    /// First throws when no UINumberController has that name, so a missing readout fails the test
    /// instead of giving null.
    /// </summary>
    private static UINumberController Number(string name)
    {
        return Object.FindObjectsOfType<UINumberController>().First(n => n.name == name);
    }

    [Fact]
    public void LookingAtAnAsteroidShootsItDown()
    {
        Play("OnClickStart", "StationPanel#0 OnClick");
        // The asteroid readout starts at 15 before anything is hit.
        Assert.Equal("15", Host.Digits(Number("AsteroidsCount")));

        Do("look AsteroidController#0", "wait 3");
        Assert.True(Game.GetShotsCount(GameSettings.GunType.MachineGun) >= 2);
        Assert.True(Game.GetAsteroidDestroyCount(GameSettings.AsteroidType.Black) >= 1);
        Assert.True(Game.Score > 0);
        Assert.True(Game.GetCurrentQuestResourcesMined(GameSettings.AsteroidType.Black) > 0);
        // The readout must track the kills: for example, 2 destroyed of 15 must read "13".
        Assert.Equal((15 - Game.GetAllTypeAsteroidDestroyCount()).ToString(), Host.Digits(Number("AsteroidsCount")));
    }

    [Fact]
    public void ClearingTheLastAsteroidPaysOpensTheNextStationAndReturns()
    {
        Play("OnClickStart", "OnClickLocation 0", "StationPanel#0 OnClick");
        // At most ten rounds of two seconds each, and the loop ends as soon as the scene leaves
        // AsteroidsScene, so the assertion below still runs if the battle never ends.
        for (int i = 0; i < 10 && Loaded == "AsteroidsScene"; i++)
        {
            Do("look AsteroidController#0", "wait 2");
        }

        Assert.Equal("LocationScene", Loaded);
        // The station's award, and the first quest's, as its 200 Black were mined on the way.
        Assert.Equal(2, Game.Quest);
        Assert.Equal(30 + 30, Game.Coins);
        Assert.Equal(1, Game.StationsCleared);
        // Clearing station 1 closes it and opens station 2, as the station texts show.
        Assert.Equal(new[] { "Station 1 - Closed", "Station 2 - Open" }, Texts("Stations"));
        Assert.Equal("SuccessMission", Game.SFX.GetComponent<AudioSource>().playing.name);
    }

    [Fact]
    public void EnemyHitsLowerTheHullAndItsLossReturnsToTheStations()
    {
        // Twelve seconds with no input give the enemies time to hit, and the health readout must
        // match ShipHealth digit for digit.
        Play("OnClickStart", "StationPanel#0 OnClick", "wait 12");
        Assert.True(Game.ShipHealth < 100);
        Assert.Equal(Game.ShipHealth.ToString(), Host.Digits(Number("HealthCount")));

        // Health is forced down to 1 so the next hit ends the battle within the bounded wait, and
        // the loss must leave health at exactly 0.
        Game.ShipHealth = 1;
        for (int i = 0; i < 10 && Loaded == "AsteroidsScene"; i++)
        {
            Do("wait 2");
        }
        Assert.Equal("LocationScene", Loaded);
        Assert.Equal(0, Game.ShipHealth);
        Assert.Equal("Defeat", Game.SFX.GetComponent<AudioSource>().playing.name);
    }

    [Fact]
    public void ShootingAnEnemyDownCountsIt()
    {
        Play("OnClickStart", "StationPanel#0 OnClick", "look EnemyController#0");
        // Waits for the first enemy kill to be counted, at most ten times two seconds.
        for (int i = 0; i < 10 && Game.GetEnemyDestroyCount() == 0; i++)
        {
            Do("wait 2");
        }

        Assert.Equal(1, Game.GetEnemyDestroyCount());
        // A destroyed enemy must be removed, so that no EnemyController is left in the scene.
        Assert.Empty(Object.FindObjectsOfType<EnemyController>());
    }

    [Fact]
    public void AColorAsteroidCreditsEachQuestResourceItsOwnValue()
    {
        // Quest 41, the Planet3 unlock and the station state are all set before Play, so
        // LocationScene starts from them; OnClickLocation 5 then picks Planet3.
        Game.Quest = 41;
        Game.UnlockLocation(GameSettings.LocationType.Planet3);
        GameSettings.Instance.Initialize();
        GameSettings.Instance.UpdateStationsActive(14);
        Play("OnClickStart", "OnClickLocation 5", "StationPanel#1 OnClick");

        AsteroidController color = Object.FindObjectsOfType<AsteroidController>()
            .First(a => a.GetAsteroidType() == GameSettings.AsteroidType.Color);
        // The huge damage destroys the asteroid in one hit, so its resources are credited at once.
        color.OnAsteroidHit(100000);

        int[] values = color.GetMultiResourceValue();
        // Black must get nothing from a Color asteroid, while each other quest resource gets its
        // own entry of values.
        Assert.Equal(0, Game.GetCurrentQuestResourcesMined(GameSettings.AsteroidType.Black));
        Assert.Equal(values[0], Game.GetCurrentQuestResourcesMined(GameSettings.AsteroidType.Yellow));
        Assert.Equal(values[2], Game.GetCurrentQuestResourcesMined(GameSettings.AsteroidType.Blue));
        Assert.Equal(values[3], Game.GetCurrentQuestResourcesMined(GameSettings.AsteroidType.Red));
    }

    [Fact]
    public void ACompletedQuestShowsTheMissionCompleteBanner()
    {
        // This is 199 of the 200 Black that the first quest needs, so one more destroyed Black
        // asteroid completes it.
        Game.AddCurrentQuestResourcesMined(GameSettings.AsteroidType.Black, 199);
        Play("OnClickStart", "StationPanel#0 OnClick");
        SpriteRenderer banner = GameObject.Find("MissionComplete").GetComponent<SpriteRenderer>();
        // The banner starts fully transparent, and on completion it must reach full alpha at unit
        // scale.
        Assert.Equal(0f, banner.color.a);

        Do("look AsteroidController#0", "wait 3");
        Assert.True(Game.IsQuestComplete());
        Assert.Equal(1f, banner.color.a);
        Assert.Equal(1f, banner.transform.localScale.x);
    }

    [Fact]
    public void ASpriteWithoutAnEnemyLeavesTheAsteroidReadoutShown()
    {
        Play("OnClickStart", "OnClickLocation 0", "StationPanel#0 OnClick");
        var shown = Listen(Notification.ID.EnemyInfoShow);
        // A bare SpriteRenderer under Enemies, with no EnemyController: no EnemyInfoShow may be
        // sent, no Aim1 may appear, and the asteroid info must stay shown.
        GameObject debris = new GameObject("Debris");
        debris.AddComponent<SpriteRenderer>();
        debris.transform.SetParent(GameObject.Find("Enemies").transform);

        Do("wait 2");
        Assert.Empty(shown);
        Assert.Null(GameObject.Find("Aim1"));
        Assert.NotNull(GameObject.Find("AsteroidInfo"));
    }

    [Fact]
    public void AnEnemysFirstShotSwitchesToTheBattleTheme()
    {
        Play("OnClickStart", "StationPanel#0 OnClick");
        // Music starts on a Space theme, switches to a Battle theme once an enemy fires within
        // seven seconds, and goes back to Space after that enemy is destroyed.
        Assert.StartsWith("Space", Game.GetMusicClip().name);

        Do("wait 7");
        Assert.StartsWith("Battle", Game.GetMusicClip().name);

        Do("look EnemyController#0");
        for (int i = 0; i < 10 && Game.GetEnemyDestroyCount() == 0; i++)
        {
            Do("wait 2");
        }
        Assert.StartsWith("Space", Game.GetMusicClip().name);
    }
}
