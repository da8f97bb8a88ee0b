/*
 * Drives MainMenu, the shop and their pop-ups through Host commands, then checks stored state, UI
 * texts and the social platform's counters. Tests set GameManager fields or the platform before
 * Play to model an earlier state, then compare coins, unlocks and scene names after each command.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Purchasing;
using UnityEngine.SceneManagement;
using UnityEngine.SocialPlatforms;
using UnityEngine.VR;
using Xunit;

/// <summary>The main menu and the shop, played from the start as the example host runs them.</summary>
public class MenuTests : Scene
{
    [Fact]
    public void TheFirstLaunchSetsUpSignsInAndPostsAndTheSplashShowsOnce()
    {
        // A low stored health must be brought back to 100 by the first launch.
        Game.ShipHealth = 3;
        Play();

        Assert.Equal("MainMenu", Loaded);
        Assert.False(Game.IsLocationLocked(GameSettings.LocationType.Earth));
        Assert.False(Game.IsGunLocked(GameSettings.GunType.MachineGun));
        Assert.Equal(100, Game.ShipHealth);
        Assert.Equal(new[] { "Splash" }, Texts("Splash"));
        Assert.True(Game.IsPlayServicesAuth());
        // On sign-in, the quests leaderboard is posted the current quest, 1.
        Assert.Equal(1, Platform.Scores["LEADERBOARD_ID_QUESTS"]);

        // The round trip through the shop checks that the splash appears only on the first visit
        // to MainMenu, and that each board UI opens once.
        Do("OnClickLeaderboard", "OnClickAchievements", "OnClickUpgrade", "OnClickReturn");
        Assert.Equal("MainMenu", Loaded);
        Assert.Empty(Texts("Splash"));
        Assert.Equal(1, Platform.LeaderboardUIShown);
        Assert.Equal(1, Platform.AchievementsUIShown);
    }

    [Fact]
    public void TheFinalMessageShowsOnceAndTheBoardsWaitForASignIn()
    {
        Game.UnlockLocation(GameSettings.LocationType.Planet3);
        // While sign-in is still under way, the board buttons must open no UI.
        Game.PlayServicesAuthenticating = true;
        Play("OnClickStart", "OnClickLocation 5", "OnClickReturn", "OnClickLeaderboard", "OnClickAchievements");

        var local = (Local)Social.Active;
        Assert.False(Game.IsPlayServicesAuth());
        Assert.Equal(0, local.LeaderboardUIShown + local.AchievementsUIShown);
        // Entering Planet3 and returning shows the final message; after Ok and another round trip
        // it must not come back.
        Assert.Equal(new[] { "Congrats! You finally made it to his home planet!" }, Texts("Message"));

        Do("OnClickOk", "OnClickUpgrade", "OnClickReturn");
        Assert.Equal("MainMenu", Loaded);
        Assert.Empty(Texts("Message"));
    }

    [Fact]
    public void SettingsFlipMusicAndSoundAndInfoOpensAndCloses()
    {
        Play("OnClickSettings", "OnClickMusic", "OnClickSound");
        Assert.Equal(new[] { "OFF", "OFF" }, Texts("Settings"));
        Assert.True(Game.Music && Game.Sound);
        // Turning both off mutes the music source on GameManager and the SFX source, while
        // Game.Music and Game.Sound stay true.
        Assert.True(Game.GetComponent<AudioSource>().mute);
        Assert.True(Game.SFX.GetComponent<AudioSource>().mute);

        Do("OnClickMusic");
        Assert.Equal(new[] { "ON", "OFF" }, Texts("Settings"));
        Assert.False(Game.GetComponent<AudioSource>().mute);

        Do("SettingsPopUp#0 OnClickOk", "OnClickInfo");
        Assert.Empty(Texts("Settings"));
        Assert.Single(Texts("Info"));

        Do("InfoPopUp#0 OnClickOk");
        Assert.Empty(Texts("Info"));
    }

    [Fact]
    public void TheShopSellsLocationsWeaponsAndHullForCoinsAndReturnsThroughTheBuffer()
    {
        Game.Coins = 1000;
        Play("OnClickUpgrade", "OnClickLocations");
        // Five location slots in a grid 1100 wide; after one purchase four remain and the width is
        // 880, so each slot takes 220.
        Assert.Equal(5, Object.FindObjectsOfType<UpgradeInventorySlot>().Length);
        Assert.Equal(1100, Grid().sizeDelta.x);

        Do("UpgradeInventorySlot#0 OnClick", "OnClickYes");
        Assert.False(Game.IsLocationLocked(GameSettings.LocationType.Mars));
        Assert.Equal(880, Grid().sizeDelta.x);
        // The purchase of Mars takes 1000 down to 800, which the cash text shows.
        Assert.Equal(new[] { "Cash: <color=#FFBB00FF>800 Cr</color>" }, Texts("Cash"));

        Do("OnClickWeapons", "UpgradeInventorySlot#1 OnClick", "OnClickYes");
        Assert.Equal(Vector3.zero, Grid().localPosition);
        Assert.False(Game.IsGunLocked(GameSettings.GunType.Cannon));
        Assert.Equal(5, Object.FindObjectsOfType<UpgradeInventorySlot>().Length);
        // Buying the same Cannon slot again raises its count to 2 and removes one slot, leaving
        // four.
        Do("UpgradeInventorySlot#1 OnClick", "OnClickYes");
        Assert.Equal(2, Game.GetGunsCount(GameSettings.GunType.Cannon));
        Assert.Equal(4, Object.FindObjectsOfType<UpgradeInventorySlot>().Length);

        Do("OnClickHealth", "UpgradeInventorySlot#0 OnClick", "OnClickYes");
        Assert.Equal(1, Game.ShipHealthLevel);
        Assert.Equal(180, Game.ShipHealth);
        Assert.Equal(200, Game.Coins);
        // Hull level 1 sets health to 180 and leaves 200 coins, and the next slot offers 350
        // health for 400 Cr.
        Assert.Equal(new[] { "Up to <color=#FFCC00FF>350 health</color>", "400 Cr" }, Texts("Grid"));

        // With 200 coins the 400 Cr upgrade is refused with a message instead of the yes/no
        // prompt, and the coins stay at 200.
        Do("UpgradeInventorySlot#0 OnClick");
        Assert.Equal(new[] { "Not enough credits." }, Texts("Message"));
        Assert.Empty(Texts("YesNo"));
        Assert.Equal(200, Game.Coins);

        // Records the scene names loaded during Return, which must pass through BufferScene to
        // MainMenu and turn VR off.
        var loaded = new List<string>();
        UnityEngine.Events.UnityAction<UnityEngine.SceneManagement.Scene, LoadSceneMode> record = (s, m) => loaded.Add(s.name);
        SceneManager.sceneLoaded += record;
        Do("OnClickReturn");
        SceneManager.sceneLoaded -= record;
        Assert.Equal(new[] { "BufferScene", "MainMenu" }, loaded);
        Assert.False(VRSettings.enabled);
    }

    [Fact]
    public void StoreCoinsComeOnlyFromAPaidPurchaseAndOnce()
    {
        // Until a paid purchase is marked, buying in the store must send PurchaseFaild and give no
        // coins.
        var failed = Listen(Notification.ID.PurchaseFaild);
        Play("OnClickUpgrade", "OnClickStore", "UpgradeInventorySlot#1 OnClick", "OnClickYes");
        Assert.Single(failed);
        Assert.Equal(0, Game.Coins);

        UnityPurchasing.MarkPaidForTest();
        Do("UpgradeInventorySlot#1 OnClick", "OnClickYes");
        Assert.Equal(5000, Game.Coins);

        // A repeated success notification for the same product must not pay its 5000 coins again.
        var repeated = new Notification(Notification.ID.ItemPurchaseSuccess);
        repeated.Data["ProductId"] = "consumable_coins2";
        NotificationCenter.Send(repeated);
        Assert.Equal(5000, Game.Coins);
    }

    [Fact]
    public void EscapeIsSentAndTheDebugKeysWorkOnlyInTheEditor()
    {
        var escapes = Listen(Notification.ID.EscButtonClick);
        // Outside the editor only Escape has an effect: it is sent once, while F3 and F5 give no
        // coins.
        Play("key Escape", "key F3", "key F5");
        Assert.Single(escapes);
        Assert.Equal(0, Game.Coins);

        // In the editor, F3 adds 100, F5 brings the coins to 100000 and unlocks PlasmaGun, and F12
        // clears the coins to 0.
        Application.isEditor = true;
        Do("key F3");
        Assert.Equal(100, Game.Coins);
        Do("key F5");
        Assert.Equal(100000, Game.Coins);
        Assert.False(Game.IsGunLocked(GameSettings.GunType.PlasmaGun));
        Do("key F12");
        Assert.Equal(0, Game.Coins);
    }

    /// <summary>
    /// The cast throws if the transform of Grid is not a RectTransform.
    /// </summary>
    private static RectTransform Grid()
    {
        return (RectTransform)GameObject.Find("Grid").transform;
    }
}
