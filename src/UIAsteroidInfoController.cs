/*
 * Shows an info marker over a visible asteroid chosen at random, and refreshes it once a second.
 * TimedShowInfoUpdate reschedules itself with Invoke. Each run collects the mesh renderers under
 * the asteroids parent, keeps those that are visible, picks one and fills the resource bars for
 * it. A Color asteroid gets all bars in fixed colors with separators; any other type gets a number
 * of bars in proportion to its value. Update keeps the marker on the pick, and notifications hide
 * it when that asteroid dies or while enemy info is up.
 */
using UnityEngine;
using System;
using DG.Tweening;

public class UIAsteroidInfoController : MonoBehaviour
{
	[SerializeField] private GameObject _asteroidsParent;
	[SerializeField] private GameObject _main;
	[SerializeField] private GameObject _multiSeparators;
	/// <summary>
	/// AnimateQuads uses indices 0 and 1, so at least two quads must be assigned.
	/// </summary>
	[SerializeField] private Transform[] _animQuads;
	[SerializeField] private SpriteRenderer[] _scales;
	[SerializeField] private Sprite[] _singleIconSprites;
	[SerializeField] private SpriteRenderer _singleIcon;

	private const float _animQuadsTime = 0.5f;
	private const float _updateInfoDelay = 1f;
	private Transform _asteroidSelected;

	private void AnimateQuads()
	{
		// The two quads spin in opposite directions and loop with no end.
		_animQuads[0].DOLocalRotate(new Vector3(0f, 0f, 90f), _animQuadsTime, RotateMode.FastBeyond360).SetEase(Ease.OutSine).SetLoops(-1);
		_animQuads[1].DOLocalRotate(new Vector3(0f, 0f, -90f), _animQuadsTime, RotateMode.FastBeyond360).SetEase(Ease.OutSine).SetLoops(-1);
	}

	private void TimedShowInfoUpdate()
	{
		ShowInfoUpdate();
		Invoke("TimedShowInfoUpdate", _updateInfoDelay);
	}

	private void SetSingleScaleInfo(AsteroidController asterCtrl)
	{
		GameSettings.AsteroidType type = asterCtrl.GetAsteroidType();
		_singleIcon.sprite = _singleIconSprites[(int)type];
		_multiSeparators.SetActive(false);
        
		int resValue = asterCtrl.GetSingleResourceValue();
		int maxResValue = AsteroidController.MaxResourceValue;
		// Ratio of the asteroid's value to the shared maximum, which drives how many bars are lit.
		float value = (float)resValue / maxResValue;
        
		for (int i = 0; i < _scales.Length; i++)
		{
			SpriteRenderer scale = _scales[i];
			// The bar color is indexed by the type's integer value, the same index used for the
			// icon.
			scale.color = Singleton<GameSettings>.Instance.UIResourceColors[(int)type];
			float maxScaleDivider = 1f / _scales.Length;
			// Turns on the bars whose upper bound lies at or below the fill ratio, and always turns
			// on the first bar. For example, with 4 bars and a value of 0.6, bars 0 and 1 are on.
			bool active = ((i + 1) * maxScaleDivider) <= value || i == 0;
			scale.gameObject.SetActive(active);
		}
	}
	
	private void SetMultiScaleInfo(AsteroidController asterCtrl)
	{
		// The Color slot of the sprite table holds the mixed-resource icon.
		_singleIcon.sprite = _singleIconSprites[(int)GameSettings.AsteroidType.Color];
		_multiSeparators.SetActive(true);
        
		for (int i = 0; i < _scales.Length; i++)
		{
			SpriteRenderer scale = _scales[i];
			scale.gameObject.SetActive(true);
			// Bar i takes color slot i + 1, skipping slot 0, so the color table needs at least one
			// more entry than there are bars.
			scale.color = Singleton<GameSettings>.Instance.UIResourceColors[i + 1];
		}
	}

	private void UpdateAsteroidInfo() 
	{
		// The selection is a renderer's transform; if that object carries no AsteroidController,
		// the marker hides and the selection clears.
		AsteroidController asterCtrl = _asteroidSelected.GetComponent<AsteroidController>();
		if (asterCtrl == null)
		{
			_main.SetActive(false);
			_asteroidSelected = null;
			return;
		}

		GameSettings.AsteroidType type = asterCtrl.GetAsteroidType();
		if (type == GameSettings.AsteroidType.Color)
		{
			SetMultiScaleInfo(asterCtrl);
		}
		else
		{
			SetSingleScaleInfo(asterCtrl);
		}
	}

	private void ShowInfoUpdate()
	{
		MeshRenderer[] renderers = _asteroidsParent.GetComponentsInChildren<MeshRenderer>();
		if (renderers.Length == 0)
		{
			_main.SetActive(false);
			_asteroidSelected = null;
			return;
		}

		// isVisible is true when any camera renders the mesh.
		MeshRenderer[] renderersCulled = Array.FindAll(renderers, (MeshRenderer inRenderer) => 
		{
			return inRenderer.isVisible;
		});

		if (renderersCulled.Length == 0)
		{
			_asteroidSelected = null;
			_main.SetActive(false);
			return;
		}

		// The integer Random.Range excludes its upper bound, so any visible renderer can be
		// picked.
		_asteroidSelected = renderersCulled[UnityEngine.Random.Range(0, renderersCulled.Length)].transform;
		UpdateAsteroidInfo();
		_main.SetActive(true);
	}

	private void OnAsteroidDestroy(Notification n)
	{
		// The notification must carry a Transform under this key; it is matched to the selection
		// by reference.
		Transform asterTransform = (Transform)n.Data[Notification.Param.Transform];
		if (asterTransform == _asteroidSelected)
		{
			_asteroidSelected = null;
			_main.SetActive(false);
		}
	}

	private void Update()
	{
		if (_asteroidSelected == null)
		{
			return;
		}

		transform.position = _asteroidSelected.position;
	}

	private void OnEnemyInfoShow(Notification n)
	{
		// Deactivating the whole object hides asteroid info while enemy info is shown. The
		// subscriptions stay, so EnemyInfoHide can turn the object back on.
		gameObject.SetActive(false);
	}

	private void OnEnemyInfoHide(Notification n)
	{
		gameObject.SetActive(true);
	}

	private void Start()
	{
		// These three subscriptions are removed again in OnDestroy.
		NotificationCenter.Subscribe(Notification.ID.AsteroidNowDestroy, OnAsteroidDestroy);
		NotificationCenter.Subscribe(Notification.ID.EnemyInfoShow, OnEnemyInfoShow);
		NotificationCenter.Subscribe(Notification.ID.EnemyInfoHide, OnEnemyInfoHide);

		AnimateQuads();
		TimedShowInfoUpdate();
	}

	private void OnDestroy()
	{
		NotificationCenter.Unsubscribe(Notification.ID.AsteroidNowDestroy, OnAsteroidDestroy);
		NotificationCenter.Unsubscribe(Notification.ID.EnemyInfoShow, OnEnemyInfoShow);
		NotificationCenter.Unsubscribe(Notification.ID.EnemyInfoHide, OnEnemyInfoHide);
	}
}
