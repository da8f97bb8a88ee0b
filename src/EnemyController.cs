/*
 * Runs an enemy ship. Initialize reads its level for the current station, derives health, damage
 * and movement speed, places it on a 25-unit sphere around the origin and schedules the first
 * shot. After that it glides between random points on the sphere in an endless tween chain, turns
 * toward the origin every frame, and fires on a repeating Invoke timer. Each bullet is set as a
 * hit or a miss when it spawns.
 */
using DG.Tweening;
using UnityEngine;


public class EnemyController : MonoBehaviour {
	
    [SerializeField]
    private Transform[] _guns;

    [SerializeField]
    private GameObject _bulletProto;

    private const float _distanceRadius = 25f;
    private const float _minDistanceToMove = 15f;

    private const float _minMovingTime = 4f;
    private const float _maxMovingTime = 8f;
    
    private const float _enemyRotateSpeed = 10f;
    private const float _shotDelayStart = 5f;
    private const float _shotDelayMax = 2f;
    private const float _shotDelayMin = 1.5f;
    private const float _hitChanceMin = 0.3f;
    private const float _hitChanceMax = 0.6f;              
    private int _health;
    private int _healthOnStart;
    private int _damage;
    private int _level;
    private float _maxTimeCalc;
    private bool _isEnemyDestroy;

    private Transform _enemyBulletsParent;

    public void Initialize()
    {
        int stationId = Singleton<GameManager>.Instance.CurrentStationId;
        _level = Singleton<GameSettings>.Instance.GetStationEnemyLevel(stationId);
        _health = Singleton<GameSettings>.Instance.GetEnemyHealth(_level);
        _damage = Singleton<GameSettings>.Instance.GetEnemyDamage(_level);
        _healthOnStart = _health;

        // Must come before InitStartPosition, whose first tween uses _maxTimeCalc.
        CalcMaxTimeMoving();
        InitStartPosition();
        InitEnemyBulletsParent();

        // The offset puts the first shot 3.5 to 6.5 s after initialization.
        float randomShotDelay = Random.Range(-_shotDelayMin, _shotDelayMin);
        Invoke("Shot", _shotDelayStart + randomShotDelay);
    }

    void InitEnemyBulletsParent()
    {
        GameObject enemyBullets = GameObject.Find("EnemyBullets");

        // Without that object the parent stays null, and bullets are created at the scene root.
        if (enemyBullets == null)
            return;

        _enemyBulletsParent = enemyBullets.transform;
    }

    public int GetEnemyHealth()
    {
        return _health;
    }

    public int GetStartEnemyHealth()
    {
        return _healthOnStart;
    }

    void Shot()
    {
        NotificationCenter.Send(Notification.ID.BattleMusicTheme);

        int maxLevelEnemyCount = Singleton<GameSettings>.Instance.GetEnemyMaxLevelCount();
        // This is 1 at level 0 and falls to 0 at the maximum level.
        float levelFactor = 1f - (float)_level / maxLevelEnemyCount;

        float hitDiffBtwMinMax = _hitChanceMax - _hitChanceMin;
        // Hit chance runs from 0.6 at level 0 down to 0.3 at the maximum, and the delay from 2 s
        // down to 1.5 s. For example, level 1 of 4 gives factor 0.75, chance 0.525 and delay 1.875
        // s before the 0.25 s jitter either way.
        float currentEnemyHitChance = _hitChanceMin + levelFactor * hitDiffBtwMinMax;

        float maxMinShotDiff = _shotDelayMax - _shotDelayMin;
        float currentShotDelay = _shotDelayMin + levelFactor * maxMinShotDiff;
        
        float randomValue = Random.Range(-0.25f, 0.25f);
        CreateBullet(currentEnemyHitChance);
        // Reschedules itself, so firing goes on until the object is destroyed.
        Invoke("Shot", currentShotDelay + randomValue);
    }

