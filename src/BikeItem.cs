/*
 * Records one bike's state for a character: which bike, whose it is, and whether it is unlocked
 * and bought. The two flag setters call CommitAndNotify on every assignment, even an unchanged
 * one, while the Type and CharacterType setters do not.
 */
using CytaVan.Domain;
using BloomixQuest.Configuration;

public class BikeItem : DomainObject
{
    private BikeType _type;
    private CharacterType _characterType;
    private bool _isUnlocked;
    private bool _isBought;

    public BikeItem(BikeType type, CharacterType charType, bool isUnlocked, bool isBought)
    {
        this._type = type;
        this._characterType = charType;
        this._isUnlocked = isUnlocked;
        this._isBought = isBought;
    }

    //for serializer
    public BikeType Type
    {
        get { return _type; }
        set { _type = value; }
    }

    /// <summary>
    /// Changing the owner here sends no notification, unlike the two flags below.
    /// </summary>
    public CharacterType CharacterType
    {
        get { return this._characterType; }
        set
        {
            this._characterType = value;
        }
    }

    public bool IsUnlocked
    {
        get { return _isUnlocked; }
        set
        {
            _isUnlocked = value;
            this.CommitAndNotify();
        }
    }

    public bool IsBought
    {
        get { return _isBought; }
        set
        {
            _isBought = value;
            this.CommitAndNotify();
        }
    }
}
