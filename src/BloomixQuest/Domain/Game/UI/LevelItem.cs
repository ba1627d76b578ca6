/*
 * Describes one level: its order, scene type, kind, chapter, lock status, display name and best
 * results. Only the Status setter, when the value really changes, and writes to NotifyAll call
 * CommitAndNotify; the best-result setters stay silent. Current and Last are static, so all levels
 * share them.
 */
namespace BloomixQuest.Domain.Game.UI
{
	using System;
	using CytaVan.Core;
	using CytaVan.Domain;
	using UnityEngine;

	public class LevelItem : DomainObject
    {
        public int Order;
        public Type Scene;
        public LevelType Type;
        public int ChapterOrder;

        private LevelStatus _status;
        /// <summary>
        /// AppModel sets this to 0 on construction and to an unlocked level's Order on load.
        /// </summary>
        private static int _current;
        private string _name;

        private int _bestCrystals;
        private int _bestArtifacts;
        private int _bestTime;

        public LevelItem(int order, Type scene, LevelType type, LevelStatus status, string name, int chapterOrder = 0)
        {
            this.Order = order;
            this.Scene = scene;
            this.Type = type;
            this.ChapterOrder = chapterOrder;
            _status = status;
            _name = name;
        }

        public LevelStatus Status
        {
            get { return _status; }
            set
            {
                if (this._status != value)
                {
                    this._status = value;
                    this.CommitAndNotify();
                }
            }
        }

        public static int Current
        {
            get { return _current; }
            set { _current = value; }
        }

        /// <summary>
        /// Starts at -1 and, being static, is shared across all levels.
        /// </summary>
        private static int _last = -1;

        public static int Last
        {
            get { return _last; }
            set { _last = value; }
        }

        public string Name
        {
            get { return this._name; }
            set { this._name = value; }
        }

        public int BestCrystals
        {
            get { return this._bestCrystals; }
            set { this._bestCrystals = value; }
        }

        public int BestArtifacts
        {
            get { return this._bestArtifacts; }
            set { this._bestArtifacts = value; }
        }

        public int BestTime
        {
            get { return this._bestTime; }
            set { this._bestTime = value; }
        }

        /// <summary>
        /// Write-only: the assigned value is ignored and only CommitAndNotify runs. This lets a
        /// caller announce changes that do not notify on their own, such as new best results.
        /// </summary>
        public bool NotifyAll
        {
            set { this.CommitAndNotify(); }
        }
    }
}
