using UnityEngine;

/// <summary>
/// Location choice: the current quest's tasks and the stations of the chosen location.
/// </summary>
public class LocationScene : MonoBehaviour
{
    [SerializeField] private StationSelectController _stationSelect;
    [SerializeField] private ControlPanelTask[] _tasks;

    private void Start()
    {
        Singleton<GameManager>.Instance.Initialize();

        // A quest completed in battle pays its award here, and the next quest begins.
        Singleton<QuestManager>.Instance.AttemptToIncreaseQuest();
        UpdateTasks();

        _stationSelect.Initialize(Singleton<GameManager>.Instance.CurrentLocation);
    }

    private void UpdateTasks()
    {
        int quest = Singleton<GameManager>.Instance.Quest;
        GameSettings.AsteroidType[] resTypes = Singleton<GameSettings>.Instance.GetQuestResourceTypes(quest);
        int[] resCounts = Singleton<GameSettings>.Instance.GetQuestResourceCounts(quest);

        for (int i = 0; i < _tasks.Length; i++)
        {
            if (i >= resTypes.Length)
            {
                _tasks[i].SetActive(false);
                continue;
            }

            _tasks[i].SetInfo(resTypes[i], resCounts[i]);
        }
    }

    public void OnClickLocation(int location)
    {
        GameSettings.LocationType locType = (GameSettings.LocationType)location;
        if (Singleton<GameManager>.Instance.IsLocationLocked(locType))
        {
            return;
        }

        // The last planet is the end of the journey, which the main menu congratulates once.
        if (locType == GameSettings.LocationType.Planet3)
        {
            Singleton<GameManager>.Instance.FinalGame = true;
        }

        Singleton<NavigationManager>.Instance.SetLocation(locType);
        _stationSelect.Initialize(locType);
    }

    public void OnClickReturn()
    {
        Singleton<GameManager>.Instance.SFX.OnClickNo();
        Singleton<NavigationManager>.Instance.ChangeScene(GameManager.SceneName.MainMenu);
    }
}
