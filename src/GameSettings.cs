/*
 * Holds the game's balance data and answers lookups from other managers. Fixed per-level and
 * per-enum tables are arrays here, read by casting an enum or level to an index. Per-gun,
 * per-asteroid, per-station, per-quest and per-enemy records come from five settings objects that
 * Initialize builds. Most public methods fetch one record and return one field. Gun upgrade prices
 * and the start-speed ratio are worked out here, and UpdateStationsActive moves the active flag
 * from one station to the next at the same location.
 */
using UnityEngine;

public class GameSettings : Singleton<GameSettings> 
{
    /// <summary>
    /// These five objects are null until Initialize runs, so any getter that goes through them
    /// throws NullReferenceException before then. The array-backed getters below work at any time.
    /// </summary>
    private EnemySettings _enemySettings;
    private GunSettings _gunSettings;
    private AsteroidSettings _asterSettings;
    private StationSettings _stationSettings;
    private QuestSettings _questSettings;

    /// <summary>
    /// Multipliers applied to a gun's purchase price for each upgrade level; speed upgrades cost
    /// two thirds as much as power upgrades at the same level.
    /// </summary>
    private const float _gunPowerUpgPriceFactor = 0.75f;
    private const float _gunSpeedUpgPriceFactor = 0.5f;
    /// <summary>
    /// Divisor for GetGunStartSpeedRatio, so a gun with StartSpeed 100 gives 1.
    /// </summary>
    private const float _maxStartSpeed = 100f;

    /// <summary>
    /// Indexed by ship health level, 0 to 5, where level 0 costs nothing.
    /// GetShipHealthUpgradesCount reports only the length of _shipHealth, so both arrays need the
    /// same length.
    /// </summary>
    private int[] _shipHealth = new int[] {100, 180, 350, 550, 750, 950};
    private int[] _shipHealthPrice = new int[] { 0, 200, 400, 600, 800, 1000};

    /// <summary>
    /// Indexed by the int value of GunType, so entries follow enum order: MachineGun 100, Cannon
    /// 200, Laser 500, RocketGun 1000, PlasmaGun 1500.
    /// </summary>
    private int[] _gunPrice = new int[] {100, 200, 500, 1000, 1500};
    /// <summary>
    /// This array and _stationsCount are indexed by the int value of LocationType, whose order is
    /// Earth, Mars, Planet1, Jupiter, Planet2, Planet3. So Planet1 costs 400 and has 3 stations,
    /// and Jupiter costs 800 and has 3.
    /// </summary>
    private int[] _locationPrice = new int[] {0, 200, 400, 800, 1200, 1500};
    private int[] _stationsCount = new int[] { 2, 2, 3, 3, 3, 4 };


    public Color[] UIResourceColors = new Color[]{
        new Color(0.7f, 0.7f, 0.7f),//black
        new Color(1, 1, 0.3f),//yellow
        new Color(0.3f, 1, 0.3f),//green
        new Color(0.3f, 0.3f, 1),//blue
        new Color(1, 0.3f, 0.3f),//red
    };


    protected GameSettings(){}

    #region Names

    public string GetLocationName(LocationType location)
    {
        switch (location)
        {
            case LocationType.Earth: return "Earth";
            case LocationType.Mars: return "Mars";
            case LocationType.Jupiter: return "Jupiter";
            case LocationType.Planet1: return "Vega M13";
            case LocationType.Planet2: return "Sigma 3H";
            case LocationType.Planet3: return "Epsilon Prime";
        }

        return "None";
    }

    public string GetGunName(GunType gun)
    {
        switch (gun)
        {
            case GunType.MachineGun: return "Machine Gun";
            case GunType.Cannon: return "Cannon";
            case GunType.Laser: return "Laser Gun";
            case GunType.RocketGun: return "Rocket Launcher";
            case GunType.PlasmaGun: return "Plasma Gun";
        }

        return "None";
    }
    #endregion

    
    /// <summary>
    /// There is no bounds check, so a value outside 0 to 5 throws IndexOutOfRangeException; the
    /// other array getters behave the same way.
    /// </summary>
    public int GetLocationPrice(GameSettings.LocationType location)
    {
        return _locationPrice[(int)location];
    }

    #region Ship Health

