/*
 * Lets the player flip GameManager's music and sound flags. The two labels are refreshed from
 * those flags on Start and after each toggle. Show and OnClickOk just activate and hide the
 * pop-up's object.
 */
using UnityEngine;
using UnityEngine.UI;

public class SettingsPopUp : MonoBehaviour
{
	[SerializeField] private Text _musicText;
	[SerializeField] private Text _soundText;

	// Use this for initialization
	private void Start ()
	{
		UpdateSettings();
	}

	private void UpdateSettings ()
	{
		_musicText.text = GameManager.Instance.Music ? "OFF" : "ON";
		_soundText.text = GameManager.Instance.Sound ? "OFF" : "ON";
	}

	public void OnClickMusic ()
	{
		GameManager.Instance.SFX.OnClickYes();
		GameManager.Instance.Music = !GameManager.Instance.Music;
		// The music change is applied right here through MuteMusic, while the sound change below
		// is broadcast.
		GameManager.Instance.MuteMusic(GameManager.Instance.Music);
		UpdateSettings();
	}

	public void OnClickSound ()
	{
		GameManager.Instance.Sound = !GameManager.Instance.Sound;
		NotificationCenter.Send(Notification.ID.MuteSounds);
		UpdateSettings();
		GameManager.Instance.SFX.OnClickYes();
	}

	public void Show ()
	{
		gameObject.SetActive(true);
	}

	public void OnClickOk ()
	{
		GameManager.Instance.SFX.OnClickNo();
		gameObject.SetActive(false);
	}
}
