/*
 * Builds one station panel for each station of a location. Initialize gets the station count,
 * picks the matching table of local positions and rotations, and destroys any panels from an
 * earlier call. It then clones the panel template once per station, places the clone and passes it
 * its index. Tables exist for two, three and four stations.
 */
using UnityEngine;
using System.Collections.Generic;

public class StationSelectController : MonoBehaviour
{
    /// <summary>
    /// Template cloned for each panel. SetActive(true) runs on each clone, so the template itself
    /// can stay inactive.
    /// </summary>
    [SerializeField] private GameObject _stationPanel;

    private List<StationPanel> _stationPanels = new List<StationPanel>();

    /// <summary>
    /// Position and angle tables pair by index: entry i of a _panelPos table goes with entry i of
    /// the _panelAngle table of the same size.
    /// </summary>
    private Vector3[] _panelPos2 = new Vector3[2]
    {
        new Vector3(-4.5f, 0.0f, 0.0f),
        new Vector3(4.5f, 0.0f, 0.0f)
    };

    private Vector3[] _panelAngle2 = new Vector3[2]
    {
        new Vector3(0.0f, -25.0f, 0.0f),
        new Vector3(0.0f, 25.0f, 0.0f)
    };

    private Vector3[] _panelPos3 = new Vector3[3]
    {
        new Vector3(-8.5f, 0.0f, -2.5f),
        new Vector3(0.0f, 0.0f, 0.0f),
        new Vector3(8.5f, 0.0f, -2.5f)
    };

    private Vector3[] _panelAngle3 = new Vector3[3]
    {
        new Vector3(0.0f, -45.0f, 0.0f),
        new Vector3(0.0f, 0.0f, 0.0f),
        new Vector3(0.0f, 45.0f, 0.0f)
    };

    private Vector3[] _panelPos4 = new Vector3[4]
    {
        new Vector3(-4.5f, 4.2f, 0.0f),
        new Vector3(4.5f, 4.2f, 0.0f),
        new Vector3(-4.5f, -2.5f, -2.5f),
        new Vector3(4.5f, -2.5f, -2.5f)
    };

    private Vector3[] _panelAngle4 = new Vector3[4]
    {
        new Vector3(0.0f, -25.0f, 0.0f),
        new Vector3(0.0f, 25.0f, 0.0f),
        new Vector3(0.0f, -25.0f, 0.0f),
        new Vector3(0.0f, 25.0f, 0.0f)
    };
    
    public void Initialize(GameSettings.LocationType locationType)
    {
        // Clears a static flag shared by the StationPanel class before the new panels exist.
        StationPanel.ResetActivationFlag();

        int stationsCount = Singleton<GameSettings>.Instance.GetStationsCount(locationType);

        // Starts with the two-panel layout; the switch replaces it only for counts of 3 or 4.
        Vector3[] poses = _panelPos2;
        Vector3[] angles = _panelAngle2;
        switch (stationsCount)
        {
            case 2:
                poses = _panelPos2;
                angles = _panelAngle2;
            break;
            case 3:
                poses = _panelPos3;
                angles = _panelAngle3;
                break;
            case 4:
                poses = _panelPos4;
                angles = _panelAngle4;
                break;
        }
        
        if (_stationPanels.Count > 0)
        {
            foreach (StationPanel panel in _stationPanels)
            {
                Destroy(panel.gameObject);
            }
        }

        _stationPanels.Clear();
        for (int i = 0; i < stationsCount; i++)
        {
            GameObject stationPanelObject = Instantiate(_stationPanel);
            stationPanelObject.name = "StationPanel" + (i + 1);
            // Parenting happens before the local position is set, so the table value ends up as
            // the final local offset.
            stationPanelObject.transform.SetParent(transform);
            stationPanelObject.transform.localPosition = poses[i];
            // eulerAngles sets world rotation, so the table angles hold regardless of this
            // object's own rotation.
            stationPanelObject.transform.eulerAngles = angles[i];
            stationPanelObject.SetActive(true);
            
            StationPanel stationPanel = stationPanelObject.GetComponent<StationPanel>();
            // The index passed to each panel is zero-based.
            stationPanel.Initialize(i);
            _stationPanels.Add(stationPanel);
        }
    }
}