    /// <summary>
    /// Valid levels run from 0 to GetShipHealthUpgradesCount() - 1; for example, level 2 gives 350.
    /// </summary>
    public int GetShipHealth(int shipHealthLevel)
    {
        return _shipHealth[shipHealthLevel];
    }

    public int GetShipHealthPrice(int shipHealthLevel)
    {
        return _shipHealthPrice[shipHealthLevel];
    }

    public int GetShipHealthUpgradesCount()
    {
        return _shipHealth.Length;
    }

    #endregion

    #region Stations

    public int GetStationsCount(GameSettings.LocationType locationType)
    {
        return _stationsCount[(int)locationType];
    }

    #endregion

    #region Quest

    QuestSettings.Settings GetQuestSettings(int questId)
    {
        return _questSettings.GetSettings(questId);
    }

    public AsteroidType[] GetQuestResourceTypes(int questId)
    {
        return GetQuestSettings(questId).ResourceTypes;
    }

    public int[] GetQuestResourceCounts(int questId)
    {
        return GetQuestSettings(questId).ResourceCounts;
    }

    public int GetQuestAwardCoins(int questId)
    {
        return GetQuestSettings(questId).AwardCoins;
    }

    #endregion

    #region Gun
    private GunSettings.Settings GetGunSettings(GunType gunType)
    {
        return _gunSettings.GetSettings(gunType);
    }

    public int GetGunPrice(GunType gunType)
    {
        return _gunPrice[(int)gunType];
    }

    /// <summary>
    /// The price grows linearly with upgLevel and is rounded with Mathf.RoundToInt. For example, a
    /// Laser at level 2 gives 500 × 0.75 × 2 = 750 here and 500 × 0.5 × 2 = 500 in the speed
    /// version; level 0 gives 0.
    /// </summary>
    private int GetGunPowerUpgradePrice(GunType gunType, int upgLevel)
    {
        int price = _gunPrice[(int) gunType];
        return Mathf.RoundToInt(price * _gunPowerUpgPriceFactor * upgLevel);
    }

    private int GetGunSpeedUpgradePrice(GunType gunType, int upgLevel)
    {
        int price = _gunPrice[(int)gunType];
        return Mathf.RoundToInt(price * _gunSpeedUpgPriceFactor * upgLevel);
    }


    private float GetGunStartSpeed(GunType gunType)
    {
        return GetGunSettings(gunType).StartSpeed;
    }

    /// <summary>
    /// For example, RocketGun gives 40 / 100 = 0.4. A gun type with no record gets a zeroed one and
    /// so returns 0.
    /// </summary>
    public float GetGunStartSpeedRatio(GunType gunType)
    {
        float speed = GetGunStartSpeed(gunType);
        return speed/_maxStartSpeed;
    }

    public int GetGunSpeedUpgradesCount(GunType gunType)
    {
        return GetGunSettings(gunType).UpgradeSpeedCount;
    }

    public int GetGunPowerUpgradesCount(GunType gunType)
    {
        return GetGunSettings(gunType).UpgradePowerCount;
    }

    public float GetGunMinBulletDamage(GunType gunType)
    {
        return GetGunSettings(gunType).MinBulletDamage;
    }

    public float GetGunMaxBulletDamage(GunType gunType)
    {
        return GetGunSettings(gunType).MaxBulletDamage;
    }

    #endregion

    public enum GunType
    {
        MachineGun,
        Cannon,
        Laser,
        RocketGun,
        PlasmaGun,
    }

    public enum LocationType
    {
        Earth,
        Mars,
        Planet1,
        Jupiter,
        Planet2,
        Planet3,
    }

    #region Asteroids

    public enum AsteroidName
    {
        Dorium,
        Silium,
        Feridium,
        Polazium,
        Gezerium
    } 

    public enum AsteroidType
    {
        Black,
        Yellow,
        Green,
        Blue,
        Red,
        Color,
    }

    private AsteroidSettings.Settings GetAsteroidSettings(AsteroidType astType)
    {
        return _asterSettings.GetSettings(astType);
    }

    public int GetAsteroidMinHealth(AsteroidType astType)
    {
        return GetAsteroidSettings(astType).MinAsteroidHealth;
    }

    public int GetAsteroidMaxHealth(AsteroidType astType)
    {
        return GetAsteroidSettings(astType).MaxAsteroidHealth;
    }

