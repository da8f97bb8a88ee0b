/*
 * Plays interface and result sounds through one AudioSource that the component adds to its own
 * GameObject, choosing clips from a serialized array by name. Initialize must run before Start,
 * because Start applies the mute state to that source right away. Each play method swaps the clip
 * on the shared source, so a new sound replaces one still playing.
 */
using System;
using UnityEngine;

public class SoundManager : MonoBehaviour
{
	/// <summary>
	/// Each member name must exactly equal a clip name in _audioClips, since GetSound compares the
	/// two as strings.
	/// </summary>
	private enum SoundName
	{
		AsteroidDestroy,
		EnemyLaser,
		LaserGun,
		MachineGun,
		PlatesChange,
		RocketGun,
		Cannon,
		Defeat,
		EnemyDestroy,
		NoButton,
		Plasma,
		SuccessMission,
		YesButton,
		AsteroidHit,
	}

	[SerializeField]
	private AudioClip[] _audioClips;
	
	private AudioSource _audioSource;


	void Start()
	{
		NotificationCenter.Subscribe (Notification.ID.MuteSounds, OnMuteSounds);
		OnMuteSounds ();
	}

	void OnDestroy()
	{
		NotificationCenter.Unsubscribe (Notification.ID.MuteSounds, OnMuteSounds);
	}

	private void OnMuteSounds(Notification n = null)
	{
		// Copies GameManager's Sound value straight into mute, both at start and on each
		// MuteSounds notification.
		_audioSource.mute = Singleton<GameManager>.Instance.Sound;
	}
	
	public void Initialize()
	{
		_audioSource = gameObject.AddComponent<AudioSource>();
		_audioSource.playOnAwake = false;
	}
	
	/// <summary>
	/// Linear search by clip name; it returns null when no clip matches, including when the array
	/// is empty.
	/// </summary>
	private AudioClip GetSound(SoundName name)
	{
		foreach (AudioClip audioClip in _audioClips) {
			if (audioClip.name == name.ToString()) {
				return audioClip;
			}
		}
		return null;
	}


	
	public void OnClickPlatesChange()
	{
		_audioSource.clip = GetSound (SoundName.PlatesChange);
		_audioSource.volume = 0.5f;
		_audioSource.Play ();
	}

	public void OnClickYes()
	{
		_audioSource.clip = GetSound (SoundName.YesButton);
		_audioSource.volume = 0.5f;
		_audioSource.Play ();
	}

	public void OnClickNo()
	{
		_audioSource.clip = GetSound (SoundName.NoButton);
		_audioSource.volume = 0.5f;
		_audioSource.Play ();
	}



	public void DefeatSound()
	{
		_audioSource.clip = GetSound (SoundName.Defeat);
		_audioSource.volume = 0.5f;
		_audioSource.Play ();
	}

	public void SuccessSound()
	{
		_audioSource.clip = GetSound (SoundName.SuccessMission);
		_audioSource.volume = 0.5f;
		_audioSource.Play ();
	}


}
