using System.Linq.Expressions;
using CytaVan.UI;
using CytaVan.Core;
using BloomixQuest.App;
using CytaVan.Domain.Observer;
using BloomixQuest.GameEvent.Command;
using BloomixQuest.Core;
using CytaVan.Domain.GameTimer;
using BloomixQuest.Domain.WeeklyMissions.Constants;
using BloomixQuest.UI.Shops;
using BloomixQuest.UI.Wallet;
using BloomixQuest.UI.Board;
using Equals = BloomixQuest.GameEvent.Command.Equals;
using CytaVan.Domain.MangoRxHelper;
using BloomixQuest.Domain.Shops;
using BloomixQuest.Configuration;
using BloomixQuest.Domain.WeeklyMissions.UnitsController;
using MangoCore;

namespace BloomixQuest.UI.WeeklyMissions
{
    /// <summary>
    /// The panel deactivates itself on start, so it stays hidden until something else enables it.
    /// </summary>
    public class PanelWeeklyMissionsController : UIController<PanelWeeklyMissionsView>
    {
        protected override void OnStart()
        {
            base.OnStart();
            gameObject.SetActive(false);
        }


    }
}
