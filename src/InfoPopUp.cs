/*
 * Show activates the popup; OnClickOk calls SFX.OnClickNo and hides it.
 */
using UnityEngine;

public class InfoPopUp : MonoBehaviour
{
	public void Show()
	{
		gameObject.SetActive(true);
	}

	public void OnClickOk()
	{
		GameManager.Instance.SFX.OnClickNo();
		gameObject.SetActive(false);
	}
}
