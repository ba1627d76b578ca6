/*
 * Keeps a static reference to the most recently awakened instance, so other code can reach the
 * controller set in the inspector; Instance is null until an Awake has run.
 */
namespace BloomixQuest.UI.Game.BossBattle
{
    using UnityEngine;

    public class BossBattleFacade : MonoBehaviour
    {
        [SerializeField]
        private BossBattleController _bossBattleController;

        private static BossBattleFacade _instance;

        private void Awake()
        {
            _instance = this;
        }

        public static BossBattleFacade Instance
        {
            get
            {
                return _instance;
            }
        }

        public BossBattleController Controller
        {
            get
            {
                return _bossBattleController;
            }
        }
    }
}
