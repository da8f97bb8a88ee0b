/*
 * Holds a fixed table of health and resource-value ranges for each asteroid type. The constructor
 * fills one entry per type, and GetSettings scans the table to find an entry. Because Settings is
 * a struct, callers receive a copy and cannot change the table through it.
 */
using System.Collections.Generic;
using UnityEngine;

public class AsteroidSettings
{	
	private List<AsteroidSettings.Settings> _settings;

	public AsteroidSettings()
	{
		// Black asteroids have the lowest health and the highest resource value; the others have
		// larger health ranges and smaller value ranges, with Color the toughest.
		_settings = new List<AsteroidSettings.Settings>{
            new AsteroidSettings.Settings{ Asteroid=GameSettings.AsteroidType.Black, MinAsteroidHealth=50, MaxAsteroidHealth=80, MinResourceValue=50, MaxResourceValue=100 },
            new AsteroidSettings.Settings{ Asteroid=GameSettings.AsteroidType.Yellow, MinAsteroidHealth=100, MaxAsteroidHealth=200, MinResourceValue=25, MaxResourceValue=50 },
            new AsteroidSettings.Settings{ Asteroid=GameSettings.AsteroidType.Green, MinAsteroidHealth=150, MaxAsteroidHealth=300, MinResourceValue=15, MaxResourceValue=25 },
            new AsteroidSettings.Settings{ Asteroid=GameSettings.AsteroidType.Blue, MinAsteroidHealth=250, MaxAsteroidHealth=500, MinResourceValue=5, MaxResourceValue=10 },
            new AsteroidSettings.Settings{ Asteroid=GameSettings.AsteroidType.Red, MinAsteroidHealth=300, MaxAsteroidHealth=600, MinResourceValue=1, MaxResourceValue=5 },
            new AsteroidSettings.Settings{ Asteroid=GameSettings.AsteroidType.Color, MinAsteroidHealth=400, MaxAsteroidHealth=800, MinResourceValue=5, MaxResourceValue=10 }            
        };
	}

	public AsteroidSettings.Settings GetSettings(GameSettings.AsteroidType astType)
	{
		// This is a linear search in which the first matching entry wins.
		foreach(AsteroidSettings.Settings st in _settings)
		{
			if(st.Asteroid == astType)
			{
				return st;
			}
		}

		// An unlisted type gets a default struct, with every min and max range set to 0, rather
		// than an error.
		return new AsteroidSettings.Settings();
	}

	public struct Settings
	{
		public GameSettings.AsteroidType Asteroid;
		public int MinAsteroidHealth;
		public int MaxAsteroidHealth;
		public int MinResourceValue;
		public int MaxResourceValue;
	}
}
