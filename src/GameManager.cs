/*
 * Keeps the player's saved progress in PlayerPrefs and runs the game-wide services that sit beside
 * it: music, the sound-effects manager, station respawn countdowns and Google Play Games sign-in,
 * leaderboards and achievements. Most state is read straight from PlayerPrefs on each access,
 * under keys built by joining enum names, ids and quest numbers, so nothing is cached in fields.
 * Each write is followed by a NotificationCenter message, so listeners read the new value.
 * Initialize must run before the music methods, because it creates the audio source they use, and
 * it also starts sign-in.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using GooglePlayGames;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.SocialPlatforms;

public class GameManager : Singleton<GameManager>
{
    /// <summary>
    /// Only used as the type of CurrentSceneName; nothing here stores it.
    /// </summary>
    public enum SceneName
    {
        MainMenu,
        LocationScene,
        AsteroidsScene,
        UpgradeScene,
        BufferScene,
    }

    /// <summary>
    /// Member names, not their numbers, become PlayerPrefs keys or key parts through ToString or
    /// string concatenation. Renaming a member moves its data to a new key and leaves old saves
    /// unread; reordering members is harmless.
    /// </summary>
    private enum DataId
    {
        Music,
        Sound,
        UserScore,
        UserCoins,
        CurrentGunType,
        UpgradeGunSpeed,
        UpgradeGunPower,
        UpgradeAim,
        LocationLocked,
        CurrentQuest,
        StationRespawnTime,
        DestroyCount,
        ShotsCount,
        MissCount,
        GunsCount,
        CargoLevel,
        ShipHealthLevel,
        AsteroidResourceCount,
        Enemy,
        ShipHealth,
        QuestResourcesMined,
        QuestComplete,
        GunLocked,
        StationsCleared,
        FinalGame,
        FinalGameShowed,
        FirstInitialize,
        Achievement,
        Updated,

    }
    
    /// <summary>
    /// Protected, so other code can't build the object with new and goes through the Singleton
    /// base.
    /// </summary>
    protected GameManager()
    {

    }

    /// <summary>
    /// Stored as 1 or 0 by SetStoredBool; a missing key reads false.
    /// </summary>
    public bool FinalGame
    {
        get { return GetStoredBool(DataId.FinalGame); }
        set { SetStoredBool(DataId.FinalGame, value); }
    }
    
    public bool FinalGameShowed
    {
        get { return GetStoredBool(DataId.FinalGameShowed); }
        set { SetStoredBool(DataId.FinalGameShowed, value); }
    }
    
    

    public bool Music
    {
        get { return GetStoredBool(DataId.Music); }
        set
        {
            // The value is saved before the message is sent, so handlers that read Music see the
            // new setting.
            SetStoredBool(DataId.Music, value);
            NotificationCenter.Send(Notification.ID.MusicSettingsUpdate);
        }
    }

    public bool Sound
    {
        get { return GetStoredBool(DataId.Sound); }
        set
        {
            SetStoredBool(DataId.Sound, value);
            NotificationCenter.Send(Notification.ID.SoundSettingsUpdate);
        }
    }

    public int Score
    {
        // A compound assignment such as Score += n reads through this getter and then writes once
        // through the setter, so it sends a single UserScoreUpdate.
        get { return PlayerPrefs.GetInt(DataId.UserScore.ToString(), 0); }
        set
        {
            PlayerPrefs.SetInt(DataId.UserScore.ToString(), value);
            NotificationCenter.Send(Notification.ID.UserScoreUpdate);
        }
    }

    public int Coins
    {
        get { return PlayerPrefs.GetInt(DataId.UserCoins.ToString(), 0); }
        set
        {
            PlayerPrefs.SetInt(DataId.UserCoins.ToString(), value);
            NotificationCenter.Send(Notification.ID.UserCoinsUpdate);
        }
    }
    
    public int StationsCleared
    {
        get { return PlayerPrefs.GetInt(DataId.StationsCleared.ToString(), 0); }
        set
        {
            PlayerPrefs.SetInt(DataId.StationsCleared.ToString(), value);
            NotificationCenter.Send(Notification.ID.UserStationsClearedUpdate);
        }
    }

    public int ShipHealthLevel
    {
        get { return PlayerPrefs.GetInt(DataId.ShipHealthLevel.ToString(), 0); }
        set
        {
            PlayerPrefs.SetInt(DataId.ShipHealthLevel.ToString(), value);
            NotificationCenter.Send(Notification.ID.ShipHealthUpdate);
        }
    }
    
    public int ShipHealth
    {
        get { return PlayerPrefs.GetInt(DataId.ShipHealth.ToString(), 0); }
        set
        {
            // Negative values are clamped, so -5 is stored as 0; there is no upper clamp.
            value = value < 0 ? 0 : value;
            PlayerPrefs.SetInt(DataId.ShipHealth.ToString(), value);
            NotificationCenter.Send(Notification.ID.ShipHealthUpdate);
        }
    }

    public int CargoLevel
    {
        get { return PlayerPrefs.GetInt(DataId.CargoLevel.ToString(), 0); }
        set
        {
            PlayerPrefs.SetInt(DataId.CargoLevel.ToString(), value);
            NotificationCenter.Send(Notification.ID.CargoLevelUpdate);
        }
    }

    public int Quest
    {
        // Defaults to quest 1 when nothing is saved. Quest-scoped keys below include this number,
        // so changing it switches which quest's flags and counters are read.
        get { return PlayerPrefs.GetInt(DataId.CurrentQuest.ToString(), 1); }
        set
        {
            PlayerPrefs.SetInt(DataId.CurrentQuest.ToString(), value);
            NotificationCenter.Send(Notification.ID.CurrentQuestUpdate);
        }
    }

    public GameSettings.GunType CurrentGun
    {
        // The stored int is cast back to the enum; an unsaved key gives 0, the GunType member
        // whose value is 0.
        get { return (GameSettings.GunType) PlayerPrefs.GetInt(DataId.CurrentGunType.ToString(), 0); }
        set
        {
            PlayerPrefs.SetInt(DataId.CurrentGunType.ToString(), (int) value);
            NotificationCenter.Send(Notification.ID.CurrentGunTypeUpdate);
        }
    }
    

    public int GetGunSpeedUpgrade(GameSettings.GunType gunType)
    {
        // The key joins the enum names, e.g. MachineGun gives "MachineGunUpgradeGunSpeed"; each
        // gun type keeps its own level.
        return PlayerPrefs.GetInt(string.Empty + gunType + DataId.UpgradeGunSpeed, 0);
    }

    public void IncreaseGunSpeedUpgrade(GameSettings.GunType gunType)
    {
        // No upper bound is checked here; each call adds one level.
        var count = GetGunSpeedUpgrade(gunType);
        PlayerPrefs.SetInt(string.Empty + gunType + DataId.UpgradeGunSpeed, count + 1);
        NotificationCenter.Send(new Notification(Notification.ID.GunSpeedUpgrade) {Data = {{"GunType", gunType}}});
    }

    public int GetGunPowerUpgrade(GameSettings.GunType gunType)
    {
        return PlayerPrefs.GetInt(string.Empty + gunType + DataId.UpgradeGunPower, 0);
    }

    public void IncreaseGunPowerUpgrade(GameSettings.GunType gunType)
    {
        var count = GetGunPowerUpgrade(gunType);
        PlayerPrefs.SetInt(string.Empty + gunType + DataId.UpgradeGunPower, count + 1);
        NotificationCenter.Send(new Notification(Notification.ID.GunPowerUpgrade) {Data = {{"GunType", gunType}}});
    }

    public int GetAimUpgrade()
    {
        // Aim is a single shared level, not kept per gun.
        return PlayerPrefs.GetInt(string.Empty + DataId.UpgradeAim, 0);
    }

    public void IncreaseAimUpgrade()
    {
        var count = GetAimUpgrade();
        PlayerPrefs.SetInt(string.Empty + DataId.UpgradeAim, count + 1);
        NotificationCenter.Send(Notification.ID.AimUpgrade);
    }

    public bool IsQuestComplete()
    {
        // Keyed by the current quest, e.g. quest 3 reads "3QuestComplete"; any nonzero value
        // counts as complete.
        return PlayerPrefs.GetInt(string.Empty + Quest + DataId.QuestComplete, 0) != 0;
    }

    public void SetQuestComplete()
    {
        PlayerPrefs.SetInt(string.Empty + Quest + DataId.QuestComplete, 1);
        NotificationCenter.Send(Notification.ID.QuestComplete);
    }

    public int GetCurrentQuestResourcesMined(GameSettings.AsteroidType resType)
    {
        // Per quest and per asteroid type, e.g. quest 3 and a type named X give
        // "3QuestResourcesMinedX".
        return PlayerPrefs.GetInt(string.Empty + Quest + DataId.QuestResourcesMined + resType, 0);
    }

    public void AddCurrentQuestResourcesMined(GameSettings.AsteroidType resType, int resCount)
    {
        var count = GetCurrentQuestResourcesMined(resType);
        // resCount is added as given, so a negative count lowers the total.
        PlayerPrefs.SetInt(string.Empty + Quest + DataId.QuestResourcesMined + resType, count + resCount);

        NotificationCenter.Send(Notification.ID.CurrentQuestInfoUpdate);
    }

    public void ResetCurrentQuestResourcesMined(GameSettings.AsteroidType resType)
    {
        PlayerPrefs.SetInt(string.Empty + Quest + DataId.QuestResourcesMined + resType, 0);
        NotificationCenter.Send(Notification.ID.CurrentQuestInfoUpdate);
    }

    public bool IsLocationLocked(GameSettings.LocationType locType)
    {
        // A missing key reads 0, so every location starts locked until UnlockLocation stores 1.
        return PlayerPrefs.GetInt(string.Empty + locType + DataId.LocationLocked, 0) == 0;
    }

    public void UnlockLocation(GameSettings.LocationType locType)
    {
        PlayerPrefs.SetInt(string.Empty + locType + DataId.LocationLocked, 1);
        NotificationCenter.Send(new Notification(Notification.ID.LocationUnlocked)
        {
            Data = {{"LocationType", locType}}
        });
    }

    public bool IsGunLocked(GameSettings.GunType gunType)
    {
        // Same rule as locations: no key means locked.
        return PlayerPrefs.GetInt(string.Empty + gunType + DataId.GunLocked, 0) == 0;
    }

    public void UnlockGun(GameSettings.GunType gunType)
    {
        PlayerPrefs.SetInt(string.Empty + gunType + DataId.GunLocked, 1);
        NotificationCenter.Send(new Notification(Notification.ID.GunUnlocked)
        {
            Data = {{"GunType", gunType}}
        });
    }

    public int GetStationRespawnTime(GameSettings.LocationType locType, int stationId)
    {
        // Remaining respawn seconds, keyed by location and station, e.g. Mars station 2 uses
        // "MarsStationRespawnTime2"; 0 when unset.
        return PlayerPrefs.GetInt(string.Empty + locType + DataId.StationRespawnTime + stationId, 0);
    }

    // Stations whose countdown chain is running, by their stored key.
    private readonly HashSet<string> _stationRespawnCountdowns = new HashSet<string>();

    /// <summary>
    /// One tick of a countdown chain: after a one-second wait it reads the stored time again, so a
    /// value rewritten mid-chain takes effect at the next tick. Starting with 3 stores 2, 1, 0 on
    /// the first three ticks and sends StationRespawnFinished on the fourth, about four seconds in;
    /// a start value of 0 or below finishes after one second.
    /// </summary>
    private IEnumerator ReduceStationRespawnTime(GameSettings.LocationType locType, int stationId)
    {
        yield return new WaitForSeconds(1);

        var count = GetStationRespawnTime(locType, stationId);
        if (count <= 0)
        {
            // Removing the key lets a later SetStationRespawnTimer start a new chain for this
            // station.
            _stationRespawnCountdowns.Remove(string.Empty + locType + DataId.StationRespawnTime + stationId);
            NotificationCenter.Send(new Notification(Notification.ID.StationRespawnFinished)
            {
                Data = {{"LocationType", locType}, {"StationId", stationId}}
            });
            yield break;
        }

        PlayerPrefs.SetInt(string.Empty + locType + DataId.StationRespawnTime + stationId, count - 1);
        NotificationCenter.Send(new Notification(Notification.ID.StationRespawnUpdate)
        {
            Data = {{"LocationType", locType}, {"StationId", stationId}}
        });
        // Each tick starts a fresh coroutine instead of looping, so the chain runs on this
        // object's coroutine runner.
        StartCoroutine(ReduceStationRespawnTime(locType, stationId));
    }

    public void SetStationRespawnTimer(GameSettings.LocationType locType, int stationId, int time)
    {
        // The time is stored before the chain check, so a running chain picks up the new value on
        // its next tick instead of a second chain being started.
        PlayerPrefs.SetInt(string.Empty + locType + DataId.StationRespawnTime + stationId, time);

        NotificationCenter.Send(new Notification(Notification.ID.StationRespawnStart)
        {
            Data = {{"LocationType", locType}, {"StationId", stationId}}
        });
        // One countdown chain a station: a chain already running goes on from the new time.
        if (_stationRespawnCountdowns.Add(string.Empty + locType + DataId.StationRespawnTime + stationId))
        {
            // Add returns false when the key is already present, which keeps it to one chain for
            // each station.
            StartCoroutine(ReduceStationRespawnTime(locType, stationId));
        }
    }

    public int GetUserResourceCount(GameSettings.AsteroidType asteroid)
    {
        return PlayerPrefs.GetInt(string.Empty + asteroid + DataId.AsteroidResourceCount, 0);
    }

    public void IncreaseUserResourceCount(GameSettings.AsteroidType asteroid, int value)
    {
        int count = GetUserResourceCount(asteroid);
        // Adds value as given, with no floor at zero.
        PlayerPrefs.SetInt(string.Empty + asteroid + DataId.AsteroidResourceCount, count + value);
        NotificationCenter.Send(new Notification(Notification.ID.UserResourceCountUpdate)
        {
            Data = {{"AsteroidType", asteroid}}
        });
    }
    
    public int GetEnemyDestroyCount()
    {
        // The key is the two names joined: "EnemyDestroyCount".
        return PlayerPrefs.GetInt(string.Empty + DataId.Enemy + DataId.DestroyCount, 0);
    }
    
    public void IncreaseEnemyDestroyCount(int health)
    {
        int count = GetEnemyDestroyCount();
        PlayerPrefs.SetInt(string.Empty + DataId.Enemy + DataId.DestroyCount, count + 1);

        NotificationCenter.Send(Notification.ID.EnemyDestroyCountUpdate);

        // The score gain is a third of health, truncated: health 10 adds 3, and health below 3
        // adds nothing.
        int valueToAdd = (int) (health / 3f);
        Score += valueToAdd;       
    }

    public int GetAsteroidDestroyCount(GameSettings.AsteroidType asteroid)
    {
        return PlayerPrefs.GetInt(string.Empty + asteroid + DataId.DestroyCount, 0);
    }

    public void IncreaseAsteroidDestroyCount(GameSettings.AsteroidType asteroid, int health)
    {
        int count = GetAsteroidDestroyCount(asteroid);
        PlayerPrefs.SetInt(string.Empty + asteroid + DataId.DestroyCount, count + 1);

        NotificationCenter.Send(new Notification(Notification.ID.DestroyAsteroidsCountUpdate)
        {
            Data = {{"AsteroidType", asteroid}}
        });

        // A tenth of health, truncated: health 25 adds 2, and health below 10 adds 0.
        int valueToAdd = (int)(health / 10f);
        Score += valueToAdd;

    }

    public int GetAllTypeAsteroidDestroyCount()
    {
        int count = 0;
        // Sums over every AsteroidType member, so a newly added type is counted with no change
        // here.
        var resTypes = (GameSettings.AsteroidType[]) Enum.GetValues(typeof(GameSettings.AsteroidType));
        foreach (var resType in resTypes)
        {
            count += GetAsteroidDestroyCount(resType);
        }
        return count;
    }

    public int GetShotsCount(GameSettings.GunType gunType)
    {
        return PlayerPrefs.GetInt(string.Empty + gunType + DataId.ShotsCount, 0);
    }

    public void IncreaseShotsCount()
    {
        // Counted against whichever gun is current at call time.
        var gunType = CurrentGun;
        int count = GetShotsCount(gunType);
        PlayerPrefs.SetInt(string.Empty + gunType + DataId.ShotsCount, count + 1);
        
        NotificationCenter.Send(new Notification(Notification.ID.ShootCountUpdate)
        {
            Data = {{"GunType", gunType}}
        });
    }

    public int GetAllShotCount()
    {
        int count = 0;
        var gunTypes = (GameSettings.GunType[]) Enum.GetValues(typeof(GameSettings.GunType));
        foreach (var gunType in gunTypes)
        {
            count += GetShotsCount(gunType);
        }
        return count;
    }
    
    public int GetMissCount(GameSettings.GunType gunType)
    {
        return PlayerPrefs.GetInt(string.Empty + gunType + DataId.MissCount, 0);
    }

    public void IncreaseMissCount()
    {
        var gunType = CurrentGun;
        int count = GetMissCount(gunType);
        PlayerPrefs.SetInt(string.Empty + gunType + DataId.MissCount, count + 1);

        // Misses send the same ShootCountUpdate id as shots, so one listener refreshes both
        // counts.
        NotificationCenter.Send(new Notification(Notification.ID.ShootCountUpdate)
        {
            Data = {{"GunType", gunType}}
        });
    }

    public int GetAllMissCount()
    {
        int count = 0;
        var gunTypes = (GameSettings.GunType[]) Enum.GetValues(typeof(GameSettings.GunType));
        foreach (var gunType in gunTypes)
        {
            count += GetMissCount(gunType);
        }
        return count;
    }

    public int GetGunsCount(GameSettings.GunType gunType)
    {
        // Defaults to 1, so each gun type counts as owning one before any increase.
        return PlayerPrefs.GetInt(string.Empty + gunType + DataId.GunsCount, 1);
    }

    public void IncreaseGunsCount(GameSettings.GunType gunType)
    {
        var count = GetGunsCount(gunType);
        PlayerPrefs.SetInt(string.Empty + gunType + DataId.GunsCount, count + 1);
        NotificationCenter.Send(new Notification(Notification.ID.GunsCountUpdate)
        {
            Data = {{"GunType", gunType}}
        });
    }

    private bool GetStoredBool(DataId id)
    {
        // Only exactly 1 reads true; any other stored int reads false.
        return PlayerPrefs.GetInt(id.ToString(), 0) == 1;
    }

    private void SetStoredBool(DataId id, bool value)
    {
        int intValue = value ? 1 : 0;
        PlayerPrefs.SetInt(id.ToString(), intValue);
    }

    /// <summary>
    /// Interpolates linearly between the gun's min and max damage by upgrade level over the last
    /// level index. With min 10, max 30 and 5 upgrade levels, level 2 gives 2/4 = 0.5 and 10 + 20 ×
    /// 0.5 = 20; level 4 gives 30.
    /// </summary>
    public int GetBulletDamage(GameSettings.GunType gunType)
    {
        var minDamage = Singleton<GameSettings>.Instance.GetGunMinBulletDamage(gunType);
        var maxDamage = Singleton<GameSettings>.Instance.GetGunMaxBulletDamage(gunType);
        var divValue = maxDamage - minDamage;

        var gunUpgradeValue = Singleton<GameManager>.Instance.GetGunPowerUpgrade(gunType);
        var gunMaxValue = Singleton<GameSettings>.Instance.GetGunPowerUpgradesCount(gunType);

        float value = (float)gunUpgradeValue / (gunMaxValue - 1);

        var bulletDamage = minDamage + divValue * value;
        // Mathf.RoundToInt sends a .5 result to the nearest even integer.
        return Mathf.RoundToInt(bulletDamage);
    }

    
    public void ResetPlayer()
    {
        // Wipes every key, including the first-initialize flag, achievement progress and respawn
        // times; each assignment and unlock after it sends its own notification.
        PlayerPrefs.DeleteAll();

        ShipHealthLevel = 5;
        Coins = 100000;
        Quest = 50;
        UnlockLocation(GameSettings.LocationType.Earth);
        UnlockLocation(GameSettings.LocationType.Mars);
        UnlockLocation(GameSettings.LocationType.Planet1);
        UnlockLocation(GameSettings.LocationType.Jupiter);
        UnlockLocation(GameSettings.LocationType.Planet2);
        UnlockLocation(GameSettings.LocationType.Planet3);
        UnlockGun(GameSettings.GunType.MachineGun);
        UnlockGun(GameSettings.GunType.Cannon);
        UnlockGun(GameSettings.GunType.Laser);
        UnlockGun(GameSettings.GunType.RocketGun);
        UnlockGun(GameSettings.GunType.PlasmaGun);

    }

    public void SetNextGun()
    {
        // Only the array's length is used, for wrap-around; the next gun is found by the enum's
        // integer value, not by position in this list.
        var gunTypes = new GameSettings.GunType[]
        {
            GameSettings.GunType.MachineGun,
            GameSettings.GunType.Cannon,
            GameSettings.GunType.Laser,
            GameSettings.GunType.RocketGun,
            GameSettings.GunType.PlasmaGun
        };

        var index = (int) CurrentGun;
        index++;
        // Past the end it wraps to 0, e.g. value 4 becomes 5, which equals the length, so it
        // returns to 0. Lock state is not checked.
        index = index < gunTypes.Length ? index : 0;

        CurrentGun = (GameSettings.GunType) index;
    }

    /// <summary>
    /// Runtime-only fields kept in memory and reset on each launch, unlike the PlayerPrefs-backed
    /// properties.
    /// </summary>
    public GameSettings.LocationType CurrentLocation = GameSettings.LocationType.Mars;

    public string ObleZaUrl = "https://obleza.example/";
    public string GameUrl =
        "market://details?id=YOUR_APP_PACKAGE_ID";

    public SceneName CurrentSceneName;
    public int CurrentStationId;

    #region EditorReseter

    /// <summary>
    /// Set by Initialize so that its setup runs only once per instance.
    /// </summary>
    public bool IsInitialized;
    
    #endregion

    public bool IsSplashShowed;

    #region Sound

    /// <summary>
    /// Created by CreateAudioSource inside Initialize; PlayMusic, MuteMusic and SetMusicClip use it
    /// without a null check, so they need Initialize first.
    /// </summary>
    private AudioSource _musicSource;

    public void PlayMusic()
    {
        _musicSource.Play();
    }

    public void MuteMusic(bool mute)
    {
        _musicSource.mute = mute;
    }

    private void CreateAudioSource()
    {
        _musicSource = gameObject.AddComponent<AudioSource>();
        // Looped and not auto-played, so music starts only when PlayMusic is called.
        _musicSource.loop = true;
        _musicSource.playOnAwake = false;
    }

    public void SetMusicClip(AudioClip clip)
    {
        _musicSource.clip = clip;
    }

    public AudioClip GetMusicClip()
    {
        // Unlike the other music methods, this tolerates being called before the source exists.
        return _musicSource == null ? null : _musicSource.clip;
    }

    public SoundManager SFX;

    private void InitSoundManager()
    {
        // Loads the SoundManager prefab from a Resources folder and parents the copy under this
        // object, so it lives and dies with it.
        var prefab = Resources.Load<GameObject>("SoundManager");
        var soundManager = Instantiate(prefab);
        soundManager.transform.SetParent(transform);
        SFX = soundManager.GetComponent<SoundManager>();
        SFX.Initialize();

        CreateAudioSource();
        // The stored Music flag is passed straight through as the mute state: true mutes the
        // source.
        MuteMusic(Music);
    }

    #endregion

    private void FirstInitialization()
    {
        UnlockLocation(GameSettings.LocationType.Earth);
        UnlockGun(GameSettings.GunType.MachineGun);
    }

    /// <summary>
    /// The flag is written before the unlocks run, so this setup runs once per save; after a
    /// PlayerPrefs wipe it runs again on the next Initialize.
    /// </summary>
    private void CheckFirstInitialization()
    {
        bool isFirstInitialized = PlayerPrefs.GetInt(string.Empty + DataId.FirstInitialize, 0) == 1;
        if (isFirstInitialized)
        {
            return;
        }

        PlayerPrefs.SetInt(string.Empty + DataId.FirstInitialize, 1);
        FirstInitialization();
    }

    #region Achievement

    public float GetAchievementProgress(string achId)
    {
        // Progress is a float under "Achievement" plus the id; 0 when unset.
        return PlayerPrefs.GetFloat(string.Empty + DataId.Achievement + achId, 0);
    }
    
    public void SetAchievementProgress(string achId, float progress)
    {
        PlayerPrefs.SetFloat(string.Empty + DataId.Achievement + achId, progress);
    }

    public bool IsAchievementUpdated(string achId)
    {
        var progress = GetAchievementProgress(achId);
        // A second key, "AchievementUpdated" plus the id, holds the progress last marked by
        // UpdateAchievement. Both default to 0, so an achievement never touched counts as updated.
        var updatedProgress = PlayerPrefs.GetFloat(string.Empty + DataId.Achievement + DataId.Updated + achId, 0);
        // Exact float equality: any change to progress after the last UpdateAchievement reads as
        // not updated.
        return updatedProgress == progress;
    }

    public void UpdateAchievement(string achId)
    {
        var progress = GetAchievementProgress(achId);
        PlayerPrefs.SetFloat(string.Empty + DataId.Achievement + DataId.Updated + achId, progress);
    }

    public void PlayGamesServicesAuthenticate()
    {
        // Skips the call when already signed in or while a sign-in is pending.
        if (IsPlayServicesAuth() || PlayServicesAuthenticating)
        {
            Debug.LogWarning("Ignoring repeated call to Authenticate().");
            return;
        }

        PlayGamesPlatform.DebugLogEnabled = true;
        // Activate the Google Play Games platform
        PlayGamesPlatform.Activate();
        ((PlayGamesPlatform)Social.Active).SetDefaultLeaderboardForUI("YOUR_LEADERBOARD_ID");

        // Set before the call and cleared in the callback, so a second call made while waiting is
        // rejected by the guard.
        PlayServicesAuthenticating = true;

        Social.localUser.Authenticate((bool success) =>
        {
            PlayServicesAuthenticating = false;
            if (success)
            {
                Debug.Log("Login successful!");
                // Only success is announced; failure is only logged, and the flag is cleared
                // either way so sign-in can be tried again.
                NotificationCenter.Send(Notification.ID.PlayServicesAuthenticated);
            }
            else
            {
                Debug.LogWarning("Failed to sign in with Google Play Games.");
            }
        });
    }

    public bool IsPlayServicesAuth()
    {
        return Social.Active.localUser.authenticated;
    }

    public void ShowLeaderboardUI()
    {
        if (!IsPlayServicesAuth())
        {
            return;
        }

        Social.ShowLeaderboardUI();
    }

    public void ShowAchievementsUI()
    {
        if (!IsPlayServicesAuth())
        {
            return;
        }

        Social.ShowAchievementsUI();
    }

    public bool ReportAchievement(string achId, float progress)
    {
        if (!IsPlayServicesAuth())
        {
            return false;
        }

        Social.ReportProgress(achId, progress, (bool success) => { Debug.Log("Achievement " + achId + " reported status = " + success); });
        // True only means the report was sent; its outcome reaches just the log in the callback.
        return true;
    }

    public void PostToLeaderboard(string id, int value)
    {
        if (!IsPlayServicesAuth())
        {
            return;
        }

        Social.ReportScore(value, id, (success) => { Debug.Log("Scores " + id + " reported status = " + success); });
    }

    #endregion


    /// <summary>
    /// Shared with the sign-in callback, which clears it.
    /// </summary>
    public bool PlayServicesAuthenticating;

    #region Public
    
    /// <summary>
    /// Runs the first-save setup on every call, then performs the rest only once. Order matters:
    /// the managers are set up before the sound manager, and ship health is refilled from
    /// GameSettings for the current health level before sign-in begins.
    /// </summary>
    public void Initialize()
    {
        CheckFirstInitialization();
        
        if (IsInitialized)
        {
            return;
        }

        IsInitialized = true;

        Singleton<GameSettings>.Instance.Initialize();
        Singleton<QuestManager>.Instance.Initialize();

        Singleton<AchievementManager>.Instance.Initialize();

        InitSoundManager();

        // Overwrites any saved health, so the ship starts each session at the full value for its
        // level.
        ShipHealth = Singleton<GameSettings>.Instance.GetShipHealth(ShipHealthLevel);

        PlayGamesServicesAuthenticate();
    }
    
    #endregion



    void Update()
    {

        if (Input.GetKeyUp(KeyCode.Escape))
        {
            NotificationCenter.Send(Notification.ID.EscButtonClick);
        }

        // The F12, F5 and F3 keys work only in the editor: wipe all saved data, reset the player,
        // or add 100 coins.
        if (Input.GetKeyUp(KeyCode.F12) && Application.isEditor)
        {
            PlayerPrefs.DeleteAll();           
        }

        if (Input.GetKeyUp(KeyCode.F5) && Application.isEditor)
        {
            ResetPlayer();
        }

        if (Input.GetKeyUp(KeyCode.F3) && Application.isEditor)
        {
            Coins+=100;
        }
        
        // Mouse button 0 is the primary button; its release is broadcast for any listener.
        if (Input.GetMouseButtonUp(0))
        {
            NotificationCenter.Send(Notification.ID.InputMouseUp);
        }
    }

}
