/*
 * Builds a fixed table of fifty quests in the constructor and serves them by quest ID. Each quest
 * has a coin award and required counts per asteroid type. When an ID is not in the table, a random
 * quest is generated instead. That path reads and advances a counter in PlayerPrefs, so each such
 * call uses up a new counter value.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class QuestSettings : MonoBehaviour
{
	/// <summary>
	/// ResourceTypes and ResourceCounts are parallel arrays: every table entry gives them equal
	/// length, and index k of one matches index k of the other.
	/// </summary>
	public struct Settings
	{
		public int ID;
		public int AwardCoins;
		public GameSettings.AsteroidType[] ResourceTypes;
		public int[] ResourceCounts;
	}

	/// <summary>
	/// Kept in ID order; GetSettings scans it linearly.
	/// </summary>
	private List<Settings> _settings;

	/// <summary>
	/// Eight loops append blocks of 10, 10, 5, 5, 5, 5, 5 and 5 quests, giving IDs 1 to 50.
	/// firstQuest and awardCoins carry over between loops, so each block's award starts where the
	/// previous block stopped, and only the step grows.
	/// </summary>
	public QuestSettings()
	{
		_settings = new List<Settings> ();

		int firstQuest = 1;
		int awardCoins = 30;
		// IDs 1 to 10 have awards from 30 to 165 in steps of 15. The black count is 200 + 75i, so
		// i = 9 gives 875. awardCoins leaves this loop at 180.
		for (int i = 0; i < 10; i++) {
			_settings.Add (new QuestSettings.Settings () {
				ID = firstQuest,
				AwardCoins = awardCoins,
				ResourceTypes = new[] { GameSettings.AsteroidType.Black },
				ResourceCounts = new [] { 200 + i * 75 }
			});
			firstQuest += 1;
			awardCoins += 15;
		}
		// IDs 11 to 20 have awards from 180 to 405, with 500 + 30i black and 25 + 10i yellow.
		// awardCoins leaves at 430.
		for (int i = 0; i < 10; i++) {
			_settings.Add (new QuestSettings.Settings () {
				ID = firstQuest,
				AwardCoins = awardCoins,
				ResourceTypes = new[] { GameSettings.AsteroidType.Black, GameSettings.AsteroidType.Yellow },
				ResourceCounts = new [] { 500 + i * 30, 25 + i * 10 }
			});
			firstQuest += 1;
			awardCoins += 25;
		}
		// IDs 21 to 25 have awards from 430 to 570 in steps of 35.
		for (int i = 0; i < 5; i++) {
			_settings.Add (new QuestSettings.Settings () {
				ID = firstQuest,
				AwardCoins = awardCoins,
				ResourceTypes = new[] { GameSettings.AsteroidType.Black, GameSettings.AsteroidType.Green },
				ResourceCounts = new [] { 500 + i * 75, 25 + i * 15 }
			});
			firstQuest += 1;
			awardCoins += 35;
		}
		// IDs 26 to 30 have awards from 605 to 805 in steps of 50.
		for (int i = 0; i < 5; i++) {
			_settings.Add (new QuestSettings.Settings () {
				ID = firstQuest,
				AwardCoins = awardCoins,
				ResourceTypes = new[] { GameSettings.AsteroidType.Yellow, GameSettings.AsteroidType.Green },
				ResourceCounts = new [] { 100 + i * 25, 25 + i * 15 }
			});
			firstQuest += 1;
			awardCoins += 50;
		}
		// IDs 31 to 35 have awards from 855 to 1095 in steps of 60.
		for (int i = 0; i < 5; i++) {
			_settings.Add (new QuestSettings.Settings () {
				ID = firstQuest,
				AwardCoins = awardCoins,
				ResourceTypes = new[] { GameSettings.AsteroidType.Black, GameSettings.AsteroidType.Green, GameSettings.AsteroidType.Blue },
				ResourceCounts = new [] { 700 + i * 50, 50 + i * 15, 15 + i * 5 }
			});
			firstQuest += 1;
			awardCoins += 60;
		}
		// IDs 36 to 40 have awards from 1155 to 1435 in steps of 70.
		for (int i = 0; i < 5; i++) {
			_settings.Add (new QuestSettings.Settings () {
				ID = firstQuest,
				AwardCoins = awardCoins,
				ResourceTypes = new[] { GameSettings.AsteroidType.Yellow, GameSettings.AsteroidType.Green, GameSettings.AsteroidType.Blue },
				ResourceCounts = new [] { 200 + i * 25, 25 + i * 15, 15 + i * 5 }
			});
			firstQuest += 1;
			awardCoins += 70;
		}
		// IDs 41 to 45 have awards from 1505 to 1825 in steps of 80.
		for (int i = 0; i < 5; i++) {
			_settings.Add (new QuestSettings.Settings () {
				ID = firstQuest,
				AwardCoins = awardCoins,
				ResourceTypes = new[] { GameSettings.AsteroidType.Black, GameSettings.AsteroidType.Yellow, GameSettings.AsteroidType.Blue, GameSettings.AsteroidType.Red },
				ResourceCounts = new [] { 700 + i * 50, 200 + i * 25, 15 + i * 5, 5 + i * 3 }
			});
			firstQuest += 1;
			awardCoins += 80;
		}
		// IDs 46 to 50 have awards from 1905 to 2305; the last of these is the final table entry.
		for (int i = 0; i < 5; i++) {
			_settings.Add (new QuestSettings.Settings () {
				ID = firstQuest,
				AwardCoins = awardCoins,
				ResourceTypes = new[] { GameSettings.AsteroidType.Yellow, GameSettings.AsteroidType.Green, GameSettings.AsteroidType.Blue, GameSettings.AsteroidType.Red },
				ResourceCounts = new [] { 250 + i * 30, 100 + i * 20, 40 + i * 10, 25 + i * 5 }
			});
			firstQuest += 1;
			awardCoins += 100;
		}
	}

	/// <summary>
	/// Returns the table entry whose ID equals questId. Otherwise it builds a random quest with a
	/// flat award of 150, whose ID comes from the stored counter rather than from questId.
	/// </summary>
	public Settings GetSettings(int questId)
	{
		foreach (var settings in _settings) {
			if (settings.ID == questId) {
				return settings;
			}
		}

		// Create custom settings
		int questIdSettings = PlayerPrefs.GetInt ("Settings.QuestId", 51);
		// The counter defaults to 51, the first ID past the fixed table. Random.Range with int
		// arguments excludes the upper bound, so the first count falls between 250 and 499.
		var customSettings = new Settings () {
			ID = questIdSettings,
			AwardCoins = 150,
			ResourceTypes = new[] { GameSettings.AsteroidType.Yellow, GameSettings.AsteroidType.Green, GameSettings.AsteroidType.Blue, GameSettings.AsteroidType.Red },
			ResourceCounts = new [] {
				UnityEngine.Random.Range (250, 500),
				UnityEngine.Random.Range (150, 250),
				UnityEngine.Random.Range (70, 150),
				UnityEngine.Random.Range (35, 70)
			}
		};
		// Because the counter advances, two calls with the same unknown ID return different IDs
		// and different random counts.
		PlayerPrefs.SetInt ("Settings.QuestId", questIdSettings + 1);
		return customSettings;
	}
}
