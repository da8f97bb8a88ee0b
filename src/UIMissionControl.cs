/*
 * Drives the mission HUD: a remaining-asteroids gauge and number, a ship-health gauge and number,
 * one row per quest resource, and a mission-complete banner. Initialize reads the station, quest
 * and health state from the game manager and settings, so that state must be set first. Once Start
 * subscribes, asteroid pre-destroy events count down the gauge, health updates redraw the health
 * gauge, and quest completion plays the banner.
 */
using UnityEngine;
using DG.Tweening;

public class UIMissionControl : MonoBehaviour
{
	[SerializeField] private UIUnitInfo[] _units;
	[SerializeField] private Transform _healthCountPivot;
	[SerializeField] private Transform _asteroidsCountPivot;
	[SerializeField] private SpriteRenderer _missionComplete;
	[SerializeField] private UINumberController _healthCountText;
	[SerializeField] private UINumberController _asteroidsCountText;

	private int _asteroidsCount;
	private int _asteroidsDestroy;

	private int GetAllAsteroidsCount()
	{
		int stationId = Singleton<GameManager>.Instance.CurrentStationId;
		// Sums every per-type count the settings give for the current station; for example {3, 2,
		// 5} gives 10.
		int[] stationAstCount = Singleton<GameSettings>.Instance.GetStationAsteroidsCount(stationId);
		int count = 0;
		foreach(int c in stationAstCount)
		{
			count += c;
		}

		return count;
	}

	public void Initialize()
	{
		_asteroidsCount = GetAllAsteroidsCount();
		UpdateAsteroidsCountView();

		UpdateQuestTargets();

		UpdateHealthCountView();
	}

	private void Start()
	{
		NotificationCenter.Subscribe(Notification.ID.QuestComplete, OnQuestComplete);
		NotificationCenter.Subscribe(Notification.ID.AsteroidPreDestroy, OnAsteroidDestroy);
		NotificationCenter.Subscribe(Notification.ID.ShipHealthUpdate, OnHealthUpdate);
	}

	private void OnDestroy()
	{
		NotificationCenter.Unsubscribe(Notification.ID.QuestComplete, OnQuestComplete);
		NotificationCenter.Unsubscribe(Notification.ID.AsteroidPreDestroy, OnAsteroidDestroy);
		NotificationCenter.Unsubscribe(Notification.ID.ShipHealthUpdate, OnHealthUpdate);
	}

	private void OnQuestComplete(Notification n)
	{
		ShowMissionCompleteText();
	}

	private void ShowMissionCompleteText()
	{
		_missionComplete.DOFade(1f, 1f).SetEase(Ease.OutSine);
		// From() runs the scale tween from three times size down to the current scale while the
		// banner fades in.
		_missionComplete.transform.DOScale(Vector3.one * 3f, 1f).From().SetEase(Ease.OutSine);
	}

	private void UpdateQuestTargets()
	{
		int quest = Singleton<GameManager>.Instance.Quest;

		GameSettings.AsteroidType[] resType = Singleton<GameSettings>.Instance.GetQuestResourceTypes(quest);
		int[] resNeedCount = Singleton<GameSettings>.Instance.GetQuestResourceCounts(quest);
		for (int i = 0; i < _units.Length; i++)
		{
			UIUnitInfo unit = _units[i];
			// Rows past the quest's resource count are hidden; the others get the quest's types in
			// order.
			if(i >= resType.Length)
			{
				unit.gameObject.SetActive(false);
				continue;
			}

			GameSettings.AsteroidType type = resType[i];
			unit.Initialize(type);
		}
	}

	private void UpdateAsteroidsCountView()
	{
		// Example: 10 asteroids with 4 destroyed gives a gauge of 0.6 and the number 6.
		float value = 1f - ((float)_asteroidsDestroy / _asteroidsCount);
		_asteroidsCountPivot.DOScaleY(value, 0.3f);

		_asteroidsCountText.SetNumber(_asteroidsCount - _asteroidsDestroy);
	}

	private void UpdateHealthCountView()
	{
		int healthLevel = Singleton<GameManager>.Instance.ShipHealthLevel;
		int allHealth = Singleton<GameSettings>.Instance.GetShipHealth(healthLevel);
		int currentHealth = Singleton<GameManager>.Instance.ShipHealth;
		// Current health over the maximum for the ship's health level.
		float value = (float)currentHealth / allHealth;

		_healthCountPivot.DOScaleY(value, 0.3f);

		_healthCountText.SetNumber(currentHealth);
	}

	private void OnHealthUpdate(Notification n)
	{
		UpdateHealthCountView();
	}

	private void OnAsteroidDestroy(Notification n)
	{
		_asteroidsDestroy++;
		UpdateAsteroidsCountView();
	}
}
