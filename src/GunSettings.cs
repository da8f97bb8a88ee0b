/*
 * Stores a fixed record for each of the five gun types and returns a copy of the record matching a
 * requested type.
 */
using System.Collections.Generic;
using UnityEngine;

public class GunSettings
{
    /// <summary>
    /// Settings is a struct, so GetSettings hands out copies and callers cannot change the stored
    /// entries.
    /// </summary>
    public struct Settings
    {
        public GameSettings.GunType Gun;
        public int UpgradeSpeedCount;
        public int UpgradePowerCount;
        public float StartSpeed;
        public float MinBulletDamage;
        public float MaxBulletDamage;
    }

    private List<Settings> _settings;

    public GunSettings()
    {
        // Entry order differs from GunType order, since PlasmaGun comes before RocketGun. Lookup
        // goes by the Gun field, so order does not matter, and a second entry for the same type
        // would never be returned.
        _settings = new List<Settings>
        {
            new Settings
            {
                Gun = GameSettings.GunType.MachineGun,
                UpgradePowerCount = 5,
                UpgradeSpeedCount = 5,
                StartSpeed = 100f,
                MinBulletDamage = 30f,
                MaxBulletDamage = 80f
            },
            new Settings
            {
                Gun = GameSettings.GunType.Cannon,
                UpgradePowerCount = 3,
                UpgradeSpeedCount = 3,
                StartSpeed = 100f,
                MinBulletDamage = 100f,
                MaxBulletDamage = 150f
            },
            new Settings
            {
                Gun = GameSettings.GunType.Laser,
                UpgradePowerCount = 3,
                UpgradeSpeedCount = 3,
                StartSpeed = 50f,
                MinBulletDamage = 150f,
                MaxBulletDamage = 250f
            },
			new Settings
            {
				Gun = GameSettings.GunType.PlasmaGun,
                UpgradePowerCount = 3,
                UpgradeSpeedCount = 5,
                StartSpeed = 50f,
                MinBulletDamage = 300f,
                MaxBulletDamage = 400f
            },
            new Settings
            {
                Gun = GameSettings.GunType.RocketGun,
                UpgradePowerCount = 3,
                UpgradeSpeedCount = 3,
                StartSpeed = 40f,
                MinBulletDamage = 200f,
                MaxBulletDamage = 300f
            }
        };
    }

    /// <summary>
    /// Linear search. A type with no entry yields a default struct with every number zero and Gun
    /// set to MachineGun, the enum's zero value, so the Gun field cannot tell a miss from a real
    /// match.
    /// </summary>
    public Settings GetSettings(GameSettings.GunType gunType)
    {
        foreach (Settings sett in _settings)
        {
            if (sett.Gun == gunType)
            {
                return sett;
            }
        }

        return new Settings();
    }
}
