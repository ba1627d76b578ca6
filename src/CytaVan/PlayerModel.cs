/*
 * Holds the player's lane position and the state flags that PlayerController reads and writes, as
 * plain data behind properties with no Unity behaviour. A higher lane index lies further right,
 * and the default range is 0..2, starting at 1. IsRun is the only setter with a side effect:
 * setting it true also clears IsSlide.
 */
using UnityEngine;

namespace CytaVan
{
    public class PlayerModel
    {
        /// <summary>
        /// Lowest index a left swipe may reach; defaults to 0.
        /// </summary>
        private int _maxLeftPlayerTrackOnRoadPart;

        /// <summary>
        /// Highest index a right swipe may reach.
        /// </summary>
        private int _maxRightPlayerTrackOnRoadPart = 2;

        /// <summary>
        /// Starts in the middle of the default 0..2 range.
        /// </summary>
        private int _currentPlayerTrackOnRoadPart = 1;

        private bool _isInvulnerable;
        private bool _isPuzzleMode;
        private bool _isJump;
        private bool _isCollide;
        private bool _isRun;
        private bool _isSlide;
        private bool _isFlight;

        public int MaxLeftPlayerTrackOnRoadPart
        {
            get
            {
                return _maxLeftPlayerTrackOnRoadPart;
            }
            set
            {
                _maxLeftPlayerTrackOnRoadPart = value;
            }
        }

        public int MaxRightPlayerTrackOnRoadPart
        {
            get
            {
                return _maxRightPlayerTrackOnRoadPart;
            }
            set
            {
                _maxRightPlayerTrackOnRoadPart = value;
            }
        }

        public int CurrentPlayerTrackOnRoadPart
        {
            get
            {
                return _currentPlayerTrackOnRoadPart;
            }
            set
            {
                _currentPlayerTrackOnRoadPart = value;
            }
        }

        /// <summary>
        /// Set and later cleared by CollideInvulnerable's three-second timer.
        /// </summary>
        public bool IsInvulnerable
        {
            get
            {
                return _isInvulnerable;
            }
            set
            {
                _isInvulnerable = value;
            }
        }

        /// <summary>
        /// Read by MoveDown to decide whether landing tweens are stored and whether the flight look
        /// is undone on landing.
        /// </summary>
        public bool IsPuzzleMode
        {
            get
            {
                return _isPuzzleMode;
            }
            set
            {
                _isPuzzleMode = value;
            }
        }

        public bool IsJump
        {
            get
            {
                return _isJump;
            }
            set
            {
                _isJump = value;
            }
        }

        public bool IsCollide
        {
            get
            {
                return _isCollide;
            }
            set
            {
                _isCollide = value;
            }
        }

        public bool IsRun
        {
            get
            {
                return _isRun;
            }
            set
            {
                _isRun = value;
                // Starting a run ends a slide; setting IsRun false leaves IsSlide as it was.
                if(_isRun)
                {
                    _isSlide = false;
                }
            }
        }

        public bool IsSlide
        {
            get
            {
                return _isSlide;
            }
            set
            {
                _isSlide = value;
            }
        }

        public bool IsFlight
        {
            get
            {
                return _isFlight;
            }
            set
            {
                _isFlight = value;
            }
        }
    }
}
