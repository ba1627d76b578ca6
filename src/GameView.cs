/*
 * Exposes the two HUD controllers wired in the inspector. GameController activates the endless one
 * for Endless levels and the campaign one for every other level type.
 */
using CytaVan.UI;
using BloomixQuest.UI.Game;
using BloomixQuest.UI.Game.Endless;
using UnityEngine;


public class GameView : UIView
{
    [SerializeField] private CampaignHUDController _campaignHUDController;
    [SerializeField] private EndlessHUDController _endlessHUDController;

    public CampaignHUDController CampaignHUDController
    {
        get
        {
            return _campaignHUDController;
        }
    }

    public EndlessHUDController EndlessHUDController
    {
        get
        {
            return _endlessHUDController;
        }
    }
}
