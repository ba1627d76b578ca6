/*
 * Stores a power-up's type and upgrade level. Only changing Level notifies observers, which
 * ShopModel uses to save the power-up list.
 */
using System;
using CytaVan.Domain;
using UnityEngine.UI;
using BloomixQuest.Configuration;

public class PowerUpItem : DomainObject
{
    private PowerUpType _type;
    private int _level;

    public PowerUpItem(PowerUpType type, int level)
    {
        _type = type;
        _level = level;
    }

    public PowerUpType Type
    {
        get
        {
            return _type;
        }

        set
        {
            _type = value;
        }
    }

    public int Level
    {
        get
        {
            return _level;
        }

        // Notifies even when the value is unchanged.
        set
        {
            _level = value;
            CommitAndNotify();
        }
    }
}
