/*
 * Builds every scene's objects in code. Register runs once: it makes the shared prototypes and
 * named assets and hooks SceneManager.sceneLoaded, so that Build fills each known scene as it
 * loads. Each scene method creates GameObjects with Obj and attaches components with Add, which
 * writes their fields by reflection. The scene methods wire in the prototypes kept in the static
 * fields and fresh name-only assets from Assets. Prototypes pass through Engine.MarkAsset before
 * any scene field refers to them.
 */
using System;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// The editor's part: each scene's objects, components and serialized fields, wired as the scripts
/// use them, and the assets they load or copy. Art and sounds are blank placeholders named as the
/// code looks them up.
/// </summary>
public static class Layouts
{
    /// <summary>
    /// Keeps Register from rebuilding the prototypes or subscribing Build twice, which would build
    /// every scene twice.
    /// </summary>
    private static bool _registered;
    /// <summary>
    /// Prototypes made once in Register and reused on each load of the scenes that take them.
    /// </summary>
    private static GameObject _stationPanel;
    private static GameObject _asteroid;
    private static GameObject _enemy;
    private static GameObject[] _bullets;

    public static void Register()
    {
        if (_registered)
        {
            return;
        }

        _registered = true;
        // SoundName is a non-public nested enum, so it is fetched by reflection; one clip per enum
        // name gives SoundManager a clip for each name.
        Type soundName = typeof(SoundManager).GetNestedType("SoundName", BindingFlags.NonPublic);
        GameObject soundManager = Obj("SoundManager");
        Add<SoundManager>(soundManager, "_audioClips", Assets<AudioClip>(Enum.GetNames(soundName)));
        Resources.Add("SoundManager", soundManager);
        // Ten sprites named "0" to "9"; Host's Digits turns a digit sprite back into its character
        // from this name.
        Resources.Add("Number", Assets<Sprite>("0", "1", "2", "3", "4", "5", "6", "7", "8", "9"));

        _stationPanel = Obj("StationPanel");
        // The panel is a prototype; LocationScene hands it to StationSelectController.
        Add<StationPanel>(_stationPanel, "_text", Label("Label", _stationPanel.transform));
        Engine.MarkAsset(_stationPanel);

        _asteroid = Obj("Asteroid");
        // One texture per AsteroidType name, in enum order.
        Add<AsteroidController>(_asteroid, "_meshRenderer", _asteroid.AddComponent<MeshRenderer>(),
            "_asteroidTex", Assets<Texture2D>(Enum.GetNames(typeof(GameSettings.AsteroidType))));
        Add<Collider>(_asteroid, "radius", 1f);
        Engine.MarkAsset(_asteroid);

        // The enemy bullet is reached only through the enemy's _bulletProto; MarkAsset returns its
        // object, so it can be passed inline.
        GameObject enemyBullet = Obj("EnemyBullet");
        enemyBullet.AddComponent<EnemyBulletController>();
        enemyBullet.AddComponent<AudioSource>();
        _enemy = Obj("Enemy");
        _enemy.AddComponent<SpriteRenderer>();
        Add<EnemyController>(_enemy, "_guns", new[] { Obj("Gun", _enemy.transform).transform },
            "_bulletProto", Engine.MarkAsset(enemyBullet));
        Add<Collider>(_enemy, "radius", 1f);
        Engine.MarkAsset(_enemy);

        // One set of explosion and hit objects, shared by all four bullet prototypes.
        GameObject[] explosions = { Sound("AsteroidExplosion"), Sound("EnemyExplosion") };
        GameObject hit = Sound("HitDamage");
        // In this order the bullets become AimController._bulletObjects in AsteroidsScene.
        _bullets = new[] { "MachineGunBullet", "CannonBullet", "RocketBullet", "PlasmaBullet" }.Select(name =>
        {
            GameObject bullet = Obj(name);
            Add<BulletController>(bullet, "_explosionObjects", explosions, "_hitDamage", hit);
            Add<Collider>(bullet, "radius", 0.2f);
            return Engine.MarkAsset(bullet);
        }).ToArray();

        // Runs on every scene load, including the first MainMenu load in Host.Start, which is why
        // Register has to run before that load.
        SceneManager.sceneLoaded += (scene, mode) => Build(scene.name);
    }

