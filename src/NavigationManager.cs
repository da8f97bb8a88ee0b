/*
 * Records the current location and loads scenes by the name of a GameManager.SceneName value,
 * which must match a scene name exactly.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.VR;

public class NavigationManager : Singleton<NavigationManager>
{
    #region Public

    protected NavigationManager(){}

    public void SetLocation(GameSettings.LocationType locId)
    {
        GameManager.Instance.CurrentLocation = locId;
    }

    public void ChangeScene(GameManager.SceneName sceneName)
    {
        if (sceneName == GameManager.SceneName.MainMenu)
        {
            StartCoroutine(LoadMainMenu());
            return;
        }
        SceneManager.LoadScene(sceneName.ToString());
    }

    #endregion

    #region Private

    /// <summary>
    /// Turns VR off, then loads BufferScene and after it MainMenu, letting one frame pass before
    /// each load.
    /// </summary>
    IEnumerator LoadMainMenu()
    {
        VRSettings.enabled = false;
        yield return null;
        SceneManager.LoadScene(GameManager.SceneName.BufferScene.ToString());
        yield return null;
        SceneManager.LoadScene(GameManager.SceneName.MainMenu.ToString());
    }

    #endregion
}
