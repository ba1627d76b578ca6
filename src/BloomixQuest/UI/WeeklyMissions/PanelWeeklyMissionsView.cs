using System.Linq.Expressions;
using CytaVan.UI;
using CytaVan.Core;
using BloomixQuest.App;
using CytaVan.Domain.Observer;
using BloomixQuest.UI.Game;
using BloomixQuest.Configuration;
using Mivezo.UI;
using BloomixQuest.UI.Popup;
using CytaVan.Core.Facebook;

namespace BloomixQuest.UI.WeeklyMissions
{
    public partial class PanelWeeklyMissionsView : UIView
    {
        
    }
}