    private static void Build(string scene)
    {
        // Cases match the GameManager.SceneName names that Host and the scripts load by ToString;
        // any other name builds nothing.
        switch (scene)
        {
            case "MainMenu":
                MainMenu();
                break;
            case "UpgradeScene":
                UpgradeScene();
                break;
            case "LocationScene":
                LocationScene();
                break;
            case "AsteroidsScene":
                AsteroidsScene();
                break;
        }
    }

    private static void MainMenu()
    {
        // Settings and Info start inactive; they are popups that appear only when activated.
        GameObject settings = Obj("Settings", null, false);
        Add<SettingsPopUp>(settings, "_musicText", Label("Music", settings.transform),
            "_soundText", Label("Sound", settings.transform));
        GameObject info = Obj("Info", null, false);
        info.AddComponent<InfoPopUp>();
        // No field refers to the About label; it exists as a child of Info, so Screen lists it
        // only while Info is active.
        Label("About", info.transform, "Clear the stations of asteroids, fight enemy ships, mine for quests.");
        Add<MainMenu>(Obj("MainMenu"), "_splash", Label("Splash", null, "Splash").gameObject,
            "_settings", settings.GetComponent<SettingsPopUp>(), "_info", info.GetComponent<InfoPopUp>(),
            "_messagePopUp", MessagePopUp(), "_camera", Obj("Camera").AddComponent<Camera>());
    }

    private static void UpgradeScene()
    {
        Camera camera = Obj("Camera").AddComponent<Camera>();
        Add<UpgradeScene>(Obj("UpgradeScene"), "_cash", Label("Cash", null), "_camera", camera);

        GameObject yesNo = Obj("YesNo", null, false);
        Add<YesNoPopUp>(yesNo, "_message", Label("Question", yesNo.transform));

        // Built with a RectTransform so its size can be set; it stays inactive as the slot
        // prototype, and it points at this scene's YesNo popup and a Message popup of its own.
        GameObject slot = new GameObject("Slot", typeof(RectTransform));
        slot.SetActive(false);
        ((RectTransform)slot.transform).sizeDelta = new Vector2(200, 300);
        Add<UpgradeInventorySlot>(slot, "_icon", Obj("Icon", slot.transform).AddComponent<Image>(),
            "_title", Label("Title", slot.transform), "_price", Label("Price", slot.transform),
            "_yesnoPopUp", yesNo.GetComponent<YesNoPopUp>(), "_messagePopUp", MessagePopUp());

        GameObject canvas = Obj("Canvas");
        // The grid gets a RectTransform and sits under the canvas, which is placed at z 3.
        GameObject grid = new GameObject("Grid", typeof(RectTransform));
        grid.transform.SetParent(canvas.transform);
        canvas.transform.position = new Vector3(0, 0, 3);
        // Spacing is 20 units horizontally and none vertically.
        Add<GridLayoutGroup>(grid, "spacing", new Vector2(20, 0));
        // Weapons are ten sprites, GunClass1 to GunClass10; _money and _health take the one sprite
        // from a one-name array.
        Add<UpgradeInventory>(Obj("Inventory"), "_slotProto", slot,
            "_locations", Assets<Sprite>(Enum.GetNames(typeof(GameSettings.LocationType))),
            "_weapons", Assets<Sprite>(Enumerable.Range(1, 10).Select(i => "GunClass" + i).ToArray()),
            "_money", Assets<Sprite>("Money")[0], "_health", Assets<Sprite>("Health")[0],
            "_inApp", Obj("InApp").AddComponent<InAppPurchaseManager>(),
            "_gridGroup", grid.GetComponent<GridLayoutGroup>());
    }