    public int GetAsteroidMinResourceValue(AsteroidType astType)
    {
        return GetAsteroidSettings(astType).MinResourceValue;
    }

    public int GetAsteroidMaxResourceValue(AsteroidType astType)
    {
        return GetAsteroidSettings(astType).MaxResourceValue;
    }

    #endregion
    
    #region Stations

    private StationSettings.Settings GetStationSettings(int id)
    {
        return _stationSettings.GetSettings(id);
    }

    /// <summary>
    /// Queries station IDs 1 through GetAllStationsCount() and returns the first whose Location and
    /// Number both match, or -1 when none matches. A station whose ID falls outside that range is
    /// never found.
    /// </summary>
    public int GetStationIdByLocation(GameSettings.LocationType locType,int stationNumber)
    {
        int maxStCnt = _stationSettings.GetAllStationsCount();
        for (int i = 0; i < maxStCnt; i++) 
        {
            StationSettings.Settings sett = GetStationSettings(i + 1);
            if (sett.Location != locType || sett.Number != stationNumber) continue;
            return sett.ID;
        }

        return -1;
    }

    public AsteroidType[] GetStationAsteroidTypes(int stationId)
    {
        return GetStationSettings(stationId).AsteroidTypes;
    }

    public int GetStationCleanAward(int stationId)
    {
        return GetStationSettings(stationId).CleanAward;
    }

    public bool GetStationActive(int stationId)
    {
        return GetStationSettings(stationId).Active;
    }

    public int[] GetStationAsteroidsCount(int stationId)
    {
        return GetStationSettings(stationId).AsteroidsCount;
    }

    public float GetStationAsteroidsPowerFactor(int stationId)
    {
        return GetStationSettings(stationId).AsteroidsPowerFactor;
    }

    public float GetStationAsteroidsResourceFactor(int stationId)
    {
        return GetStationSettings(stationId).AsteroidsResourceFactor;
    }

    public int GetStationEnemyLevel(int stationId)
    {
        return GetStationSettings(stationId).EnemyLevel;
    }

    public int GetStationEnemyCount(int stationId)
    {
        return GetStationSettings(stationId).EnemyCount;
    }
    #endregion


    #region Enemy

    public int GetEnemyHealth(int enemyLevel)
    {
        return _enemySettings.GetHealth(enemyLevel);
    }

    public int GetEnemyDamage(int enemyLevel)
    {
        return _enemySettings.GetDamage(enemyLevel);
    }

    public int GetEnemyMaxLevelCount()
    {
        return _enemySettings.GetMaxLevelCount();
    }

    #endregion

    #region Private

    private void InitGunSettings()
    {
        _gunSettings = new GunSettings();
    }

    private void InitAsteroidsSettings()
    {
        _asterSettings = new AsteroidSettings();
    }

    private void InitStationSettings()
    {
        _stationSettings = new StationSettings();
    }

    private void InitQuestSettings()
    {
        _questSettings = new QuestSettings();
    }

    private void InitEnemySettings()
    {
        _enemySettings = new EnemySettings();
    }

    #endregion

    /// <summary>
    /// Wraps past the last station number back to 1. For Planet1 with 3 stations, number 2 passes
    /// the flag to 3 and number 3 passes it to 1. Deactivation runs first, so if the next station
    /// were the same one it would end up active.
    /// </summary>
    public void UpdateStationsActive(int stationId)
    {
        StationSettings.Settings sett = GetStationSettings(stationId);
        LocationType locType = sett.Location;
        int stationsCount = GetStationsCount(locType);
        int stationNumber = sett.Number;
        int nextStation = stationsCount < (stationNumber + 1) ? 1 : stationNumber + 1;
        int nextStationId = GetStationIdByLocation(locType,nextStation);
        _stationSettings.SetStationActive(stationId,false);
        _stationSettings.SetStationActive(nextStationId,true);
    }

    /// <summary>
    /// Each call builds new settings objects that replace the earlier ones, along with any state
    /// they held, such as active flags set through UpdateStationsActive.
    /// </summary>
    public void Initialize()
    {
        InitQuestSettings();
        InitGunSettings();
        InitAsteroidsSettings();
        InitStationSettings();
        InitEnemySettings();
    }
}
