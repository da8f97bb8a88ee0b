/*
 * Sets up an asteroid with a random position, rotation, health and resource yield, taken from
 * per-type and per-station settings, then tracks damage until it breaks. Bullets call
 * OnAsteroidHit. The first hit that takes health to zero or below sends a pre-destroy notification
 * and reports the kill once, and destroying the object sends a second notification with its
 * transform.
 */
using UnityEngine;

public class AsteroidController : MonoBehaviour {
	
    private const float _playerFreeAreaBorder = 5f;
    private const float _asteroidsMaxDistance = 11f;

    /// <summary>
    /// Static, so it is shared by all asteroids; Initialize only ever raises it.
    /// </summary>
    public static int MaxResourceValue = 0;

    [SerializeField]
    private MeshRenderer _meshRenderer;

    [SerializeField]
    private Texture2D[] _asteroidTex;

    private GameSettings.AsteroidType _asteroidType;

    private int _health = 100;
    private int _healthOnStart = 100;

    private bool _isAsteroidDestroy;

    public int ID;
    private int _singleResourceValue;
    private int[] _multiResourceValue;

    public GameSettings.AsteroidType GetAsteroidType()
    {
        return _asteroidType;
    }

    public int GetSingleResourceValue()
    {
        return _singleResourceValue;
    }

    public int[] GetMultiResourceValue()
    {
        return _multiResourceValue;
    }

    float GetGoldilocksArea()
    {
        // Evaluates to -11 + 5 = -6, and the caller negates it to get the range bounds.
        return -_asteroidsMaxDistance + _playerFreeAreaBorder;
    }

    float GetPlayerFreeAreaBorder()
    {
        return _playerFreeAreaBorder;
    }

    public bool IsAsteroidDestroy()
    {
        return _isAsteroidDestroy;
    }

    float GetRandomAsteroidDistance()
    {
        float goldilocksArea = GetGoldilocksArea();
        float distance = Random.Range(-goldilocksArea, goldilocksArea);
        float freeAreaBorder = GetPlayerFreeAreaBorder();
        // Pushes the value away from zero by 5, so each coordinate lands 5 to 11 units from the
        // origin on either side, e.g. -2 becomes -7 and 3 becomes 8; exactly 0 goes to +5.
        distance = distance < 0 ? distance - freeAreaBorder : distance + freeAreaBorder;

        return distance;
    }

    Vector3 GetRandomAngle3D()
    {
        // The int overload of Random.Range excludes 360, so each angle is a whole degree from 0 to
        // 359.
        return new Vector3(
            Random.Range(0, 360),
            Random.Range(0, 360),
            Random.Range(0, 360)
        );
    }

    void AsteroidDestroyNotify()
    {
        Notification n = new Notification(Notification.ID.AsteroidPreDestroy);
        
        n.Data[Notification.Param.Controller] = this;
        NotificationCenter.Send(n);
    }

    void OnDestroy()
    {
        Notification n = new Notification(Notification.ID.AsteroidNowDestroy);
        n.Data[Notification.Param.Transform] = this.transform;
        NotificationCenter.Send(n);
    }

    public void OnAsteroidHit(int damage)
    {
        _health -= damage;

        // Only the first hit that takes health to zero or below gets past this check; later hits
        // still lower health but report nothing.
        if (_health > 0 || _isAsteroidDestroy)
            return;

        AsteroidDestroyNotify();
        _isAsteroidDestroy = true;
        Singleton<GameManager>.Instance.IncreaseAsteroidDestroyCount(_asteroidType, _healthOnStart);
    }

    int GetRandomResource(int min, int max, float factor)
    {
        // The int overload excludes max, so the base roll is min to max-1 before scaling, e.g. a
        // roll of 14 with factor 1.5 gives 21.
        float resource = Random.Range(min, max) * factor;
        return Mathf.RoundToInt(resource);
    }

    public void Initialize(GameSettings.AsteroidType astType, int stationId, int id)
    {
        ID = id;
        _asteroidType = astType;
        // The enum value indexes the texture array, so the array needs one entry per asteroid
        // type, in enum order.
        _meshRenderer.material.mainTexture = _asteroidTex[(int)astType];

        Vector3 randomPosition = new Vector3(
            GetRandomAsteroidDistance(),
            GetRandomAsteroidDistance(),
            GetRandomAsteroidDistance()
        );

        transform.eulerAngles = GetRandomAngle3D();
        transform.position = randomPosition;

        float powerFactor = Singleton<GameSettings>.Instance.GetStationAsteroidsPowerFactor(stationId);

        int minPower = Singleton<GameSettings>.Instance.GetAsteroidMinHealth(astType);
        int maxPower = Singleton<GameSettings>.Instance.GetAsteroidMaxHealth(astType);
        // Health is rolled from the type's range and scaled by the station factor; the start value
        // is kept for the kill report.
        float power = Random.Range(minPower, maxPower) * powerFactor;
        _healthOnStart = Mathf.RoundToInt(power);
        _health = _healthOnStart;

        float resFactor = Singleton<GameSettings>.Instance.GetStationAsteroidsResourceFactor(stationId);

        int minResource = Singleton<GameSettings>.Instance.GetAsteroidMinResourceValue(astType);
        int maxResource = Singleton<GameSettings>.Instance.GetAsteroidMaxResourceValue(astType);
        _singleResourceValue = GetRandomResource(minResource, maxResource, resFactor);

        _multiResourceValue = new int[]
        {
            GetRandomResource(minResource, maxResource, resFactor),
            GetRandomResource(minResource, maxResource, resFactor),
            GetRandomResource(minResource, maxResource, resFactor),
            GetRandomResource(minResource, maxResource, resFactor)
        };

        // Colour asteroids count the largest of their four values toward the shared maximum, and
        // other types count the single value.
        if (astType == GameSettings.AsteroidType.Color)
        {
                UpdateMaxResourceValue(_multiResourceValue);
        }
        else
            UpdateMaxResourceValue(_singleResourceValue);
    }

    void UpdateMaxResourceValue(int value)
    {
        MaxResourceValue = MaxResourceValue < value ? value : MaxResourceValue;
    }

    void UpdateMaxResourceValue(int[] values)
    {
        for(int i = 0; i < values.Length; i++)
        {
            int value = values[i];
            MaxResourceValue = MaxResourceValue < value ? value : MaxResourceValue;
        }
    }
}
