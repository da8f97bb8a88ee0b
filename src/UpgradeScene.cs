/*
 * Runs the upgrade screen frame. Start fits the orthographic camera to the screen aspect, shows
 * the current coins and subscribes to coin updates. OnDestroy removes that subscription, and the
 * return action plays a sound and loads the main menu.
 */
using UnityEngine;
using UnityEngine.UI;

public class UpgradeScene : MonoBehaviour
{    
    [SerializeField] private Text _cash;
    [SerializeField] private Camera _camera;

    /// <summary>
    /// The reference width-to-height ratio used to scale the camera.
    /// </summary>
    private float _defaultAspect = 1.778646f;

    private void UpdateCamera()
    {
        // The multiplier keeps the visible width constant. For example, on a 1.333 aspect screen
        // the multiplier is about 1.334, so the visible height grows by a third. The size is
        // multiplied in place, so each call compounds; only Start calls this method.
        float multiplier = _defaultAspect / _camera.aspect;
        _camera.orthographicSize *= multiplier;
    }

    void Start()
    {
        UpdateCamera();
        UpdateCash();
        NotificationCenter.Subscribe(Notification.ID.UserCoinsUpdate, OnUserCoinsUpdate);
    }
    
    void OnDestroy()
    {
        NotificationCenter.Unsubscribe(Notification.ID.UserCoinsUpdate, OnUserCoinsUpdate);
    }

    private void OnUserCoinsUpdate(Notification n)
    {
        UpdateCash();
    }

    private void UpdateCash()
    {
        // The text is rebuilt from GameManager's coin total each time, so it shows the value at
        // the time of the update.
        _cash.text = "Cash: <color=#FFBB00FF>" + Singleton<GameManager>.Instance.Coins + " Cr</color>";
    }
    
    public void OnClickReturn()
    {
        // The sound plays before the scene change is requested.
        Singleton<GameManager>.Instance.SFX.OnClickNo();
        Singleton<NavigationManager>.Instance.ChangeScene(GameManager.SceneName.MainMenu);
    }
}
