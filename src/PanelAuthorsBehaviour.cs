/*
 * Authors panel that logs its screen when enabled; closing it hides it, shows the info panel and
 * logs that screen.
 */
#region

using CytaVan;
using UnityEngine;

#endregion

public class PanelAuthorsBehaviour : MonoBehaviour, IClosable
{
    [SerializeField] private UIPanel _panelInfo;

    private void OnEnable()
    {
        GameAnalytics.LogScreen("Authors");
    }

    public void Close()
    {
        gameObject.SetActive(false);
        _panelInfo.gameObject.SetActive(true);
        GameAnalytics.LogScreen("Info");
    }
}
