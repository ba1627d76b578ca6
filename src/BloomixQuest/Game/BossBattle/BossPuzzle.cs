/*
 * Holds a success particle effect, two ring alpha values and a tap flag that other code sets
 * directly, and stores the success and fail callbacks passed to DoStart.
 */
using System;
using BloomixQuest.UI;
using BloomixQuest.UI.Game.BossBattle;
using UnityEngine;

namespace BloomixQuest.Game.BossBattle
{
    public class BossPuzzle : MonoBehaviour
    {
        [SerializeField] 
        private ParticleSystem _successEffect;

        [HideInInspector]
        public float InnerRingAlpha;
        [HideInInspector]
        public float OuterRingAlpha;
        [HideInInspector]
        public bool IsNeedToTap;

        private Action PuzzleSuccessAction;
        private Action PuzzleFailAction;
        
        /// <summary>
        /// Each call replaces the callbacks stored by the previous one.
        /// </summary>
        public void DoStart(Action OnPuzzleSuccess, Action OnPuzzleFail)
        {
            PuzzleSuccessAction = OnPuzzleSuccess;
            PuzzleFailAction = OnPuzzleFail;
        }

        public void ObPuzzleButtonTap()
        {
        }

        void Update()
        {
        }
    }
}
