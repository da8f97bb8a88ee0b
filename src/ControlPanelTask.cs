/*
 * Shows one resource task as an icon and "name - count" text. Both the icon and the name are
 * chosen by the asteroid type's numeric value.
 */
using UnityEngine;
using UnityEngine.UI;

public class ControlPanelTask : MonoBehaviour
{
    [SerializeField]private Text _taskText;
    [SerializeField]private SpriteRenderer _icon;
    [SerializeField]private Sprite[] _iconsSprite;   

	public void SetInfo(GameSettings.AsteroidType asterType, int count)
	{
        // One number indexes both _iconsSprite and the AsteroidName enum, so their order must
        // match AsteroidType. For example, type value 2 shows sprite 2 and name 2.
        int index = (int)asterType;
        _icon.sprite = _iconsSprite[index];

        GameSettings.AsteroidName resourceName = (GameSettings.AsteroidName)index;
        _taskText.text = resourceName + " - " + count;
    }

    public void SetActive(bool value)
    {
        _taskText.gameObject.SetActive(value);
        gameObject.SetActive(value);
    }
}
