/*
 * Holds the plain state of one endless run: the local and opposing players, start and finish
 * flags, elapsed seconds, crystals collected, the mode, a fixed collision price table and a
 * collision count. Every member is a plain field behind a property, so nothing here keeps the
 * flags, time or counts consistent with each other. The constructor creates both players and the
 * price table so none of them starts out null.
 */
using System;
using CytaVan.Domain;

namespace BloomixQuest.UI.Game.Endless
{
    public class EndlessRunnerModel
    {
        private GameServicePlayer _me,_enemy;
        private bool _isGameStarted, _isGameFinished;
        private int _elapsedTime;
        private int _crystalsCollected;
        private EndlessMode _endlessMode;
        private int[] _collidePrices;
        private int _collides;
        
        public EndlessRunnerModel()
        {
            _me = new GameServicePlayer();
            _enemy = new GameServicePlayer();
            // Thirteen fixed values in ascending order, from 100 to 5000.
            _collidePrices = new int[] { 100, 200, 300, 500, 1000, 1500, 2000, 2500, 3000, 3500, 4000, 4500, 5000 };
        }

        

        public GameServicePlayer Me
        {
            get { return _me; }
            set { _me = value; }
        }

        public GameServicePlayer Enemy
        {
            get { return _enemy; }
            set { _enemy = value; }
        }

        public bool IsGameStarted
        {
            get { return _isGameStarted; }
            set { _isGameStarted = value; }
        }

        public bool IsGameFinished
        {
            get { return _isGameFinished; }
            set { _isGameFinished = value; }
        }

        public int ElapsedTime
        {
            get { return _elapsedTime; }
            set { _elapsedTime = value; }
        }

        /// <summary>
        /// ElapsedTime is read as seconds and shown as minutes, then seconds padded to two digits;
        /// for example, 125 gives 125 / 60 = 2 and 125 % 60 = 5, so "2:05".
        /// </summary>
        public string LevelTimeFormatted
        {
            get
            {


                return
                    String.Format("{0}:{1:00}",
                        ElapsedTime / 60, ElapsedTime % 60);
            }
        }

        public int CrystalsCollected
        {
            get { return _crystalsCollected; }
            set { _crystalsCollected = value; }
        }

        public EndlessMode EndlessMode
        {
            get { return _endlessMode; }
            set { _endlessMode = value; }
        }

        /// <summary>
        /// Has no setter, but it returns the array itself, so callers can still change its
        /// elements.
        /// </summary>
        public int[] CollidePrices
        {
            get { return _collidePrices; }
        }

        public int Collides
        {
            get { return _collides; }
            set { _collides = value; }
        }
    }
}
