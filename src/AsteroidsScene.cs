/*
 * Runs one station's fight. Start reads the station's asteroid types and counts and its enemy
 * count from GameSettings, instantiates that many prototypes under their parents, and keeps both
 * counts. Notifications then drive everything: a Shot spawns a bullet at the gun, each
 * AsteroidPreDestroy lowers the asteroid count, and each EnemyDestroyCountUpdate lowers the enemy
 * count. A ShipHealthUpdate that finds health at zero or below ends the fight in defeat. OnDestroy
 * removes the subscriptions made in Start.
 */
using UnityEngine;

/// <summary>
/// The fight at the current station: spawns its asteroids and enemies, fires the aim's shots, and
/// returns to the location when the station is cleared or the ship is lost.
/// </summary>
public class AsteroidsScene : MonoBehaviour
{
    /// <summary>
    /// The radius of the enemies' sphere, the farthest a bullet flies.
    /// </summary>
    private const float _bulletMaxDistance = 25f;
    /// <summary>
    /// Base bullet lifetime in seconds; OnShot divides it by the gun's start speed ratio.
    /// </summary>
    private const float _bulletMaxTime = 1f;

    [SerializeField] private GameObject _asteroidProto;
    [SerializeField] private GameObject _enemyProto;
    [SerializeField] private Transform _asteroidsParent;
    [SerializeField] private Transform _enemiesParent;
    [SerializeField] private Transform _gun;
    [SerializeField] private UIMissionControl _missionControl;

    /// <summary>
    /// Counts up while the asteroids spawn, giving each its spawn index, then counts down as they
    /// are destroyed.
    /// </summary>
    private int _asteroidsLeft;
    private int _enemiesLeft;

    private void Start()
    {
        NotificationCenter.Subscribe(Notification.ID.Shot, OnShot);
        NotificationCenter.Subscribe(Notification.ID.AsteroidPreDestroy, OnAsteroidPreDestroy);
        NotificationCenter.Subscribe(Notification.ID.ShipHealthUpdate, OnShipHealthUpdate);
        NotificationCenter.Subscribe(Notification.ID.EnemyDestroyCountUpdate, OnEnemyDestroyCountUpdate);

        Singleton<GameManager>.Instance.Initialize();
        // MaxResourceValue is static, so without this reset it would keep the last fight's value
        // before any asteroid is initialized.
        AsteroidController.MaxResourceValue = 0;

        int stationId = Singleton<GameManager>.Instance.CurrentStationId;
        GameSettings.AsteroidType[] types = Singleton<GameSettings>.Instance.GetStationAsteroidTypes(stationId);
        int[] counts = Singleton<GameSettings>.Instance.GetStationAsteroidsCount(stationId);
        // Types and counts are parallel arrays: types {A, B} with counts {2, 1} spawns indices 0
        // and 1 of A, then index 2 of B.
        for (int i = 0; i < types.Length; i++)
        {
            for (int j = 0; j < counts[i]; j++)
            {
                GameObject asteroid = Instantiate(_asteroidProto);
                asteroid.transform.SetParent(_asteroidsParent);
                // The count is passed before the increment, so it is the asteroid's 0-based index.
                asteroid.GetComponent<AsteroidController>().Initialize(types[i], stationId, _asteroidsLeft);
                _asteroidsLeft++;
            }
        }

        _enemiesLeft = Singleton<GameSettings>.Instance.GetStationEnemyCount(stationId);
        for (int i = 0; i < _enemiesLeft; i++)
        {
            GameObject enemy = Instantiate(_enemyProto);
            enemy.transform.SetParent(_enemiesParent);
            enemy.GetComponent<EnemyController>().Initialize();
        }

        _missionControl.Initialize();
    }

    private void OnDestroy()
    {
        NotificationCenter.Unsubscribe(Notification.ID.Shot, OnShot);
        NotificationCenter.Unsubscribe(Notification.ID.AsteroidPreDestroy, OnAsteroidPreDestroy);
        NotificationCenter.Unsubscribe(Notification.ID.ShipHealthUpdate, OnShipHealthUpdate);
        NotificationCenter.Unsubscribe(Notification.ID.EnemyDestroyCountUpdate, OnEnemyDestroyCountUpdate);
    }

    private void OnShot(Notification n)
    {
        Transform target = (Transform)n.Data[Notification.Param.Target];
        GameObject bulletProto = (GameObject)n.Data[Notification.Param.Bullet];
        GameSettings.GunType gunType = Singleton<GameManager>.Instance.CurrentGun;

        // The bullet gets its damage, lifetime and range before MoveToParentInside is given the
        // target.
        GameObject bulletObject = Instantiate(bulletProto, _gun.position, _gun.rotation);
        BulletController bullet = bulletObject.GetComponent<BulletController>();
        int damage = Singleton<GameManager>.Instance.GetBulletDamage(gunType);
        // A speed ratio of 4 gives 1 / 4 = 0.25 s.
        float maxTime = _bulletMaxTime / Singleton<GameSettings>.Instance.GetGunStartSpeedRatio(gunType);
        bullet.SetBulletDamage(damage, maxTime, _bulletMaxDistance);
        bullet.MoveToParentInside(target);
    }

    private void OnAsteroidPreDestroy(Notification n)
    {
        // Any notification that brings the count to zero or below clears the station and pays the
        // award.
        _asteroidsLeft--;
        if (_asteroidsLeft > 0)
        {
            return;
        }

        int stationId = Singleton<GameManager>.Instance.CurrentStationId;
        // Progress, coins and station state are booked before the scene changes.
        Singleton<GameManager>.Instance.StationsCleared += 1;
        Singleton<GameManager>.Instance.Coins += Singleton<GameSettings>.Instance.GetStationCleanAward(stationId);
        Singleton<GameSettings>.Instance.UpdateStationsActive(stationId);
        Singleton<GameManager>.Instance.SFX.SuccessSound();
        Singleton<NavigationManager>.Instance.ChangeScene(GameManager.SceneName.LocationScene);
    }

    /// <summary>
    /// The battle is over with the station's last enemy: the music goes back to a base theme.
    /// </summary>
    private void OnEnemyDestroyCountUpdate(Notification n)
    {
        // Only the step to exactly zero sends BaseMusicTheme. A station with no enemies drops to
        // -1 and never sends it.
        _enemiesLeft--;
        if (_enemiesLeft == 0)
        {
            NotificationCenter.Send(Notification.ID.BaseMusicTheme);
        }
    }

    private void OnShipHealthUpdate(Notification n)
    {
        // Updates with health above zero are ignored. At zero or below, the defeat sound plays and
        // the fight returns to the location without an award.
        if (Singleton<GameManager>.Instance.ShipHealth > 0)
        {
            return;
        }

        Singleton<GameManager>.Instance.SFX.DefeatSound();
        Singleton<NavigationManager>.Instance.ChangeScene(GameManager.SceneName.LocationScene);
    }
}
