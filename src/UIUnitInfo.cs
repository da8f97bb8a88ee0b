/*
 * Shows one quest-resource row: an icon and colors chosen by resource type, and a bar split into
 * mined and remaining parts. Initialize sets the type and draws the current progress; until it
 * runs, asteroid notifications are ignored. On each asteroid pre-destroy event the row credits the
 * quest manager with that asteroid's value for this row's type and then redraws. The value comes
 * either from a single-type asteroid of the same type or from a Color asteroid's per-type values.
 */
using UnityEngine;
using DG.Tweening;

public class UIUnitInfo : MonoBehaviour
{
	[SerializeField] private SpriteRenderer _minedEdge;
	[SerializeField] private SpriteRenderer _leftEdge;
	[SerializeField] private SpriteRenderer _minedScale;
	[SerializeField] private SpriteRenderer _leftScale;
	[SerializeField] private Transform _minedPivot;
	[SerializeField] private Transform _leftPivot;
	[SerializeField] private Sprite[] _iconSprites;
	[SerializeField] private SpriteRenderer _icon;
	
	private GameSettings.AsteroidType _resourceType;
	private bool _isInitialized;

	private void UpdateResourceCount()
	{
		int minedCount = Singleton<QuestManager>.Instance.GetMinedResourceCount(_resourceType);
		int allCount = Singleton<QuestManager>.Instance.GetCurrentQuestResourcesCountNeed(_resourceType);

		// Example: 3 of 12 gives 0.25 mined and 0.75 left. 7 of 5 gives 1.4, which is clamped to
		// 1, so the left part is empty.
		float minedValue = (float)minedCount / allCount;
		minedValue = minedValue > 1f ? 1f : minedValue;
		_minedPivot.localScale = new Vector3(minedValue, 1f, 1f);

		float leftValue = 1f - minedValue;
		_leftPivot.localScale = new Vector3(leftValue, 1f, 1f);
		// Each edge is hidden when its part of the bar is empty.
		_leftEdge.gameObject.SetActive(leftValue != 0f);
		_minedEdge.gameObject.SetActive(minedValue != 0f);
	}

	private void SetResourceType(GameSettings.AsteroidType asterType)
	{
		_resourceType = asterType;
		int type = (int)asterType;
		Color color = Singleton<GameSettings>.Instance.UIResourceColors[type];
		_minedScale.color = color;
		_leftScale.color = color;
		_minedEdge.color = color;
		_leftEdge.color = color;
		_icon.sprite = _iconSprites[type];
	}

	/// <summary>
	/// A Color asteroid holds one value for each type from Yellow to Red: each unit of those types
	/// credits its own value.
	/// </summary>
	private void CheckMultiAsteroidType(AsteroidController asterCtrl)
	{
		GameSettings.AsteroidType resType = _resourceType;
		// Rows of Black type never take credit from Color asteroids.
		if (asterCtrl.GetAsteroidType() != GameSettings.AsteroidType.Color || resType == GameSettings.AsteroidType.Black)
		{
			return;
		}

		int[] resCounts = asterCtrl.GetMultiResourceValue();
		// The per-type array is offset by one, since type 0 has no slot.
		int resValue = resCounts[(int)resType - 1];
		Singleton<QuestManager>.Instance.AddMinedResourceCount(resType, resValue);
		UpdateResourceCount();
	}

	private void CheckSingleAsteroidType(AsteroidController asterCtrl)
	{
		GameSettings.AsteroidType resType = asterCtrl.GetAsteroidType();
		if (_resourceType != resType)
		{
			return;
		}

		int resValue = asterCtrl.GetSingleResourceValue();
		Singleton<QuestManager>.Instance.AddMinedResourceCount(resType, resValue);
		UpdateResourceCount();
	}

	private void OnAsteroidDestroy(Notification n)
	{
		if (!_isInitialized)
		{
			return;
		}

		AsteroidController asterCtrl = (AsteroidController)n.Data[Notification.Param.Controller];
		CheckMultiAsteroidType(asterCtrl);
		CheckSingleAsteroidType(asterCtrl);
	}

	public void Initialize(GameSettings.AsteroidType asterType)
	{
		// Set first so notifications are handled from here on, even if the drawing below fails.
		_isInitialized = true;
		SetResourceType(asterType);
		UpdateResourceCount();
	}

	private void Start()
	{
		NotificationCenter.Subscribe(Notification.ID.AsteroidPreDestroy, OnAsteroidDestroy);
	}

	private void OnDestroy()
	{
		NotificationCenter.Unsubscribe(Notification.ID.AsteroidPreDestroy, OnAsteroidDestroy);
	}
}
