/*
 * Holds a fixed table of seventeen asteroid stations across six locations. Each station has
 * asteroid types and counts, power and resource factors, an enemy count and level, a clean award,
 * a respawn time and an active flag. Only the active flag varies: the constructor reads it from
 * PlayerPrefs under "StationActive" plus the ID, and SetStationActive writes both that key and the
 * in-memory entry. GetSettings looks stations up by ID and returns a default struct when none
 * matches.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// A plain class rather than a component, so it is created with new, and each instance rereads the
/// active flags when it is built.
/// </summary>
public class StationSettings
{
	/// <summary>
	/// AsteroidTypes and AsteroidsCount are parallel arrays, and every table entry gives them equal
	/// length.
	/// </summary>
	public struct Settings
	{
		public int ID;
		/// <summary>
		/// Position of the station within its location, counting from 1; ID instead runs from 1 to
		/// 17 across all locations.
		/// </summary>
		public int Number;
		public GameSettings.LocationType Location;
		public GameSettings.AsteroidType[] AsteroidTypes;
		public int[] AsteroidsCount;
		/// <summary>
		/// Across the table this factor never decreases as the ID rises, going from 1 to 6;
		/// AsteroidsResourceFactor does the same from 1 to 5.
		/// </summary>
		public float AsteroidsPowerFactor;
		public float AsteroidsResourceFactor;
		/// <summary>
		/// Never decreases with the ID, from 0 to 6; only ID 1 has no enemies. EnemyLevel also
		/// never decreases, from 0 to 6.
		/// </summary>
		public int EnemyCount;
		public int EnemyLevel;
		/// <summary>
		/// The first four locations use 60, 120 or 180, following Number; Planet2 and Planet3 use
		/// 600 to 840.
		/// </summary>
		public int RespawnTime;
		/// <summary>
		/// Strictly increases with the ID, from 30 to 450.
		/// </summary>
		public int CleanAward;
		/// <summary>
		/// When PlayerPrefs holds no stored value, this defaults to true only for stations with
		/// Number 1, the first in each location.
		/// </summary>
		public bool Active;
	}

	/// <summary>
	/// Kept in ID order; lookups scan it linearly.
	/// </summary>
	private List<Settings> _settings;

	/// <summary>
	/// Each entry reads its own key with a default of 1 or 0. A stored 1 means active, and any
	/// other stored value means inactive.
	/// </summary>
	public StationSettings()
	{
		// Earth
		_settings = new List<Settings> () {
			// ID, Number, Location, AsteroidTypes, AsteroidsCount, AsteroidsPowerFactor, AsteroidsResourceFactor, EnemyCount, EnemyLevel, CleanAward, RespawnTime, Active
			new Settings() { ID = 1, Number = 1, Location = GameSettings.LocationType.Earth, AsteroidTypes = new [] { GameSettings.AsteroidType.Black },
				AsteroidsCount = new [] { 5 }, AsteroidsPowerFactor = 1, AsteroidsResourceFactor = 1, EnemyCount = 0, EnemyLevel = 0, CleanAward = 30, RespawnTime = 60, Active = PlayerPrefs.GetInt("StationActive1", 1) == 1 },
			new Settings() { ID = 2, Number = 2, Location = GameSettings.LocationType.Earth, AsteroidTypes = new [] { GameSettings.AsteroidType.Black },
				AsteroidsCount = new [] { 10 }, AsteroidsPowerFactor = 1, AsteroidsResourceFactor = 1, EnemyCount = 1, EnemyLevel = 0, CleanAward = 50, RespawnTime = 120, Active = PlayerPrefs.GetInt("StationActive2", 0) == 1 },
			// Mars
			// ID, Number, Location, AsteroidTypes, AsteroidsCount, AsteroidsPowerFactor, AsteroidsResourceFactor, EnemyCount, EnemyLevel, CleanAward, RespawnTime, Active
			new Settings() { ID = 3, Number = 1, Location = GameSettings.LocationType.Mars, AsteroidTypes = new [] { GameSettings.AsteroidType.Black },
				AsteroidsCount = new [] { 15 }, AsteroidsPowerFactor = 1, AsteroidsResourceFactor = 1, EnemyCount = 1, EnemyLevel = 1, CleanAward = 70, RespawnTime = 60, Active = PlayerPrefs.GetInt("StationActive3", 1) == 1 },
			new Settings() { ID = 4, Number = 2, Location = GameSettings.LocationType.Mars, AsteroidTypes = new [] { GameSettings.AsteroidType.Black, GameSettings.AsteroidType.Yellow },
				AsteroidsCount = new [] { 20, 1 }, AsteroidsPowerFactor = 2, AsteroidsResourceFactor = 1, EnemyCount = 2, EnemyLevel = 1, CleanAward = 90, RespawnTime = 120, Active = PlayerPrefs.GetInt("StationActive4", 0) == 1 },
			// Planet1
			// ID, Number, Location, AsteroidTypes, AsteroidsCount, AsteroidsPowerFactor, AsteroidsResourceFactor, EnemyCount, EnemyLevel, CleanAward, RespawnTime, Active
			new Settings() { ID = 5, Number = 1, Location = GameSettings.LocationType.Planet1, AsteroidTypes = new [] { GameSettings.AsteroidType.Black, GameSettings.AsteroidType.Yellow },
				AsteroidsCount = new [] { 20, 5 }, AsteroidsPowerFactor = 2, AsteroidsResourceFactor = 1, EnemyCount = 2, EnemyLevel = 2, CleanAward = 120, RespawnTime = 60, Active = PlayerPrefs.GetInt("StationActive5", 1) == 1 },
			new Settings() { ID = 6, Number = 2, Location = GameSettings.LocationType.Planet1, AsteroidTypes = new [] { GameSettings.AsteroidType.Black, GameSettings.AsteroidType.Yellow },
				AsteroidsCount = new [] { 10, 10 }, AsteroidsPowerFactor = 2, AsteroidsResourceFactor = 1, EnemyCount = 2, EnemyLevel = 2, CleanAward = 150, RespawnTime = 120, Active = PlayerPrefs.GetInt("StationActive6", 0) == 1 },
			new Settings() { ID = 7, Number = 3, Location = GameSettings.LocationType.Planet1, AsteroidTypes = new [] { GameSettings.AsteroidType.Black, GameSettings.AsteroidType.Yellow, GameSettings.AsteroidType.Green },
				AsteroidsCount = new [] { 10, 5, 1 }, AsteroidsPowerFactor = 2, AsteroidsResourceFactor = 1, EnemyCount = 3, EnemyLevel = 2, CleanAward = 180, RespawnTime = 180, Active = PlayerPrefs.GetInt("StationActive7", 0) == 1 },
			// Jupiter
			// ID, Number, Location, AsteroidTypes, AsteroidsCount, AsteroidsPowerFactor, AsteroidsResourceFactor, EnemyCount, EnemyLevel, CleanAward, RespawnTime, Active
			new Settings() { ID = 8, Number = 1, Location = GameSettings.LocationType.Jupiter, AsteroidTypes = new [] { GameSettings.AsteroidType.Black, GameSettings.AsteroidType.Yellow, GameSettings.AsteroidType.Green },
				AsteroidsCount = new [] { 10, 10, 1 }, AsteroidsPowerFactor = 3, AsteroidsResourceFactor = 2, EnemyCount = 3, EnemyLevel = 3, CleanAward = 200, RespawnTime = 60, Active = PlayerPrefs.GetInt("StationActive8", 1) == 1 },
			new Settings() { ID = 9, Number = 2, Location = GameSettings.LocationType.Jupiter, AsteroidTypes = new [] { GameSettings.AsteroidType.Black, GameSettings.AsteroidType.Yellow, GameSettings.AsteroidType.Green },
				AsteroidsCount = new [] { 10, 10, 5 }, AsteroidsPowerFactor = 4, AsteroidsResourceFactor = 3, EnemyCount = 3, EnemyLevel = 3, CleanAward = 220, RespawnTime = 120, Active = PlayerPrefs.GetInt("StationActive9", 0) == 1 },
			new Settings() { ID = 10, Number = 3, Location = GameSettings.LocationType.Jupiter, AsteroidTypes = new [] { GameSettings.AsteroidType.Black, GameSettings.AsteroidType.Yellow, GameSettings.AsteroidType.Green, GameSettings.AsteroidType.Blue },
				AsteroidsCount = new [] { 10, 5, 5, 1 }, AsteroidsPowerFactor = 4, AsteroidsResourceFactor = 3, EnemyCount = 4, EnemyLevel = 3, CleanAward = 240, RespawnTime = 180, Active = PlayerPrefs.GetInt("StationActive10", 0) == 1 },
			// Planet2
			// ID, Number, Location, AsteroidTypes, AsteroidsCount, AsteroidsPowerFactor, AsteroidsResourceFactor, EnemyCount, EnemyLevel, CleanAward, RespawnTime, Active
			new Settings() { ID = 11, Number = 1, Location = GameSettings.LocationType.Planet2, AsteroidTypes = new [] { GameSettings.AsteroidType.Black, GameSettings.AsteroidType.Yellow, GameSettings.AsteroidType.Green, GameSettings.AsteroidType.Blue },
				AsteroidsCount = new [] { 10, 10, 7, 2 }, AsteroidsPowerFactor = 4, AsteroidsResourceFactor = 3, EnemyCount = 4, EnemyLevel = 4, CleanAward = 270, RespawnTime = 600, Active = PlayerPrefs.GetInt("StationActive11", 1) == 1 },
			new Settings() { ID = 12, Number = 2, Location = GameSettings.LocationType.Planet2, AsteroidTypes = new [] { GameSettings.AsteroidType.Black, GameSettings.AsteroidType.Yellow, GameSettings.AsteroidType.Green, GameSettings.AsteroidType.Blue },
				AsteroidsCount = new [] { 10, 5, 10, 5 }, AsteroidsPowerFactor = 5, AsteroidsResourceFactor = 4, EnemyCount = 4, EnemyLevel = 4, CleanAward = 300, RespawnTime = 720, Active = PlayerPrefs.GetInt("StationActive12", 0) == 1 },
			new Settings() { ID = 13, Number = 3, Location = GameSettings.LocationType.Planet2, AsteroidTypes = new [] { GameSettings.AsteroidType.Black, GameSettings.AsteroidType.Green, GameSettings.AsteroidType.Blue, GameSettings.AsteroidType.Red },
				AsteroidsCount = new [] { 15, 10, 7, 1 }, AsteroidsPowerFactor = 6, AsteroidsResourceFactor = 5, EnemyCount = 5, EnemyLevel = 4, CleanAward = 320, RespawnTime = 780, Active = PlayerPrefs.GetInt("StationActive13", 0) == 1 },
			// Planet3
			// ID, Number, Location, AsteroidTypes, AsteroidsCount, AsteroidsPowerFactor, AsteroidsResourceFactor, EnemyCount, EnemyLevel, CleanAward, RespawnTime, Active
			new Settings() { ID = 14, Number = 1, Location = GameSettings.LocationType.Planet3, AsteroidTypes = new [] { GameSettings.AsteroidType.Yellow, GameSettings.AsteroidType.Green, GameSettings.AsteroidType.Blue, GameSettings.AsteroidType.Red },
				AsteroidsCount = new [] { 10, 10, 10, 2 }, AsteroidsPowerFactor = 6, AsteroidsResourceFactor = 5, EnemyCount = 5, EnemyLevel = 5, CleanAward = 350, RespawnTime = 840, Active = PlayerPrefs.GetInt("StationActive14", 1) == 1 },
			new Settings() { ID = 15, Number = 2, Location = GameSettings.LocationType.Planet3, AsteroidTypes = new [] { GameSettings.AsteroidType.Yellow, GameSettings.AsteroidType.Blue, GameSettings.AsteroidType.Red, GameSettings.AsteroidType.Color },
				AsteroidsCount = new [] { 15, 5, 5, 2 }, AsteroidsPowerFactor = 6, AsteroidsResourceFactor = 5, EnemyCount = 5, EnemyLevel = 5, CleanAward = 375, RespawnTime = 840, Active = PlayerPrefs.GetInt("StationActive15", 0) == 1 },
			new Settings() { ID = 16, Number = 3, Location = GameSettings.LocationType.Planet3, AsteroidTypes = new [] { GameSettings.AsteroidType.Green, GameSettings.AsteroidType.Blue, GameSettings.AsteroidType.Red, GameSettings.AsteroidType.Color },
				AsteroidsCount = new [] { 15, 10, 10, 2 }, AsteroidsPowerFactor = 6, AsteroidsResourceFactor = 5, EnemyCount = 5, EnemyLevel = 6, CleanAward = 400, RespawnTime = 840, Active = PlayerPrefs.GetInt("StationActive16", 0) == 1 },
			new Settings() { ID = 17, Number = 4, Location = GameSettings.LocationType.Planet3, AsteroidTypes = new [] { GameSettings.AsteroidType.Green, GameSettings.AsteroidType.Blue, GameSettings.AsteroidType.Red, GameSettings.AsteroidType.Color },
				AsteroidsCount = new [] { 7, 7, 7, 10 }, AsteroidsPowerFactor = 6, AsteroidsResourceFactor = 5, EnemyCount = 6, EnemyLevel = 6, CleanAward = 450, RespawnTime = 840, Active = PlayerPrefs.GetInt("StationActive17", 0) == 1 },
		};
	}

	/// <summary>
	/// Counts every entry, active or not, which is 17 for the fixed table.
	/// </summary>
	public int GetAllStationsCount()
	{
		return _settings.Count;
	}

	/// <summary>
	/// Linear search by ID.
	/// </summary>
	public Settings GetSettings(int id)
	{
		foreach (var settings in _settings) {
			if (settings.ID == id) {
				return settings;
			}
		}
		// A miss yields default(Settings): ID 0, null arrays, zero numbers and Active false. Table
		// IDs start at 1, so an ID of 0 marks a miss.
		return new Settings ();
	}

	public void SetStationActive(int id, bool state)
	{
		int intState = state ? 1 : 0;
		// The key is written before the lookup, so it is stored even for an ID not in the table.
		// The next StationSettings instance reads it back in its constructor.
		PlayerPrefs.SetInt ("StationActive" + id, intState);

		// The loop does not stop at the first match, but table IDs are unique, so only one entry
		// changes.
		for (int i = 0; i < _settings.Count; i++) {
			var settings = _settings[i];
			if (settings.ID == id) {
				// Indexing a List returns a copy of the struct, so the change has to be written
				// back through the indexer, or the list keeps the old flag.
				settings.Active = state;
				_settings[i] = settings;
			}
		}
	}
}
