/*
 * Switches background music between base and battle tracks when notifications arrive, playing
 * through GameManager. A three-state field lets the battle theme start only from None and marks
 * the later return to base music as End.
 */
using System;
using UnityEngine;
using Random = UnityEngine.Random;

public class MusicController : MonoBehaviour
{
    enum BattleState
    {
        None,
        Start,
        End
    }

    [SerializeField] AudioClip[] _audioClips;
    [SerializeField] AudioClip[] _battle;

    private BattleState battleState;

    private void OnDestroy()
    {
        NotificationCenter.Unsubscribe(Notification.ID.BattleMusicTheme, PlayBattleTheme);
        NotificationCenter.Unsubscribe(Notification.ID.BaseMusicTheme, PlayBaseTheme);
    }

    void Start()
    {
        NotificationCenter.Subscribe(Notification.ID.BattleMusicTheme, PlayBattleTheme);
        NotificationCenter.Subscribe(Notification.ID.BaseMusicTheme, PlayBaseTheme);

        PlayBaseTheme();

        battleState = BattleState.None;
    }

    void PlayBaseTheme(Notification n = null)
    {
        // Random.Range with int arguments excludes the upper bound, so every clip can be picked;
        // an empty array makes this indexing throw.
        AudioClip clip = _audioClips[Random.Range(0,_audioClips.Length)];
        AudioClip current = GameManager.Instance.GetMusicClip();

        // If the clip already playing is picked, the method returns early, and battleState stays
        // Start even after a battle.
        if (current != null && current.name == clip.name)
        {
            return;
        }

        GameManager.Instance.SetMusicClip(clip);
        GameManager.Instance.PlayMusic();

        if (battleState != BattleState.Start)
        {
            return;
        }
           
        battleState = BattleState.End;
    }

    void PlayBattleTheme(Notification n = null)
    {
        // Only the first battle request acts. Once the state is Start or End, later requests are
        // ignored, and only Start sets it back to None.
        if (battleState != BattleState.None)  return;
        battleState = BattleState.Start;
        AudioClip clip = _battle[Random.Range(0, _battle.Length)];
        AudioClip current = GameManager.Instance.GetMusicClip();

        if (current != null && current.name == clip.name)
        {
            return;
        }

        GameManager.Instance.SetMusicClip(clip);
        GameManager.Instance.PlayMusic();
    }
}
