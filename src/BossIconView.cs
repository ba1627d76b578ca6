using CytaVan.UI;
using UnityEngine;


/// <summary>
/// Exposes its serialized boss sprite read-only, so a controller can set the icon.
/// </summary>
public class BossIconView : UIView
{
    [SerializeField]
    private tk2dSprite bossSprite;

    public tk2dSprite BossSprite
    {
        get
        {
            return bossSprite;
        }
    }
}
