/*
 * Builds a pool of GamePreview copies under a grid parent, then fills them one by one as app
 * entries arrive. Initialize creates the list, so it must run before PrepareContainers appends to
 * it. AddNewItem fills the next unused slot in order and drops entries once every prepared slot is
 * used.
 */
using CytaVan.Core;
using System.Collections.Generic;
using UnityEngine;

public class OtherAppsController : MonoBehaviour
{
    [SerializeField]
    private GamePreview _ObjectForInstantiate;
    [SerializeField]
    private GameObject gridParent;
    public List<GamePreview> gamePreviewList;

    /// <summary>
    /// Index of the next slot to fill. Initialize does not reset it, so a second Initialize keeps
    /// counting from the old position.
    /// </summary>
    private int currentNumber = 0;

    public void Initialize()
    {
        gamePreviewList = new List<GamePreview>();
    }

    public void PrepareContainers(int countInContainers)
    {
        for (int i = 0; i < countInContainers; i++)
        {
            GameObject obj =
            Instantiate(
                _ObjectForInstantiate.gameObject,
                Vector3.zero,
                Quaternion.identity) as GameObject;

            GamePreview script = obj.GetComponent<GamePreview>();

            // After parenting, local scale and position are reset so each copy starts at the grid
            // origin at normal size.
            script.transform.parent = gridParent.transform;
            script.transform.localScale = new Vector3(1f, 1f, 1f);
            script.transform.localPosition = Vector3.zero;
            gamePreviewList.Add(script);

        }
    }

    public void AddNewItem(Texture tex, CytaVan.Core.AdsOtherApps.AdsOtherAppModel appModel)
    {
        if (currentNumber < gamePreviewList.Count)
        {
            var item = gamePreviewList[currentNumber];
            if (item != null)
            {
                item.Initialize(tex, appModel.url, appModel.title, appModel.app_id);
            }

            // The counter advances even for a null slot, so a destroyed preview still uses up one
            // entry.
            currentNumber++;
        }

    }
}
