using UnityEngine;
using BloomixQuest.Constants;
using BloomixQuest.UI.Game;

namespace BloomixQuest.Game.Triggers
{
    /// <summary>
    /// Активирует монстра преследования
    /// </summary>
    public class TriggerStartPursuit : MonoBehaviour
    {

        void OnTriggerEnter(Collider other)
        {
            // Если объект с которым сталкиваемся имеет любой другой тег нежели (на сцене не содержится других объектов с тегами)
            // то прекращаем работу метода
            if (other.gameObject.tag.CompareTo(GameConstants.playerTag) != 0)
                return;
        
            // This has no visited guard, so every player contact calls StartRun again.
            FindObjectOfType<CampaignHUDController>().View.PursuitMonster.StartRun();

        }
    }
}
