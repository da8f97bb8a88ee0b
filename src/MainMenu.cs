/*
 * Runs the main menu scene. On start it rescales the orthographic camera to the screen's aspect,
 * initializes the shared game manager, shows the splash only on the first visit in a session,
 * shows the final-game message once, and then asks the achievement manager to update. Each button
 * handler either opens a pop-up or changes scene through the navigation manager; most of them play
 * a click sound first.
 */
using UnityEngine;

public class MainMenu : MonoBehaviour
{
    [SerializeField] private GameObject _splash;
    [SerializeField] private SettingsPopUp _settings;
    [SerializeField] private InfoPopUp _info;
    [SerializeField] private MessagePopUp _messagePopUp;
    [SerializeField] private Camera _camera;

    /// <summary>
    /// Reference aspect ratio that the camera's orthographic size was authored for.
    /// </summary>
    private float _defaultAspect = 1.778646f;

    private void CheckFinal()
    {
        if (!Singleton<GameManager>.Instance.FinalGame)
        {
            return;
        }

        if (Singleton<GameManager>.Instance.FinalGameShowed)
        {
            return;
        }

        // The flag is set before the message is shown, so reloading the menu does not show the
        // message again.
        Singleton<GameManager>.Instance.FinalGameShowed = true;
        _messagePopUp.Show("Congrats! You finally made it to his home planet!");
    }

    private void UpdateCamera()
    {
        // Example: on a 4:3 screen (aspect 1.333) the multiplier is about 1.334, so the size grows
        // and the narrower screen still shows the same width. It scales the current size, so a
        // second call would compound.
        float multiplier = _defaultAspect / _camera.aspect;
        _camera.orthographicSize *= multiplier;
    }

    private void Start()
    {
        UpdateCamera();
        
        Singleton<GameManager>.Instance.Initialize();
        
        // The splash is active only while IsSplashShowed is still false. Setting the flag right
        // after means later returns to this scene skip the splash.
        _splash.SetActive(!Singleton<GameManager>.Instance.IsSplashShowed);
        Singleton<GameManager>.Instance.IsSplashShowed = true;

        CheckFinal();

        Singleton<AchievementManager>.Instance.UpdateToPost();
    }

    public void OnClickLeaderboard()
    {
        Singleton<GameManager>.Instance.ShowLeaderboardUI();
    }

    public void OnClickAchievements()
    {
        Singleton<GameManager>.Instance.ShowAchievementsUI();
    }

    public void OnClickSettings()
    {
        Singleton<GameManager>.Instance.SFX.OnClickYes();
        _settings.Show();
    }

    public void OnClickInfo()
    {
        Singleton<GameManager>.Instance.SFX.OnClickYes();
        _info.Show();
    }

    public void OnClickStart()
    {
        Singleton<GameManager>.Instance.SFX.OnClickYes();
        Singleton<NavigationManager>.Instance.ChangeScene(GameManager.SceneName.LocationScene);
    }

    public void OnClickUpgrade()
    {
        Singleton<GameManager>.Instance.SFX.OnClickYes();
        Singleton<NavigationManager>.Instance.ChangeScene(GameManager.SceneName.UpgradeScene);
    }
}
