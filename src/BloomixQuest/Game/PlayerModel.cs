/*
 * Holds the player's lane index, the lane bounds and the action flags. Every setter calls
 * CommitAndNotify, so observers learn of each change. The defaults describe three lanes, 0 to 2,
 * with the player starting in the middle lane, 1.
 */
using CytaVan.Domain.Observer;
using UnityEngine;

namespace BloomixQuest.Game
{
    public class PlayerModel : Observable
    {
        /// <summary>
        /// The bounds are checked only by whoever changes the current lane; the setters here store
        /// any value without checking it.
        /// </summary>
        private int _maxLeftPlayerTrackOnRoadPart = 0;
        private int _maxRightPlayerTrackOnRoadPart = 2;
        private int _currentPlayerTrackOnRoadPart = 1;

        private bool _isInvulnerable;
        private bool _isPuzzleMode;
        private bool _isJump;
        private bool _isCollide;
        private bool _isRun;
        private bool _isSlide;
        private bool _isFlight;


        public int MaxLeftPlayerTrackOnRoadPart { get { return _maxLeftPlayerTrackOnRoadPart; } set { _maxLeftPlayerTrackOnRoadPart = value; CommitAndNotify(); } }
        public int MaxRightPlayerTrackOnRoadPart { get { return _maxRightPlayerTrackOnRoadPart; } set { _maxRightPlayerTrackOnRoadPart = value; CommitAndNotify(); } }
        public int CurrentPlayerTrackOnRoadPart { get { return _currentPlayerTrackOnRoadPart; } set { _currentPlayerTrackOnRoadPart = value; CommitAndNotify(); } }

        public bool IsInvulnerable { get { return _isInvulnerable; } set { _isInvulnerable = value; CommitAndNotify(); } }
        public bool IsPuzzleMode { get { return _isPuzzleMode; } set { _isPuzzleMode = value; CommitAndNotify(); } }
        public bool IsJump { get { return _isJump; } set { _isJump = value; CommitAndNotify(); } }
        public bool IsCollide { get { return _isCollide; } set { _isCollide = value; CommitAndNotify(); } }
        /// <summary>
        /// Setting IsRun to true also clears the slide flag within a single notification. Setting
        /// it to false leaves IsSlide unchanged.
        /// </summary>
        public bool IsRun { get { return _isRun; } set { _isRun = value; if (_isRun) _isSlide = false; CommitAndNotify(); } }
        public bool IsSlide { get { return _isSlide; } set { _isSlide = value; CommitAndNotify(); } }
        public bool IsFlight { get { return _isFlight; } set { _isFlight = value; CommitAndNotify(); } }
    }
}