    private static void LocationScene()
    {
        GameObject stations = Obj("Stations");
        Add<StationSelectController>(stations, "_stationPanel", _stationPanel);
        // Four task panels: LocationScene.UpdateTasks fills one for each quest resource type and
        // hides the rest.
        ControlPanelTask[] tasks = Enumerable.Range(1, 4).Select(i =>
        {
            GameObject task = Obj("Task" + i);
            return Add<ControlPanelTask>(task, "_taskText", Label("Text", task.transform),
                "_icon", Obj("Icon", task.transform).AddComponent<SpriteRenderer>(),
                "_iconsSprite", Assets<Sprite>(Enum.GetNames(typeof(GameSettings.AsteroidType))));
        }).ToArray();
        Add<LocationScene>(Obj("LocationScene"), "_stationSelect", stations.GetComponent<StationSelectController>(),
            "_tasks", tasks);
    }

    private static void AsteroidsScene()
    {
        // Empty parents that AsteroidsScene fills with copies of the prototypes; the info
        // controllers are given the same objects.
        GameObject asteroids = Obj("Asteroids");
        GameObject enemies = Obj("Enemies");
        // Nothing here keeps a reference to it; it is found only by its name.
        Obj("EnemyBullets");
        GameObject aim = Obj("Aim");
        // The aim starts 10 units ahead on z; Host's look command moves this same object.
        aim.transform.position = new Vector3(0, 0, 10);
        Add<AimController>(aim, "_bulletObjects", _bullets);
        // A trigger collider of radius 0.5 on the aim.
        Add<Collider>(aim, "radius", 0.5f, "isTrigger", true);

        GameObject hud = Obj("MissionControl");
        // Four unit panels under the HUD, each with its own bars, pivots and icon, plus the
        // AsteroidType icon sprites.
        UIUnitInfo[] units = Enumerable.Range(1, 4).Select(i =>
        {
            Transform unit = Obj("Unit" + i, hud.transform).transform;
            return Add<UIUnitInfo>(unit.gameObject, "_minedEdge", Sprite("MinedEdge", unit),
                "_leftEdge", Sprite("LeftEdge", unit), "_minedScale", Sprite("MinedScale", unit),
                "_leftScale", Sprite("LeftScale", unit), "_minedPivot", Obj("MinedPivot", unit).transform,
                "_leftPivot", Obj("LeftPivot", unit).transform, "_icon", Sprite("Icon", unit),
                "_iconSprites", Assets<Sprite>(Enum.GetNames(typeof(GameSettings.AsteroidType))));
        }).ToArray();
        SpriteRenderer banner = Sprite("MissionComplete", hud.transform);
        // Alpha 0, so the banner is invisible from the start.
        banner.color = new Color(1, 1, 1, 0);
        // HealthCount gets three digit renderers and AsteroidsCount two; Host's Digits reads them
        // back in that order.
        Add<UIMissionControl>(hud, "_units", units, "_healthCountPivot", Obj("HealthPivot", hud.transform).transform,
            "_asteroidsCountPivot", Obj("AsteroidsPivot", hud.transform).transform, "_missionComplete", banner,
            "_healthCountText", Number("HealthCount", hud.transform, 3),
            "_asteroidsCountText", Number("AsteroidsCount", hud.transform, 2));

        GameObject asteroidInfo = Obj("AsteroidInfo");
        GameObject asteroidMain = Obj("Main", asteroidInfo.transform);
        Add<UIAsteroidInfoController>(asteroidInfo, "_asteroidsParent", asteroids, "_main", asteroidMain,
            "_multiSeparators", Obj("Separators", asteroidMain.transform),
            "_animQuads", new[] { Obj("Quad1", asteroidMain.transform).transform, Obj("Quad2", asteroidMain.transform).transform },
            "_scales", Enumerable.Range(1, 4).Select(i => Sprite("Scale" + i, asteroidMain.transform)).ToArray(),
            "_singleIconSprites", Assets<Sprite>(Enum.GetNames(typeof(GameSettings.AsteroidType))),
            "_singleIcon", Sprite("Icon", asteroidMain.transform));

        GameObject enemyInfo = Obj("EnemyInfo");
        GameObject enemyMain = Obj("Main", enemyInfo.transform);
        Add<UIEnemyInfoController>(enemyInfo, "_enemiesParent", enemies, "_main", enemyMain,
            "_aims", new[] { Obj("Aim1", enemyMain.transform).transform, Obj("Aim2", enemyMain.transform).transform },
            "_scale", Obj("Scale", enemyMain.transform).transform);

        GameObject shipAim = Obj("ShipAim");
        Add<UIShipAim>(shipAim, "_cross", Obj("Cross", shipAim.transform).transform,
            "_sideRounds", new[] { Obj("Round1", shipAim.transform).transform, Obj("Round2", shipAim.transform).transform },
            "_rightScales", new[] { Obj("Bar1", shipAim.transform).transform, Obj("Bar2", shipAim.transform).transform });

        // Two base themes and two battle themes.
        Add<MusicController>(Obj("Music"), "_audioClips", Assets<AudioClip>("Space1", "Space2"),
            "_battle", Assets<AudioClip>("Battle1", "Battle2"));

        GameObject gun = Obj("Gun");
        // Bullets spawn at the gun's position and rotation in AsteroidsScene.OnShot, half a unit
        // below the origin.
        gun.transform.position = new Vector3(0, -0.5f, 0);
        // Every name here must be a field of AsteroidsScene; the prototypes come from Register.
        Add<AsteroidsScene>(Obj("AsteroidsScene"), "_asteroidProto", _asteroid, "_enemyProto", _enemy,
            "_asteroidsParent", asteroids.transform, "_enemiesParent", enemies.transform, "_gun", gun.transform,
            "_missionControl", hud.GetComponent<UIMissionControl>());
    }

