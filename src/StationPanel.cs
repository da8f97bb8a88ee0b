using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// One station of the current location. Only the first click on an open station, after the flag
/// was reset, enters it.
/// </summary>
public class StationPanel : MonoBehaviour
{
    [SerializeField] private Text _text;

    private static bool _isActivated;

    private int _stationId;
    private bool _isOpen;

    public static void ResetActivationFlag()
    {
        _isActivated = false;
    }

    public void Initialize(int index)
    {
        _stationId = Singleton<GameSettings>.Instance.GetStationIdByLocation(Singleton<GameManager>.Instance.CurrentLocation, index + 1);
        _isOpen = Singleton<GameSettings>.Instance.GetStationActive(_stationId);
        _text.text = "Station " + (index + 1) + (_isOpen ? " - Open" : " - Closed");
    }

    public void OnClick()
    {
        if (!_isOpen || _isActivated)
        {
            return;
        }

        _isActivated = true;
        Singleton<GameManager>.Instance.CurrentStationId = _stationId;
        NotificationCenter.Send(Notification.ID.StationPanelActivated);
        Singleton<GameManager>.Instance.SFX.OnClickYes();
        Singleton<NavigationManager>.Instance.ChangeScene(GameManager.SceneName.AsteroidsScene);
    }
}
