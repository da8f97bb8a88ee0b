/*
 * Builds and runs the upgrade shop. Start subscribes to slot-click and purchase notifications and
 * initializes GameManager. It then creates slots under one grid: one per locked location, one per
 * weapon that is locked or held once, one per in-app item, and one for the next health level. The
 * four OnClick tab methods each show one slot type and resize the grid to fit. A slot click
 * updates GameManager, then UpdateSlots refreshes the slots and reopens the tab of that purchase.
 * A store purchase completes later, when a success notification matching _currentItemBuy credits
 * its coin award.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

public class UpgradeInventory : MonoBehaviour
{
    [SerializeField] private GameObject _slotProto;
    [SerializeField] private Sprite[] _locations;
    [SerializeField] private Sprite[] _weapons;
    [SerializeField] private Sprite _money;
    [SerializeField] private Sprite _health;

    [SerializeField] private InAppPurchaseManager _inApp;    
    [SerializeField] private GridLayoutGroup _gridGroup;

    /// <summary>
    /// -1 means no store purchase is pending. A Store click sets it, and only a matching success
    /// notification clears it.
    /// </summary>
    private int _currentItemBuy = -1;
    /// <summary>
    /// Holds every slot created in Start. Slots are hidden and shown but never removed from this
    /// list.
    /// </summary>
    private List<UpgradeInventorySlot> _slots = new List<UpgradeInventorySlot>();

    /// <summary>
    /// The tab to reopen after a purchase. Before any click it holds the enum's default value.
    /// </summary>
    private UpgradeInventorySlot.UpgradeSlotType _selectedSlots;
    /// <summary>
    /// The grid's starting position, recorded in Start. Each tab moves the grid back there.
    /// </summary>
    private Vector3 _startPosGrid;

    /// <summary>
    /// Returns the first sprite whose name matches, or null. A null result leaves the slot without
    /// an icon.
    /// </summary>
    private Sprite GetSpriteByName(Sprite[] sprites, string name)
    {
        foreach (Sprite sprite in sprites)
        {
            if (sprite.name == name)
            {
                return sprite;
            }
        }

        return null;
    }

    /// <summary>
    /// Creates a slot from the prototype inside the grid. Setting the local scale to one keeps the
    /// new slot at the prototype's size inside the grid, and the slot is activated only after all
    /// its fields are set.
    /// </summary>
    private void CreateSlot(int id, string title, int price, Sprite icon, UpgradeInventorySlot.UpgradeSlotType slotType)
    {
        GameObject instSlot = Instantiate<GameObject>(_slotProto);
        instSlot.transform.SetParent(_gridGroup.transform);
        instSlot.transform.localScale = Vector3.one;

        UpgradeInventorySlot slot = instSlot.GetComponent<UpgradeInventorySlot>();
        slot.Id = id;
        slot.SetIcon(icon);
        slot.SetTitle(title);
        slot.SetPrice(price);
        slot.SlotType = slotType;          

        _slots.Add(slot);
        instSlot.SetActive(true);
    }

    /// <summary>
    /// Computes type * 2 + gunCount - 1, and callers add 1 to form the sprite number. For example,
    /// type 2 with one gun gives 4, so a caller looks for "GunClass5".
    /// </summary>
    private int GetGunClassId(GameSettings.GunType type)
    {
        int gunCount = Singleton<GameManager>.Instance.GetGunsCount(type);
                
        //12->34->56->78
        int classID = ((int)type) * 2 + gunCount - 1;
        return classID;
    }

    private void OnUpgradeSlotClick(Notification n)
    {
        // The notification must carry the keys Id, Type and Price with boxed values of these
        // types. A missing key or a wrong boxed type throws.
        int id = (int)n.Data["Id"];
        UpgradeInventorySlot.UpgradeSlotType slotType = (UpgradeInventorySlot.UpgradeSlotType)n.Data["Type"];
        int price = (int)n.Data["Price"];

        switch (slotType)
        {
            case UpgradeInventorySlot.UpgradeSlotType.Location:
                _selectedSlots = UpgradeInventorySlot.UpgradeSlotType.Location;
                Singleton<GameManager>.Instance.Coins -= price;
                Singleton<GameManager>.Instance.UnlockLocation((GameSettings.LocationType)id);
                break;

            case UpgradeInventorySlot.UpgradeSlotType.Weapon:
                _selectedSlots = UpgradeInventorySlot.UpgradeSlotType.Weapon;
                Singleton<GameManager>.Instance.Coins -= price;

                GameSettings.GunType gunType = (GameSettings.GunType)id;

                // The first purchase unlocks the gun. A later purchase raises its count, and once
                // the count passes 1 the slot is hidden.
                if (Singleton<GameManager>.Instance.IsGunLocked(gunType))
                {
                    Singleton<GameManager>.Instance.UnlockGun(gunType);
                }
                else
                {
                    Singleton<GameManager>.Instance.IncreaseGunsCount(gunType);
                }
                break;

            case UpgradeInventorySlot.UpgradeSlotType.Store:
                _selectedSlots = UpgradeInventorySlot.UpgradeSlotType.Store;
                // Coins are not changed here. The item id is kept so that OnItemPurchaseSuccess
                // can credit the award when the store confirms the purchase.
                _currentItemBuy = id;
                _inApp.BuyItem((InAppPurchaseManager.Item)id);                
                break;

            case UpgradeInventorySlot.UpgradeSlotType.Health:
                _selectedSlots = UpgradeInventorySlot.UpgradeSlotType.Health;
                
                // The level is raised first, so ShipHealth takes the value for the new level.
                Singleton<GameManager>.Instance.ShipHealthLevel++;                
                Singleton<GameManager>.Instance.ShipHealth = Singleton<GameSettings>.Instance.GetShipHealth(Singleton<GameManager>.Instance.ShipHealthLevel);
                Singleton<GameManager>.Instance.Coins -= price;
                break;
        }

        UpdateSlots();               
    }

    private void UpdateSlots()
    {
        foreach (UpgradeInventorySlot slot in _slots)
        {
            // A location slot stays visible only while that location is locked, so a bought
            // location drops out of the list.
            if (slot.SlotType == UpgradeInventorySlot.UpgradeSlotType.Location)
            {
                GameSettings.LocationType locType = (GameSettings.LocationType)slot.Id;                
                slot.gameObject.SetActive(Singleton<GameManager>.Instance.IsLocationLocked(locType));
            }
            if (slot.SlotType == UpgradeInventorySlot.UpgradeSlotType.Health)
            {
                // The slot offers the next level, current level + 1. When that reaches the number
                // of upgrades, the slot keeps its old text, and OnClickHealth hides it.
                int healthLvl = Singleton<GameManager>.Instance.ShipHealthLevel + 1;
                int maxLevel = Singleton<GameSettings>.Instance.GetShipHealthUpgradesCount();

                if (healthLvl >= maxLevel)
                {
                    continue;
                }

                int nextHealth = Singleton<GameSettings>.Instance.GetShipHealth(healthLvl);
                int nextPrice = Singleton<GameSettings>.Instance.GetShipHealthPrice(healthLvl);

                string title = "Up to <color=#FFCC00FF>" + nextHealth + " health" + "</color>";                

                slot.SetTitle(title);
                slot.SetPrice(nextPrice);
            }
            if (slot.SlotType == UpgradeInventorySlot.UpgradeSlotType.Weapon)
            {
                GameSettings.GunType gunType = (GameSettings.GunType)slot.Id;

                int gunCount = Singleton<GameManager>.Instance.GetGunsCount(gunType);
                
                // A weapon slot is visible while the gun is locked or held exactly once.
                bool isVisible = Singleton<GameManager>.Instance.IsGunLocked(gunType) || gunCount == 1;

                slot.gameObject.SetActive(isVisible);

                int classID = GetGunClassId(gunType) + 1;

                // A locked gun shows its own class sprite, and an owned gun shows the next one.
                // For example, type 1 with one gun gives 2 + 1 = 3, and the next class is
                // "GunClass4".
                int nextClassID = Singleton<GameManager>.Instance.IsGunLocked(gunType) ? classID : classID + 1;
                                
                Sprite gunSprite = GetSpriteByName(_weapons, "GunClass" + nextClassID);
                slot.SetIcon(gunSprite);
            }
        }

        // Reopens the last purchase's tab so that visibility and grid width match the new state.
        // Each tab method also plays the click sound.
        switch (_selectedSlots)
        {
            case UpgradeInventorySlot.UpgradeSlotType.Location:
                OnClickLocations();
                break;

            case UpgradeInventorySlot.UpgradeSlotType.Weapon:
                OnClickWeapons();
                break;

            case UpgradeInventorySlot.UpgradeSlotType.Store:
                OnClickStore();
                break;

            case UpgradeInventorySlot.UpgradeSlotType.Health:
                OnClickHealth();
                break;
        }        
    }

    private void OnItemPurchaseSuccess(Notification n)
    {
        // Ignores purchase notifications when no store item is pending.
        if (_currentItemBuy == -1)
        {
            return;
        }

        string productId = (string)n.Data["ProductId"];
        InAppPurchaseManager.Item t = (InAppPurchaseManager.Item)_currentItemBuy;

        // Checks the product id against the pending item's enum name. A different product leaves
        // the purchase pending.
        if (productId != t.ToString())
        {         
            return;
        }

        // The award is credited once, then the pending id is cleared so that a repeated
        // notification adds nothing.
        Singleton<GameManager>.Instance.Coins += _inApp.GetAward(_currentItemBuy);
        _currentItemBuy = -1;        
    }

    private void Subscribe()
    {
        NotificationCenter.Subscribe(Notification.ID.ItemPurchaseSuccess, OnItemPurchaseSuccess);
        NotificationCenter.Subscribe(Notification.ID.UpgradeSlotClick, OnUpgradeSlotClick);
    }
        
    /// <summary>
    /// Removes both handlers so that the notification center no longer calls into this object after
    /// it is destroyed.
    /// </summary>
    void OnDestroy()
    {
        NotificationCenter.Unsubscribe(Notification.ID.ItemPurchaseSuccess, OnItemPurchaseSuccess);
        NotificationCenter.Unsubscribe(Notification.ID.UpgradeSlotClick, OnUpgradeSlotClick);
    }

	void Start ()
	{        
        Subscribe();
        // GameManager is initialized before any of the lock, count, price or level queries below.
        Singleton<GameManager>.Instance.Initialize();

        // Recorded before any tab moves the grid.
        _startPosGrid = _gridGroup.transform.localPosition;

        //Create all location slots
        foreach (GameSettings.LocationType type in System.Enum.GetValues(typeof(GameSettings.LocationType)))
        {
            // Only locked locations get a slot. A location unlocked before this scene opens never
            // appears.
            if (!Singleton<GameManager>.Instance.IsLocationLocked(type))
            {
                continue;
            }

            int price = Singleton<GameSettings>.Instance.GetLocationPrice(type);
            string title = Singleton<GameSettings>.Instance.GetLocationName(type);
            Sprite locIcon = GetSpriteByName(_locations, type.ToString());
            
            CreateSlot((int)type, title, price, locIcon, UpgradeInventorySlot.UpgradeSlotType.Location);
        }
        
        //Create all gun slots
        foreach (GameSettings.GunType type in System.Enum.GetValues(typeof(GameSettings.GunType)))
        {
            int gunCount = Singleton<GameManager>.Instance.GetGunsCount(type);
                                   
            // A gun gets a slot when it is locked or its count is 0 or 1. Guns held more than once
            // are skipped.
            if (!Singleton<GameManager>.Instance.IsGunLocked(type) && gunCount > 1)
            {
                continue;
            }

            int classID = GetGunClassId(type) + 1;

            int price = Singleton<GameSettings>.Instance.GetGunPrice(type);            
            string title = Singleton<GameSettings>.Instance.GetGunName(type);
            int nextClassID = Singleton<GameManager>.Instance.IsGunLocked(type) ? classID : classID + 1;
            Sprite gunSprite = GetSpriteByName(_weapons, "GunClass" + nextClassID);

            CreateSlot((int)type, title, price, gunSprite, UpgradeInventorySlot.UpgradeSlotType.Weapon);
        }

        //Create in-app slots
        InAppPurchaseManager.Item[] items = (InAppPurchaseManager.Item[])System.Enum.GetValues(typeof(InAppPurchaseManager.Item));
        for (int i = 0; i < items.Length; i++)
        {
            int cash = _inApp.GetAward(i);
            string price = "Buy for <color=#FFCC00FF>" + _inApp.GetPrice(i) + "$" + "</color>";

            CreateSlot(i, price, cash, _money, UpgradeInventorySlot.UpgradeSlotType.Store);
        }

        //Create extra health slot
        int maxLevel = Singleton<GameSettings>.Instance.GetShipHealthUpgradesCount();
        int healthLvl = Singleton<GameManager>.Instance.ShipHealthLevel + 1;

        // For example, with 5 upgrades and current level 3, level 4 is offered. At level 4 the
        // next level would be 5, so no health slot is created.
        if (healthLvl < maxLevel)
        {            
            int nextHealth = Singleton<GameSettings>.Instance.GetShipHealth(healthLvl);
            int nextPrice = Singleton<GameSettings>.Instance.GetShipHealthPrice(healthLvl);

            string title = "Up to <color=#FFCC00FF>" + nextHealth + " health" + "</color>";
            
            CreateSlot(healthLvl, title, nextPrice, _health, UpgradeInventorySlot.UpgradeSlotType.Health);
        }
        
        // At this point no tab has been chosen, so the grid is sized for every slot created.
        UpdateGridSize(_slots.Count);
    }

    /// <summary>
    /// The grid width is (prototype width + horizontal spacing) * count, and the height is
    /// unchanged. For example, 200 + 10 with 4 slots gives 840.
    /// </summary>
    void UpdateGridSize(int count)
    {
        RectTransform rect = _gridGroup.GetComponent<RectTransform>();
        RectTransform proto = _slotProto.GetComponent<RectTransform>();        

        rect.sizeDelta = new Vector2((proto.sizeDelta.x + _gridGroup.spacing.x) * count, rect.sizeDelta.y);
    }    
        
    /// <summary>
    /// Each tab hides slots of other types and sizes the grid to its visible slots only. The weapon
    /// tab uses the same visibility rule as UpdateSlots.
    /// </summary>
    public void OnClickWeapons()
    {        
        Singleton<GameManager>.Instance.SFX.OnClickYes();
        
        int activeSlots = 0;

        _selectedSlots = UpgradeInventorySlot.UpgradeSlotType.Weapon;

        foreach (UpgradeInventorySlot slot in _slots)
        {
            if (slot.SlotType != UpgradeInventorySlot.UpgradeSlotType.Weapon)
            {
                slot.gameObject.SetActive(false);
                continue;
            }

            GameSettings.GunType gunType = (GameSettings.GunType)slot.Id;
            int gunCount = Singleton<GameManager>.Instance.GetGunsCount(gunType);
            
            bool isVisible = Singleton<GameManager>.Instance.IsGunLocked(gunType) || gunCount == 1;

            slot.gameObject.SetActive(isVisible);

            if (isVisible)
            {
                activeSlots++;
            }
        }

        UpdateGridSize(activeSlots);
        _gridGroup.transform.localPosition = _startPosGrid;
    }
    
    /// <summary>
    /// Shows only location slots that are still locked.
    /// </summary>
    public void OnClickLocations()
    {        
        Singleton<GameManager>.Instance.SFX.OnClickYes();

        int activeSlots = 0;

        _selectedSlots = UpgradeInventorySlot.UpgradeSlotType.Location;

        foreach (UpgradeInventorySlot slot in _slots)
        {
            if (slot.SlotType != UpgradeInventorySlot.UpgradeSlotType.Location)
            {
                slot.gameObject.SetActive(false);
                continue;
            }

            GameSettings.LocationType locType = (GameSettings.LocationType)slot.Id;
            bool isLocked = Singleton<GameManager>.Instance.IsLocationLocked(locType);

            slot.gameObject.SetActive(isLocked);

            if (isLocked)
            {
                activeSlots++;
            }
        }

        UpdateGridSize(activeSlots);
        _gridGroup.transform.localPosition = _startPosGrid;
    }
        
    /// <summary>
    /// The store tab shows every store slot with no further filter.
    /// </summary>
    public void OnClickStore()
    {        
        Singleton<GameManager>.Instance.SFX.OnClickYes();

        int activeSlots = 0;

        _selectedSlots = UpgradeInventorySlot.UpgradeSlotType.Store;

        foreach (UpgradeInventorySlot slot in _slots)
        {
            slot.gameObject.SetActive(slot.SlotType == UpgradeInventorySlot.UpgradeSlotType.Store);
            activeSlots = slot.SlotType == UpgradeInventorySlot.UpgradeSlotType.Store ? activeSlots + 1 : activeSlots;                
        }

        UpdateGridSize(activeSlots);
        _gridGroup.transform.localPosition = _startPosGrid;
    }

    /// <summary>
    /// Shows the health slot only while another level remains, using the same test as Start and
    /// UpdateSlots.
    /// </summary>
    public void OnClickHealth()
    {
        Singleton<GameManager>.Instance.SFX.OnClickYes();

        int activeSlots = 0;

        _selectedSlots = UpgradeInventorySlot.UpgradeSlotType.Health;

        foreach (UpgradeInventorySlot slot in _slots)
        {
            if (slot.SlotType != UpgradeInventorySlot.UpgradeSlotType.Health)
            {
                slot.gameObject.SetActive(false);
                continue;
            }

            int maxLevel = Singleton<GameSettings>.Instance.GetShipHealthUpgradesCount();
            int healthLvl = Singleton<GameManager>.Instance.ShipHealthLevel + 1;
            bool isVisible = healthLvl < maxLevel;

            slot.gameObject.SetActive(isVisible);

            if (isVisible)
            {
                activeSlots++;
            }
        }

        UpdateGridSize(activeSlots);
        _gridGroup.transform.localPosition = _startPosGrid;
    }
}
