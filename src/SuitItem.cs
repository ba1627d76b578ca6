/*
 * Holds one suit's type, its owning character, and its unlocked and bought flags. Only the two
 * flag setters notify observers; changing Type or CharacterType does not, so ShopModel saves
 * nothing on those changes.
 */
using System;
using CytaVan.Domain;
using BloomixQuest.Configuration;

public class SuitItem : DomainObject
{
    private SuitType _type;
    private CharacterType _characterType;
    private bool _isUnlocked;
    private bool _isBought;

    public SuitItem(SuitType type, CharacterType charType, bool isUnlocked, bool isBought)
    {
        _type = type;
        _characterType = charType;
        _isUnlocked = isUnlocked;
        _isBought = isBought;
    }

    public SuitType Type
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

    public CharacterType CharacterType
    {
        get
        {
            return _characterType;
        }
        set
        {
            _characterType = value;
        }
    }

    public bool IsUnlocked
    {
        get
        {
            return _isUnlocked;
        }
        // Notifies on every assignment, equal or not.
        set
        {
            _isUnlocked = value;
            CommitAndNotify();
        }
    }

    public bool IsBought
    {
        get
        {
            return _isBought;
        }
        // Each assignment notifies, so each one triggers a Suits.cfg write in ShopModel.
        set
        {
            _isBought = value;
            CommitAndNotify();
        }
    }
}
