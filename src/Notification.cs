/*
 * Message object passed through NotificationCenter: the ID selects the subscribers and a Hashtable
 * carries any payload.
 */
using System.Collections;

public class Notification
{
    /// <summary>
    /// Subscribers are grouped by these values, so sender and receiver must use the same member.
    /// Default is the zero value.
    /// </summary>
    public enum ID
    {
        Default,

        MusicSettingsUpdate,
        SoundSettingsUpdate,

        UserScoreUpdate,
        UserCoinsUpdate,
        CurrentGunTypeUpdate,
        GunSpeedUpgrade,
        GunPowerUpgrade,
        AimUpgrade,
        LocationUnlocked,

        CurrentQuestUpdate,

        StationRespawnFinished,
        StationRespawnUpdate,
        StationRespawnStart,

        DestroyAsteroidsCountUpdate,
        ShootCountUpdate,
        GunsCountUpdate,
        Shot,
        CargoLevelUpdate,
        ShipHealthLevelUpdate,
        UserResourceCountUpdate,
        EnemyDestroyCountUpdate,

        ShipHealthUpdate,
        ShipDamageHit,
        EnemyNowDestroy,
        AsteroidNowDestroy,

        EmptyNotify2,
        EmptyNotify3,

        EnemyInfoShow,
        EnemyInfoHide,
        AsteroidPreDestroy,
        CurrentQuestInfoUpdate,
        QuestComplete,
        GunPanelActivated,
        GunPanelSelected,
        LocationPanelActivated,
        GunUnlocked,
        NavigateUnlockToStore,
        StationPanelActivated,
        ReturnButtonAction,
        UserStationsClearedUpdate,
        ControlPanelContinue,
        EscButtonClick,
        InputMouseUp,

        BuyConsumableItem,
        ItemPurchaseSuccess,
        PurchaseFaild,
        UpgradeSlotClick,
        BattleMusicTheme,
        BaseMusicTheme,
        MuteSounds,
        PlayServicesAuthenticated,

    }

    /// <summary>
    /// String keys for Data. Other keys are used too, such as "ProductId" and "Product" in the
    /// purchase messages.
    /// </summary>
    public static class Param
    {
        public const string Controller = "Controller";
        public const string Transform = "Transform";
        public const string Target = "Target";
        public const string Bullet = "Bullet";
    }

    public Notification.ID Id;
    /// <summary>
    /// Each notification starts with an empty table. Values are stored as object, so a receiver
    /// must cast each one back to the type its sender stored.
    /// </summary>
    public Hashtable Data = new Hashtable();

    public Notification(Notification.ID id)
    {
        Id = id;
    }
}
