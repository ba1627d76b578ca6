/*
 * Holds the scene-assigned references for the campaign HUD: panel controllers, the flight bar and
 * fade sprites, the boss HP fill, the attack collider, the pursuit monster and the puzzle camera.
 * CampaignHUDController reads them through the view's properties. Only PursuitMonster and
 * PuzzleCamera can be set.
 */
using CytaVan.UI;
using UnityEngine;

namespace BloomixQuest.UI.Game
{
    public class CampaignHUDView : UIView
    {
        [SerializeField]
        private PanelPauseController _panelGamePause;

        [SerializeField]
        private PanelStartController _panelStart;

        [SerializeField]
        private PanelDefeatController _panelGameDefeat;

        [SerializeField]
        private PanelFinishController _panelGameFinish;

        [SerializeField]
        private PanelInGameController _panelInGame;

        [SerializeField]
        private PanelTutorialController _panelGameTutorial;

        [SerializeField]
        private GameObject _panelCutScene;

        /// <summary>
        /// The controller scales this sprite on x to the flight bar's fill fraction and toggles its
        /// grandparent object.
        /// </summary>
        [SerializeField]
        private tk2dSlicedSprite _flightBar;

        /// <summary>
        /// The controller tweens this sprite's color to transparent black to fade the screen in.
        /// </summary>
        [SerializeField]
        private tk2dSprite _fadeTexture;

        [SerializeField]
        tk2dSlicedSprite _bossHPFill;

		[SerializeField]
		private GameObject _bossBattleAttackCollider;

        [SerializeField]
        PursuitMonsterMecanim _pursuitMonster;

        [SerializeField]
        private Camera _puzzleCamera;

        public PanelPauseController PanelGamePause
        {
            get { return _panelGamePause; }
        }

        public PanelStartController PanelStart
        {
            get { return _panelStart; }
        }

        public PanelDefeatController PanelGameDefeat
        {
            get { return _panelGameDefeat; }
        }

        public PanelFinishController PanelGameFinish
        {
            get { return _panelGameFinish; }
        }

        public PanelInGameController PanelInGame
        {
            get { return _panelInGame; }
        }

        public PanelTutorialController PanelGameTutorial
        {
            get { return _panelGameTutorial; }
        }

        public GameObject PanelCutScene
        {
            get { return _panelCutScene; }
        }

        public tk2dSlicedSprite FlightBar
        {
            get { return _flightBar; }
        }

        public tk2dSprite fadeTexture
        {
            get { return _fadeTexture; }
        }

        public tk2dSlicedSprite BossHPFill
        {
            get { return _bossHPFill; }
        }

		public GameObject BossBattleAttackCollider
		{
			get{ return _bossBattleAttackCollider; }
		}

        public PursuitMonsterMecanim PursuitMonster
        {
            get { return _pursuitMonster;}
            set { _pursuitMonster = value; } 
        }

        /// <summary>
        /// Every read searches for the tagged object and, if it finds one, overwrites the stored
        /// camera. A value from the setter or the inspector is returned only while no object has
        /// the tag.
        /// </summary>
        public Camera PuzzleCamera
        {
            get 
            {
                var pc = GameObject.FindGameObjectWithTag("PuzzleCamera");
                if (pc != null)
                    _puzzleCamera = pc.GetComponent<Camera>();
                
                return _puzzleCamera;
            }
            set { _puzzleCamera = value; }
            
        }
    }
}
