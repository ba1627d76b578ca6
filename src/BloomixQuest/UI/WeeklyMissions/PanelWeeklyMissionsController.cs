/*
 * Hides the weekly missions panel's GameObject as soon as its controller starts, after the base
 * start logic has run.
 */
using System.Linq.Expressions;
using CytaVan.UI;
using CytaVan.Core;
using BloomixQuest.App;
using CytaVan.Domain.Observer;
using BloomixQuest.UI.Shops;
using BloomixQuest.UI.Wallet;
using BloomixQuest.Domain.Shops;
using BloomixQuest.Configuration;

namespace BloomixQuest.UI.WeeklyMissions
{
    public class PanelWeeklyMissionsController : UIController<PanelWeeklyMissionsView>
    {
        protected override void OnStart()
        {
            base.OnStart();
            gameObject.SetActive(false);
        }


    }
}
