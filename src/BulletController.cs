/*
 * Moves a player bullet with DOTween and resolves its hit. Either move ends by destroying the
 * bullet, and the outward move also counts a miss. On colliding with an asteroid or enemy, it
 * applies damage and shows an effect: an explosion that also destroys the target if the hit
 * finished it, or a hit effect otherwise. The bullet then destroys itself.
 */
using DG.Tweening;
using UnityEngine;


public class BulletController : MonoBehaviour 
{
    
    [SerializeField]
    private GameObject[] _explosionObjects;

    [SerializeField]
    private GameObject _hitDamage;

    private float _maxTime;
    private float _maxDistance;
    private int _bulletDamage = 50;

    /// <summary>
    /// Must run before either move, since both use _maxTime and _maxDistance and the inward move
    /// divides by _maxDistance.
    /// </summary>
    public void SetBulletDamage(int damage, float maxTime, float maxDistance)
    {
        _bulletDamage = damage;
        _maxTime = maxTime;
        _maxDistance = maxDistance;
    }

    public void MoveToParentInside(Transform parent)
    {
        float dist = Vector3.Distance(transform.position, parent.position);
        // Duration is the distance's share of the maximum, e.g. 5 of 20 units with a 1 s maximum
        // takes 0.25 s.
        float timeCalc = (dist / _maxDistance) * _maxTime;
        // Parenting keeps the world position, and tweening the local position to zero makes the
        // bullet follow the parent while it moves.
        transform.SetParent(parent);

        transform.DOLocalMove(Vector3.zero, timeCalc)
            .SetEase(Ease.InOutSine).OnComplete(() => 
        {
            Destroy(gameObject);
        });
    }

    public void MoveToParentOutside(Transform parent)
    {
        // Heads for the point _maxDistance along the bullet's up axis, measured from the world
        // origin, and takes the full _maxTime.
        transform.DOMove(transform.up * _maxDistance, _maxTime)
            .SetEase(Ease.InOutSine).OnComplete(() => 
        {
            Singleton<GameManager>.Instance.IncreaseMissCount();
            Destroy(gameObject);
        });
    }

    void AddExplosion(Vector3 pos, Quaternion rotation, int id)
    {
        GameObject explosion = Instantiate(_explosionObjects[id], pos, rotation);
        AudioSource audioSource = explosion.GetComponent<AudioSource>();
        audioSource.mute = Singleton<GameManager>.Instance.Sound;
    }

    void AddHitDamage(Vector3 pos, Quaternion rotation, int id)
    {
        GameObject explosion = Instantiate(_hitDamage, pos, rotation);
        AudioSource audioSource = explosion.GetComponent<AudioSource>();
        audioSource.mute = Singleton<GameManager>.Instance.Sound;
    }

    void OnCollisionEnter(Collision collision)
    {
        AsteroidController ast = collision.transform.GetComponent<AsteroidController>();
        EnemyController enemy = collision.transform.GetComponent<EnemyController>();

        // Any other collider leaves the bullet alive.
        if (enemy == null && ast == null)
            return;

        if (ast != null)
        {
            ast.OnAsteroidHit(_bulletDamage);

            if (ast.IsAsteroidDestroy())
            {
                // Index 0 is the asteroid explosion and index 1 the enemy one.
                AddExplosion(ast.transform.position, ast.transform.rotation, 0);
                Destroy(collision.gameObject);
            }
            else
            {
                AddHitDamage(transform.position, transform.rotation, 0);
            }
        }
        else
        {
            enemy.OnEnemyHit(_bulletDamage);

            if (enemy.IsEnemyDestroy())
            {
                AddExplosion(enemy.transform.position, enemy.transform.rotation, 1);
                Destroy(collision.gameObject);
            }
            else
            {
                AddHitDamage(transform.position, transform.rotation, 0);
            }
        }
        Destroy(this.gameObject);
    }
}
