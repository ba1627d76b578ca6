using UnityEngine;
using BloomixQuest.Constants;
using BloomixQuest.UI.Game;

namespace BloomixQuest.Game.Triggers
{
    /// <summary>
    /// Активирует начало битвы с монстром преследования
    /// </summary>
    public class TriggerStartPursuitBattle : MonoBehaviour
    {
        private bool _isVisited;
        
        void OnTriggerEnter(Collider other)
        {
            // Если объект с которым сталкиваемся имеет любой другой тег нежели (на сцене не содержится других объектов с тегами)
            // то прекращаем работу метода
            if (other.gameObject.tag.CompareTo(GameConstants.playerTag) != 0)
                return;

            // The flag makes BeginBattle fire only once for the life of this trigger, even if the
            // player re-enters.
            if (!_isVisited)
            {
                FindObjectOfType<CampaignHUDController>().View.PursuitMonster.BeginBattle();
                _isVisited = true;
            }
        }
    }
}
