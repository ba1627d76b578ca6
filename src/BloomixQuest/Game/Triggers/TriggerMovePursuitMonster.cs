using CytaVan;
using UnityEngine;
using BloomixQuest.Constants;
using BloomixQuest.UI.Game;

namespace BloomixQuest.Game.Triggers
{
    /// <summary>
    /// Двигает монстра преследования на заданную сторону
    /// </summary>
    public class TriggerMovePursuitMonster : MonoBehaviour
    {
        public enum Track
        {
            CENTER,
            LEFT,
            RIGHT
        }

        public Track targetTrack;
        private Vector3 targetPosition;
        /// <summary>
        /// Side tracks lie 1.25 units either side of zero. The target is an absolute position for
        /// MoveObjectToPosition, not a shift from the monster's current place.
        /// </summary>
        private float offset = 1.25f;

        void OnTriggerEnter(Collider other)
        {
            // Если объект с которым сталкиваемся имеет любой другой тег нежели (на сцене не содержится других объектов с тегами)
            // то прекращаем работу метода
            if (other.gameObject.tag.CompareTo(GameConstants.pursuitMonster) != 0)
                return;

            // Определяем куда двигать монстра преследования
            switch (targetTrack)
            {
                case Track.CENTER:
                    targetPosition = Vector3.zero;
                    break;
                case Track.RIGHT:
                    targetPosition = Vector3.zero + Vector3.right * offset;
                    break;
                case Track.LEFT:
                    targetPosition = Vector3.zero + Vector3.left * offset;
                    break;
            }
            // Делаем плавное смещение
            StartCoroutine(GameUtils.MoveObjectToPosition(FindObjectOfType<CampaignHUDController>().View.PursuitMonster.monster.transform, 0.5f, targetPosition));
        }
    }
}
