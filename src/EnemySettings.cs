/*
 * Supplies enemy stats for each level: a tint colour, plus health and damage varied by up to 10
 * percent with a random factor. The arrays are indexed by level.
 */
using UnityEngine;

public class EnemySettings
{
    /// <summary>
    /// The arrays below have seven entries, at indices 0 to 6.
    /// </summary>
    private const int _maxLevelCount = 6;

    private int[] _health = new int[] {100, 200, 300, 400, 500, 600, 700};
    private int[] _damagePerShot = new int[] { 10, 13, 16, 19, 22, 25, 28 };
    private Color[] _color = new Color[] {
        new Color(1f, 1f, 1f),
        new Color(0.5f, 1f, 0.5f),
        new Color(0.5f, 0.5f, 1f),
        new Color(1f, 0.5f, 0.5f),
        new Color(1f, 0.5f, 1f),
        new Color(1f, 1f, 0.5f),
        new Color(0.3f, 0.3f, 0.3f)
    };

    public int GetMaxLevelCount()
    {
        return _maxLevelCount;
    }

    public int GetHealth(int enemyLevel)
    {
        // Random.Range for floats can return 1.1 itself. For example, level 2 has base health 300,
        // so the result ranges from 270 to 330 after rounding.
        float random = Random.Range(0.9f, 1.1f);
        float health = _health[enemyLevel] * random;
        return Mathf.RoundToInt(health);
    }

    public int GetDamage(int enemyLevel)
    {
        float random = Random.Range(0.9f, 1.1f);
        // For example, level 0 has base damage 10, so the result ranges from 9 to 11 after
        // rounding.
        float damage = _damagePerShot[enemyLevel] * random;
        return Mathf.RoundToInt(damage);
    }

    public Color GetColor(int enemyLevel)
    {
        // Returns the colour with no random variation. A level outside 0 to 6 throws
        // IndexOutOfRangeException, as in GetHealth and GetDamage.
        return _color[enemyLevel];
    }
}
