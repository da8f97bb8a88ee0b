/*
 * Flies an enemy shot toward a random point near the world origin, with the outcome chosen before
 * launch. HitMoving ends at that point and damages the ship, while MissMoving overshoots it and
 * just disappears. Higher enemy levels shorten the flight time per 30 units.
 */
using DG.Tweening;
using UnityEngine;


public class EnemyBulletController : MonoBehaviour 
{
    private const float _dirRadius = 0.5f;
    private const float _horizonRadius = 30f;
    private const float _horizonRadiusMoveTimeMax = 3f;
    private const float _horizonRadiusMoveTimeMin = 1f;

    private Vector3 GetDirection()
    {
        // Each axis stays within 0.5 of zero, so this is a target point near the origin rather
        // than a direction.
        Vector3 dir = new Vector3(
            Random.Range(-_dirRadius, _dirRadius),
            Random.Range(-_dirRadius, _dirRadius),
            Random.Range(-_dirRadius, _dirRadius)
        );

        return dir;
    }

    private float GetMaxTime(int enemyLevel)
    {
        int maxLevelEnemyCount = Singleton<GameSettings>.Instance.GetEnemyMaxLevelCount();

        float timeDifference = _horizonRadiusMoveTimeMax - _horizonRadiusMoveTimeMin;
        // Flight time per 30 units drops linearly from 3 s at level 0 to 1 s at the maximum level,
        // e.g. level 2 of 4 gives 3 - 2 * 2 / 4 = 2 s.
        float time = _horizonRadiusMoveTimeMax - ( (timeDifference * enemyLevel) / maxLevelEnemyCount);
        
        return time;
    }

    /// <summary>
    /// Runs once per shot, so the Lerp factor of 10 times the frame time turns the bullet only part
    /// of the way toward the point.
    /// </summary>
    void RotateBulletTo(Vector3 pos)
    {
         Vector3 targetDir = pos - this.transform.position;

        // Determine the new rotation.
        Quaternion rot = Quaternion.LookRotation(targetDir);
        
        // Smoothly rotate towards the target point.
        this.transform.rotation = Quaternion.Lerp(this.transform.rotation, rot, Time.smoothDeltaTime * 10f);
    }

    public void HitMoving(int enemyLevel, int damage)
    {
        float time = GetMaxTime(enemyLevel);
        Vector3 dir = GetDirection();

        RotateBulletTo(dir);

        float dist = Vector3.Distance(transform.position, dir);
        // Keeps the speed the same for any distance, e.g. 25 units at 2 s per 30 units takes about
        // 1.67 s.
        float timeCalc = (dist * time) / _horizonRadius;

        transform.DOMove(dir, timeCalc)
            .SetEase(Ease.Linear).OnComplete(() => 
        {
            // Damage is applied when the tween finishes, with no collision check here.
            NotificationCenter.Send(Notification.ID.ShipDamageHit);
            Singleton<GameManager>.Instance.ShipHealth -= damage;
            Destroy(gameObject);
        });
    }

    public void MissMoving(int enemyLevel)
    {
        // This point is never used; dir sets the flight direction.
        Vector3 targetPoint = GetDirection();
        float time = GetMaxTime(enemyLevel);

        Vector3 dir = GetDirection();
        RotateBulletTo(dir);

        float dist = Vector3.Distance(transform.position, dir);
        // Extends the line through dir by a further 30 units, e.g. dist 10 gives scale 4 and a
        // point 40 units away.
        float scale = (_horizonRadius + dist) / dist;
        Vector3 maxPoint = transform.position + (dir - transform.position) * scale;

        float maxDist = Vector3.Distance(transform.position, maxPoint);
        // The extra 30 units add one full time unit, e.g. dist 10 at 2 s per 30 units takes 40 * 2
        // / 30, about 2.67 s.
        float timeCalc = (maxDist * time) / _horizonRadius;

        transform.DOMove(maxPoint, timeCalc)
            .SetEase(Ease.Linear).OnComplete(() => 
        {
            Destroy(gameObject);
        });
    }
}
