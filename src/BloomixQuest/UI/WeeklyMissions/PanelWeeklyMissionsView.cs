using System.Linq.Expressions;
using CytaVan.UI;
using CytaVan.Core;
using BloomixQuest.App;
using CytaVan.Domain.Observer;
using BloomixQuest.GameEvent.Command;
using BloomixQuest.Core;
using BloomixQuest.UI.Game;
using BloomixQuest.Configuration;
using Mivezo.UI;
using BloomixQuest.UI.Popup;
using CytaVan.Domain.MangoRxHelper;
using CytaVan.Core.Facebook;
using BloomixQuest.Domain.WeeklyMissions.Constants;

namespace BloomixQuest.UI.WeeklyMissions
{
    public partial class PanelWeeklyMissionsView : UIView
    {
        
    }
}
