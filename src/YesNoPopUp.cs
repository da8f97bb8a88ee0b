/*
 * Confirmation pop-up: Yes runs the action stored by SetAction, if any, then hides; No only hides
 * and plays a click.
 */
using UnityEngine;
using UnityEngine.UI;

public class YesNoPopUp : MonoBehaviour {
	
	[SerializeField] Text _message;

	System.Action _action;

	public void SetAction( System.Action action ) {
		// This stays stored after Yes, so a later Show reuses it unless replaced.
		_action = action;
	}

	public void SetMessage( string text) {
		_message.text = text;
	}

	public void Show() {
		gameObject.SetActive( true);
	}

	public void OnClickYes() {
		if( _action != null) {
			_action.Invoke();
		}

		gameObject.SetActive(false);
	}

	public void OnClickNo() {
		gameObject.SetActive(false);
		GameManager.Instance.SFX.OnClickNo();
	}
}