    private static MessagePopUp MessagePopUp()
    {
        // Each call makes a new, inactive Message popup, so MainMenu and the upgrade slot each get
        // their own.
        GameObject message = Obj("Message", null, false);
        return Add<MessagePopUp>(message, "_message", Label("MessageText", message.transform));
    }

    private static GameObject Sound(string name)
    {
        // A marked object carrying only an AudioSource, used as a prototype.
        GameObject go = Obj(name);
        go.AddComponent<AudioSource>();
        return Engine.MarkAsset(go);
    }

    private static UINumberController Number(string name, Transform parent, int digits)
    {
        GameObject number = Obj(name, parent);
        // Digit1 comes first in _numbers, so it is the leftmost character in Digits.
        return Add<UINumberController>(number, "_numbers",
            Enumerable.Range(1, digits).Select(i => Sprite("Digit" + i, number.transform)).ToArray());
    }

    private static GameObject Obj(string name, Transform parent = null, bool active = true)
    {
        var go = new GameObject(name);
        go.transform.SetParent(parent);
        // Passing false creates the object hidden; popups and the slot prototype rely on this.
        go.SetActive(active);
        return go;
    }

    private static Text Label(string name, Transform parent, string text = "")
    {
        // The label's text defaults to empty.
        return Add<Text>(Obj(name, parent), "text", text);
    }

    private static SpriteRenderer Sprite(string name, Transform parent)
    {
        return Obj(name, parent).AddComponent<SpriteRenderer>();
    }

    private static T[] Assets<T>(params string[] names) where T : UnityEngine.Object, new()
    {
        // Each asset is a new T with only its name set; for example, Assets<Sprite>("Money")[0] is
        // one sprite named Money.
        return names.Select(n => new T { name = n }).ToArray();
    }

    /// <summary>Adds a component and sets its serialized fields, private ones too, by name.</summary>
    private static T Add<T>(GameObject go, params object[] fields) where T : Component
    {
        T component = go.AddComponent<T>();
        // Fields come in name-value pairs: ("_text", label) sets _text to label, so the count must
        // be even.
        for (int i = 0; i < fields.Length; i += 2)
        {
            // The field is looked up on T itself, so private fields of a base class are not found.
            // An unknown name gives null and SetValue throws; a value of the wrong type also
            // throws.
            FieldInfo field = typeof(T).GetField((string)fields[i], BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance);
            field.SetValue(component, fields[i + 1]);
        }
        return component;
    }
}
