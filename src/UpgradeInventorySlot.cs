/*
 * Shows one purchasable upgrade and, on click, either reports too few credits or asks for
 * confirmation; the UpgradeSlotClick notification with Id, price and SlotType is sent only through
 * the confirmation popup's action.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class UpgradeInventorySlot : MonoBehaviour
{
    public enum UpgradeSlotType
    {
        Location,
        Weapon,
        Store,
        Health,
    }

    public int Id { get; set; }

    [SerializeField]
    private Image _icon;
    [SerializeField]
    private Text _title;
    [SerializeField]
    private Text _price;

    [SerializeField]
    private YesNoPopUp _yesnoPopUp;

    [SerializeField]
    private MessagePopUp _messagePopUp;

    private int _priceValue;

    public UpgradeSlotType SlotType;

    public void SetIcon(Sprite icon)
    {
        _icon.sprite = icon;
    }

    public void SetTitle(string title)
    {
        _title.text = title;
    }

    public void SetPrice(int price)
    {
        _price.text = price + " Cr";
        // The numeric price is kept apart from the label text; OnClick and OnClickAction read it,
        // so it stays 0 until SetPrice runs.
        _priceValue = price;
    }

    private void OnClickAction()
    {
        var notification = new Notification(Notification.ID.UpgradeSlotClick);
        notification.Data["Id"] = Id;
        notification.Data["Price"] = _priceValue;
        notification.Data["Type"] = SlotType;
        NotificationCenter.Send(notification);
    }

    public void OnClick()
    {
        // Store slots skip the credit check; a Weapon slot priced 500 with 300 coins gets the
        // message instead.
        if (SlotType != UpgradeSlotType.Store && GameManager.Instance.Coins < _priceValue)
        {
            _messagePopUp.Show("Not enough credits.");
        }
        else
        {
            _yesnoPopUp.SetMessage("Would you like to buy this item?");
            _yesnoPopUp.SetAction(OnClickAction);
            _yesnoPopUp.Show();
        }
    }
}
