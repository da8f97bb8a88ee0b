/*
 * Checks LocationScene: which StationPanels each location lays out, which station is open, what
 * the task texts show for the current quest, and how clicking a panel enters AsteroidsScene. Tests
 * set GameManager or GameSettings state before Play so the scene starts from it.
 */
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>LocationScene, reached from the main menu's Start button.</summary>
public class LocationTests : Scene
{
    /// <summary>
    /// Names of the StationPanels present, in the order FindObjectsOfType returns them.
    /// </summary>
    private static string[] Panels()
    {
        return Object.FindObjectsOfType<StationPanel>().Select(p => p.name).ToArray();
    }

    [Fact]
    public void EachLocationLaysOutItsStationsWithTheOpenOneMarked()
    {
        Game.UnlockLocation(GameSettings.LocationType.Planet1);
        Game.UnlockLocation(GameSettings.LocationType.Planet3);
        Play("OnClickStart");
        Assert.Equal(new[] { "StationPanel1", "StationPanel2" }, Panels());
        Assert.Equal(new[] { "Station 1 - Open", "Station 2 - Closed" }, Texts("Stations"));

        Do("OnClickLocation 2");
        Assert.Equal(new[] { "StationPanel1", "StationPanel2", "StationPanel3" }, Panels());

        Do("OnClickLocation 5");
        // Location 5 is Planet3, and it lays out four stations.
        Assert.Equal(4, Panels().Length);
        Assert.Equal(GameSettings.LocationType.Planet3, Game.CurrentLocation);
    }

    [Fact]
    public void ALockedLocationIsRefusedAndAnUnlockedOneShowsItsOwnStations()
    {
        GameSettings.Instance.Initialize();
        // Clearing station 1 makes station 2 the open one, which the Earth texts below must show.
        GameSettings.Instance.UpdateStationsActive(1);
        Play("OnClickStart", "OnClickLocation 3");
        Assert.Equal(GameSettings.LocationType.Mars, Game.CurrentLocation);
        Assert.Equal(2, Panels().Length);

        Do("OnClickLocation 0");
        Assert.Equal(GameSettings.LocationType.Earth, Game.CurrentLocation);
        Assert.Equal(new[] { "Station 1 - Closed", "Station 2 - Open" }, Texts("Stations"));
    }

    [Fact]
    public void AnOpenStationIsEnteredWithItsId()
    {
        Play("OnClickStart", "StationPanel#0 OnClick");

        Assert.Equal("AsteroidsScene", Loaded);
        // Entering must store the panel's station id, which is 3 for the first panel.
        Assert.Equal(3, Game.CurrentStationId);
    }

    [Fact]
    public void AClosedStationAndASecondClickDoNothing()
    {
        var activated = Listen(Notification.ID.StationPanelActivated);
        Play("OnClickStart", "StationPanel#1 OnClick");
        Assert.Equal("LocationScene", Loaded);
        Assert.Empty(activated);

        // A second click on the same open panel must not send StationPanelActivated again or set
        // the id, so the 0 written between the clicks stays.
        StationPanel open = Object.FindObjectsOfType<StationPanel>()[0];
        open.OnClick();
        Game.CurrentStationId = 0;
        open.OnClick();
        Assert.Single(activated);
        Assert.Equal(0, Game.CurrentStationId);
    }

    [Fact]
    public void TheTasksShowTheCurrentQuestsResources()
    {
        Game.Quest = 41;
        Play("OnClickStart");

        // Quest 41 needs 700 Dorium and 5 Gezerium, while quest 1 needs only 200 Dorium and shows
        // no second task.
        Assert.Equal(new[] { "Dorium - 700" }, Texts("Task1"));
        Assert.Equal(new[] { "Gezerium - 5" }, Texts("Task4"));

        Game.Quest = 1;
        Do("OnClickReturn", "OnClickStart");
        Assert.Equal(new[] { "Dorium - 200" }, Texts("Task1"));
        Assert.Empty(Texts("Task2"));
    }

    [Fact]
    public void ACompletedQuestIsPaidOnceWhenTheSceneStarts()
    {
        Game.AddCurrentQuestResourcesMined(GameSettings.AsteroidType.Black, 200);
        // Returning and starting again must not pay the completed quest a second time: 30 coins
        // once, and quest 2 then asks for 275.
        Play("OnClickStart", "OnClickReturn", "OnClickStart");

        Assert.Equal(30, Game.Coins);
        Assert.Equal(2, Game.Quest);
        Assert.Equal(new[] { "Dorium - 275" }, Texts("Task1"));
    }
}