    void CreateBullet(float hitChance)
    {
        GameObject bulletObject = Instantiate(_bulletProto, 
            transform.position, transform.rotation);
        
        bulletObject.transform.SetParent(_enemyBulletsParent);
        
        AudioSource audioSource = bulletObject.GetComponent<AudioSource>();
        audioSource.mute = Singleton<GameManager>.Instance.Sound;

        EnemyBulletController bullet = bulletObject.GetComponent<EnemyBulletController>();

        // Random.value lies from 0 to 1, so a hitChance of 0.525 sends about 52.5% of bullets on
        // the hit path.
        if (Random.value < hitChance)
        {
            bullet.HitMoving(_level, _damage);
        }
        else
        {
            bullet.MissMoving(_level);
        }
    }

    void CalcMaxTimeMoving()
    {
        int maxLevelEnemyCount = Singleton<GameSettings>.Instance.GetEnemyMaxLevelCount();
        float diffBetweenMinMax = _maxMovingTime - _minMovingTime;
        // This is the time to cross the full 50-unit diameter: 8 s at level 0, down to 4 s at the
        // maximum level.
        _maxTimeCalc = _minMovingTime + (1 - ((float)_level / maxLevelEnemyCount)) * diffBetweenMinMax;
    }

    Vector3 GetRandomPos()
    {
        return (Random.onUnitSphere * _distanceRadius);
    }

    void InitStartPosition()
    {
        transform.position = GetRandomPos();
        AnimateMovement();
    }

    Vector3 GetRandomPosByDistance(Vector3 lastPos, float minDistance)
    {
        bool nextRandom = true;
        Vector3 newPos = Vector3.zero;
        
        // Retries until the new point is at least 15 units from the last one. Chords on a sphere
        // of radius 25 reach 50, so such a point always exists.
        while (nextRandom)
        {
            newPos = GetRandomPos();
            float posDist = Vector3.Distance(newPos, lastPos);
            nextRandom = posDist < minDistance;
        }
        
        return newPos;
    }

    /// <summary>
    /// Turns the ship toward the world origin every frame, closing part of the gap each time,
    /// scaled by the rotate speed and the frame time.
    /// </summary>
    void Update()
    {
        // Determine which direction to rotate towards
        Vector3 targetDir = Vector3.zero - this.transform.position;

        // Determine the new rotation.
        Quaternion rot = Quaternion.LookRotation(targetDir);
        
        // Smoothly rotate towards the target point.
        transform.rotation = Quaternion.Lerp(transform.rotation, rot, Time.smoothDeltaTime * _enemyRotateSpeed);
    }

    void AnimateMovement()
    {
        Vector3 newPos = GetRandomPosByDistance(transform.position, _minDistanceToMove);
        
        float dist = Vector3.Distance(newPos, transform.position);
        float maxDist = _distanceRadius * 2;
        // Duration scales with the share of the diameter covered, e.g. 30 units at a _maxTimeCalc
        // of 6 s gives 30 / 50 * 6 = 3.6 s.
        float kDist = dist / maxDist;
        float timeCalc = kDist * _maxTimeCalc;

        transform.DOMove(newPos, timeCalc)
            .SetEase(Ease.InOutSine).OnComplete(() => 
        {
            // Chains the next leg, so the ship keeps moving for as long as it exists.
            AnimateMovement();
        });
    }

    public bool IsEnemyDestroy()
    {
        return _isEnemyDestroy; 
    }

    public void OnEnemyHit(int damage)
    {
        _health -= damage;

        // Destruction is flagged once health reaches zero or below, and the kill is reported once,
        // with the starting health.
        if (_health > 0 || _isEnemyDestroy)
            return;

        _isEnemyDestroy = true;
        Singleton<GameManager>.Instance.IncreaseEnemyDestroyCount(_healthOnStart);
    }

    void OnDestroy()
    {
        Notification n = new Notification(Notification.ID.EnemyNowDestroy);
        n.Data[Notification.Param.Transform] = transform;
        NotificationCenter.Send(n);
    }
}
