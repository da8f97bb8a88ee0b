/*
 * Fires at asteroids and enemies inside this object's trigger by sending Shot notifications that
 * carry the target and the bullet prefab picked for the current gun. Start picks the prefab, then
 * starts a timer loop. Trigger contact sets a flag that Update turns into a one-frame permission,
 * and each timer tick fires only while that permission holds.
 */
using UnityEngine;

public class AimController : MonoBehaviour 
{
    [SerializeField]
    private GameObject[] _bulletObjects;

    /// <summary>
    /// True for the frame after a trigger contact, and read by the timer tick.
    /// </summary>
    private bool _shot;
    private bool _stay;
    private float _bulletRateMax = 0.35f;
    private float _bulletRateMin = 0.1f;
    private Transform _shotTarget;
    private GameObject _bulletProto;

    void Shot()
    {
        if (_shotTarget == null)
            return;

        Singleton<GameManager>.Instance.IncreaseShotsCount();

        Notification n = new Notification(Notification.ID.Shot);
        n.Data[Notification.Param.Target] = _shotTarget;
        n.Data[Notification.Param.Bullet] = _bulletProto;
        NotificationCenter.Send(n);
    }

    void AnimateShooting()
    {
        if (_shot)
        {
            Shot();
        }

        float rateDifference = _bulletRateMax - _bulletRateMin;
        GameSettings.GunType gunType = Singleton<GameManager>.Instance.CurrentGun;
        int maxGunUpgradesCount = Singleton<GameSettings>.Instance.GetGunSpeedUpgradesCount(gunType);
        int currentGunUpgradesCount = Singleton<GameManager>.Instance.GetGunSpeedUpgrade(gunType);
        // Upgrade levels 0 to max-1 map linearly from 0.35 s down to 0.1 s, e.g. max 5, level 2:
        // 0.25 * 2 / 4 = 0.125, giving 0.225 s.
        float deltaRate = rateDifference * currentGunUpgradesCount / (maxGunUpgradesCount - 1);
        float bulletRate = _bulletRateMax - deltaRate;
        // Reschedules itself, so the rate is recomputed on every tick and an upgrade takes effect
        // on the next interval.
        Invoke("AnimateShooting", bulletRate);
    }

    void InitBulletObject()
    {
        GameSettings.GunType gunType = Singleton<GameManager>.Instance.CurrentGun;

        // Default for any gun type the switch does not list.
        _bulletProto = _bulletObjects[0];

        switch(gunType)
        {
            case GameSettings.GunType.MachineGun:
            _bulletProto = _bulletObjects[0];
            break;

            case GameSettings.GunType.Cannon:
            _bulletProto = _bulletObjects[1];
            break;

            case GameSettings.GunType.RocketGun:
            _bulletProto = _bulletObjects[2];
            break;

            case GameSettings.GunType.PlasmaGun:
            _bulletProto = _bulletObjects[3];
            break;
        }
    }

    void Update()
    {
        if (_stay) 
        {
            _shot = true;
            _stay = false;
        } 
        else 
        {
            _shot = false;
        }
    }

    void OnTriggerStay(Collider col)
    {
        AsteroidController ast = col.GetComponent<AsteroidController>();
        EnemyController enemy = col.GetComponent<EnemyController>();

        if (enemy == null && ast == null)
            return;

        _stay = true;
        _shotTarget = col.transform;
    }

    void Start()
    {
        InitBulletObject();
        AnimateShooting();
    }
}
