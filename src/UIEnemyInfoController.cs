/*
 * Shows an info marker with a health bar over a visible enemy chosen at random, refreshed once a
 * second, and follows it every frame. Each refresh picks from the sprite renderers under the
 * enemies parent that are visible. It broadcasts EnemyInfoShow after each successful pick and
 * EnemyInfoHide whenever nothing is shown; the asteroid info marker listens for both. Aim markers
 * jump to new random spots every 0.3 s.
 */
using UnityEngine;
using System;
using DG.Tweening;

public class UIEnemyInfoController : MonoBehaviour
{
    [SerializeField] private GameObject _enemiesParent;
    [SerializeField] private GameObject _main;
    [SerializeField] private Transform[] _aims;
    [SerializeField] private Transform _scale;

    private const float _animAimsTime = 0.3f;
    private const float _updateInfoDelay = 1f;
    private Transform _enemySelected;

    private void AnimateAims()
    {
        for(int i = 0; i < _aims.Length; i++)
        {
            Transform aim = _aims[i];
            // Targets fall within x -1..1 and y -0.5..0.5, with z fixed at -1.
            Vector3 pos = new Vector3(UnityEngine.Random.Range(-1f, 1f), UnityEngine.Random.Range(-0.5f, 0.5f), -1f);
            aim.DOLocalMove(pos, _animAimsTime).SetEase(Ease.InOutSine);
        }
        
        // The reschedule delay equals the tween time, so each move starts as the previous one
        // ends.
        Invoke("AnimateAims", _animAimsTime);
    }

    private void UpdateEnemyInfo()
    {
        EnemyController enemyCtrl = _enemySelected.GetComponent<EnemyController>();
        if (enemyCtrl == null)
        {
            _main.SetActive(false);
            _enemySelected = null;
            NotificationCenter.Send(Notification.ID.EnemyInfoHide);
            return;
        }

        int health = enemyCtrl.GetEnemyHealth();
        int startHealth = enemyCtrl.GetStartEnemyHealth();
        // Example: 30 of 120 health gives 0.25, so the bar shrinks to a quarter width over 0.3 s.
        float value = (float)health / startHealth;
        _scale.DOScaleX(value, _animAimsTime);
	}

    private void ShowInfoUpdate()
    {
        SpriteRenderer[] renderers = _enemiesParent.GetComponentsInChildren<SpriteRenderer>();
        if (renderers.Length == 0)
        {
            _main.SetActive(false);
            _enemySelected = null;
            // Hide is sent on each refresh while nothing is visible, not only when the state
            // changes.
            NotificationCenter.Send(Notification.ID.EnemyInfoHide);
            return;
        }

        SpriteRenderer[] renderersCulled = Array.FindAll(renderers, (SpriteRenderer inRenderer) =>
        {
            return inRenderer.isVisible;
        });

        if (renderersCulled.Length == 0)
        {
            _enemySelected = null;
            _main.SetActive(false);
            NotificationCenter.Send(Notification.ID.EnemyInfoHide);
            return;
        }

        _enemySelected = renderersCulled[UnityEngine.Random.Range(0, renderersCulled.Length)].transform;
        UpdateEnemyInfo();
        // UpdateEnemyInfo clears the selection when the pick has no EnemyController; this check
        // keeps the panel and Show message off in that case.
        if (_enemySelected == null)
        {
            return;
        }

        _main.SetActive(true);

        NotificationCenter.Send(Notification.ID.EnemyInfoShow);
    }

    private void TimedShowInfoUpdate()
    {
        ShowInfoUpdate();
        Invoke("TimedShowInfoUpdate", _updateInfoDelay);
    }

    private void Update()
    {
        if (_enemySelected == null)
        {
            return;
        }

        transform.position = _enemySelected.position;
    }

    private void OnEnemyDestroy(Notification n)
    {
        // The notification must carry a Transform under this key; it is matched to the selection
        // by reference.
        Transform enemyTransform = (Transform)n.Data[Notification.Param.Transform];
        if (enemyTransform == _enemySelected)
        {
            _enemySelected = null;
            _main.SetActive(false);
            NotificationCenter.Send(Notification.ID.EnemyInfoHide);
        }
    }

    private void Start()
    {
        NotificationCenter.Subscribe(Notification.ID.EnemyNowDestroy, OnEnemyDestroy);

        AnimateAims();
        TimedShowInfoUpdate();
    }

    private void OnDestroy()
    {
        NotificationCenter.Unsubscribe(Notification.ID.EnemyNowDestroy, OnEnemyDestroy);
    }
}
