/*
 * Marks a spot on the map that holds one level item controller among its children, along with a
 * level name set from outside. The controller reference is looked up again on every enable, and
 * lazily on access while it is still null. Clear hands the stored reference to an action supplied
 * by the caller.
 */
using UnityEngine;
using CytaVan.UI;
using System;
using BloomixQuest.UI.MapMenu;

namespace BloomixQuest.UI.MapMenu{
public class LevelItemPlaceHolderView : CytaVan.UI.UIView
{
    private const float HeightOffset = 0.65f;
    [SerializeField]
    private string _levelName;

    [SerializeField]
    private LevelItemController _levelItem;

    [SerializeField]
    private Vector3 _targetScale = Vector3.one * 2.3f;

    public string LevelName
    {
        get
        {
            return this._levelName;
        }

        set
        {
            this._levelName = value;
        }
    }

    void OnEnable()
    {
        _levelItem = GetComponentInChildren<LevelItemController>();
    }

    /// <summary>
    /// Returns the field as it is, without the lookup that the LevelItemController property does,
    /// so it can be null.
    /// </summary>
    public LevelItemController _levelItemHack
    {
        get { return _levelItem; }
    }

    public LevelItemController LevelItemController
    {
        get
        {
            if (_levelItem == null)
            {
                _levelItem = GetComponentInChildren<LevelItemController>();
            }
            return _levelItem;
        }
    }

    public void Clear(Action<LevelItemController> clearAction)
    {
        // A null action is ignored, and the reference passed to the action may itself be null.
        if (clearAction != null)
        {
            clearAction(_levelItem);
        }
    }
}
}
