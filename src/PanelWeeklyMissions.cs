/*
 * Popup panel that registers itself with the popup manager whenever it is enabled, and removes and
 * hides itself on Close. UpdateMissions fills each serialized mission slot from the mission
 * manager.
 */
using CytaVan;
using CytaVan.Core;
using CytaVan.Core.DailyMission;
using UnityEngine;

public class PanelWeeklyMissions : MonoBehaviour, IClosable
{
    [SerializeField]
    private Mission[] missions;


    private void OnEnable()
    {
        PopupManager.Instance.SetCurrentPopup(this);
    }

    public void Close()
    {
        PopupManager.Instance.RemoveCurrentPopup();
        gameObject.SetActive(false);
    }

    public void UpdateMissions()
    {
        var totalReward = 0;

        // Slot i shows the mission description with id i and the one-based number i+1, so the
        // number of slots sets how many ids are requested.
        for (var i = 0; i < missions.Length; i++)
        {
            var desc = MissionManager.Instance.GetCurrentMissionDescById(i);
            missions[i].UpdateData(desc, i+1);

            totalReward += int.Parse(desc.GetReward().ToString());
        }
    }
}
