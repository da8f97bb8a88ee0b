/*
 * Show puts the text into _message and activates the popup; OnClickOk calls SFX.OnClickNo and
 * hides it.
 */
using UnityEngine;
using UnityEngine.UI;

public class MessagePopUp : MonoBehaviour
{
	[SerializeField] private Text _message;

	public void Show(string text)
	{
		_message.text = text;
		gameObject.SetActive(true);
	}

	public void OnClickOk()
	{
		GameManager.Instance.SFX.OnClickNo();
		gameObject.SetActive(false);
	}
}
