using CytaVan.Domain;
using BloomixQuest.Configuration;

/// <summary>
/// A playable character. The unlock and bought flags are separate, and each one notifies observers
/// on assignment.
/// </summary>
public class CharacterItem : DomainObject
{
    private CharacterType _type;
    private bool _isUnlocked;   //Boolean for checking if the character is unlocked or not to play with it
    private bool _isBought;     //Boolean for checking if the character is bought or not

    public CharacterItem(CharacterType type, bool isUnlocked, bool isBought)
    {
        this._type = type;
        this._isUnlocked = isUnlocked;
        this._isBought = isBought;
    }

    //for serializer
    public CharacterType Type
    {
        get { return _type; }
        // Does not notify observers, so retyping alone does not trigger a save.
        set { _type = value; }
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
