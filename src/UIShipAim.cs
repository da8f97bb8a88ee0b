/*
 * Animates the ship's aim overlay. Side rounds tilt to random angles every 0.5 s and right-hand
 * bars stretch to random widths every 0.3 s; each of these runs through a self-rescheduling
 * Invoke. Every frame the cross's world roll is reset to zero.
 */
using UnityEngine;
using DG.Tweening;

public class UIShipAim : MonoBehaviour
{
    [SerializeField] private Transform _cross;
    [SerializeField] private Transform[] _sideRounds;
    [SerializeField] private Transform[] _rightScales;

    private const float _animScaleTime = 0.3f;
    private const float _animRoundTime = 0.5f;
    
    private void AnimSideRounds()
    {
        for(int i = 0; i < _sideRounds.Length; i++)
        {
            Transform round = _sideRounds[i];
            float angle = Random.Range(-20f, 20f);
            Vector3 rot = new Vector3(0, 0, angle);
            round.DOLocalRotate(rot, _animRoundTime).SetEase(Ease.Linear);
        }
        
        Invoke("AnimSideRounds", _animRoundTime);
    }

    private void AnimScales()
    {
        for(int i = 0; i < _rightScales.Length; i++)
        {
            Transform scale = _rightScales[i];
            float value = Random.Range(0.4f, 1f);
            // Later bars move more slowly: 0.1 s, 0.2 s, 0.3 s and so on along the array.
            float duration = 0.1f * (i + 1);
            scale.DOScaleX(value, duration);
        }
        
        Invoke("AnimScales", _animScaleTime);
    }

    private void Start()
    {
        AnimSideRounds();
        AnimScales();
    }

    private void Update()
    {
        Vector3 rot = _cross.eulerAngles;
        // Only the world z angle is cleared, so the cross keeps its x and y tilt but never rolls.
        _cross.eulerAngles = new Vector3(rot.x, rot.y, 0f);
    }
}
