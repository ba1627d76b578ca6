/*
 * Keeps per-level progress in two shapes: LevelModel is a flat serializable record, and Level
 * wraps one LevelModel and exposes its fields as properties. Level's best-result setters accept
 * only improvements: more quest objects or crystals, or a lower time. The two AssignToMe methods
 * copy every field between the shapes, so saved records can become Level objects and back again.
 * Level also derives a chapter number from the level name and tests the three goals against the
 * best results.
 */
using System;
using BloomixQuest;

namespace BloomixQuest.OldDataModel
{
    /// <summary>
    /// Plain serializable record of one level with no rules of its own; the improvement-only rules
    /// live in Level's setters.
    /// </summary>
    [Serializable]
    public class LevelModel
    {
        public string LevelName;
        public int LevelNumber;
        public int ChapterNumber;

        /// <summary>
        /// Each Needed/Best pair is compared by Level's Is*Achieved methods: time passes only when
        /// strictly lower, crystals and quest objects when at least equal.
        /// </summary>
        public int NeededQuestObjects;
        public int BestQuestObjects;
        public int NeededCrystals;
        public int BestCrystals;
        public int NeededTime;
        public int BestTime;
        public int TotalCountPlaying;

        public bool IsCrystalAdditionalAchievement;
        public bool IsTimeAdditionalAchievement;
        public bool IsQuestObjectsAdditionalAchievement;

        public bool IsUnlocked;

        public LevelModel()
        {
            LevelName = string.Empty;
            LevelNumber = 0;
            ChapterNumber = 0;
            NeededQuestObjects = 0;
            BestQuestObjects = 0;
            NeededCrystals = 0;
            BestCrystals = 0;
            NeededTime = 0;
            // BestTime starts at 999 rather than 0 because Level's BestTime setter accepts only
            // lower values; starting at 0, no positive time could ever be stored.
            BestTime = 999;
            TotalCountPlaying = 0;

            IsCrystalAdditionalAchievement = false;
            IsTimeAdditionalAchievement = false;
            IsQuestObjectsAdditionalAchievement = false;

            IsUnlocked = false;
        }

        /// <summary>
        /// Reads every field through the Level's getters, so the result holds the same values as
        /// level.levelModel without sharing that object; LevelsStatistic.Save builds its list to
        /// serialize this way.
        /// </summary>
        public void AssignToMe(Level level)
        {
            this.LevelName = level.LevelName;
            this.LevelNumber = level.LevelNumber;
            this.BestCrystals = level.BestCrystals;
            this.BestQuestObjects = level.BestQuestObjects;
            this.NeededTime = level.NeededTime;
            this.BestTime = level.BestTime;
            this.ChapterNumber = level.ChapterNumber;

            this.IsUnlocked = level.IsUnlocked;

            this.NeededCrystals = level.NeededCrystals;
            this.NeededQuestObjects = level.NeededQuestObjects;

            this.TotalCountPlaying = level.TotalCountPlaying;

            this.IsCrystalAdditionalAchievement = level.IsCrystalAdditionalAchievement;
            this.IsTimeAdditionalAchievement = level.IsTimeAdditionalAchievement;
            this.IsQuestObjectsAdditionalAchievement = level.IsQuestObjectsAdditionalAchievement;
        }
    }

    [Serializable]
    public class Level
    {
        /// <summary>
        /// Backing record for every accessor, created by the field initializer, so a Level from
        /// either constructor starts from LevelModel's defaults.
        /// </summary>
        public LevelModel levelModel = new LevelModel();

        public Level(string name, int levelNumber)
        {
            levelModel.LevelNumber = levelNumber;
            levelModel.LevelName = name;
            try
            {
                // Reads the two characters at index 3: for "ch_03_lvl_06" that is "03", giving
                // chapter 3. A shorter name or non-digits there throw, and the catch logs the
                // error and falls back to chapter 1.
                levelModel.ChapterNumber = int.Parse(name.Substring(3, 2));
            }
            catch (Exception ex)
            {
                MonoLog.LogError(MonoLog.Channel.Exception, "Level::Level Exception while parsing ChapterNumber " + ex.StackTrace);
                levelModel.ChapterNumber = 1;
            }
        }

        #region Accessors

        /// <summary>
        /// LevelsStatistic builds levels this way and then fills them with AssignToMe.
        /// </summary>
        public Level()
        {

        }

        public string LevelName
        {
            get
            {
                return levelModel.LevelName;
            }
            set
            {
                levelModel.LevelName = value;
            }
        }
        public int LevelNumber
        {
            get
            {
                return levelModel.LevelNumber;
            }
            set
            {
                levelModel.LevelNumber = value;
            }
        }
        public int ChapterNumber
        {
            get
            {
                return levelModel.ChapterNumber;
            }
            set
            {
                levelModel.ChapterNumber = value;
            }
        }
        public int NeededQuestObjects
        {
            get
            {
                return levelModel.NeededQuestObjects;
            }
            set
            {
                levelModel.NeededQuestObjects = value;
            }
        }
        public int BestQuestObjects
        {
            get
            {
                return levelModel.BestQuestObjects;
            }
            set
            {
                // Keeps the larger count: with 5 stored, setting 3 leaves 5 and setting 7 stores
                // 7.
                if (levelModel.BestQuestObjects < value)
                {
                    levelModel.BestQuestObjects = value;
                }
            }
        }
        public int NeededCrystals
        {
            get
            {
                return levelModel.NeededCrystals;
            }
            set
            {
                levelModel.NeededCrystals = value;
            }
        }
        public int BestCrystals
        {
            get
            {
                return levelModel.BestCrystals;
            }
            set
            {
                // Same rule as BestQuestObjects: only a higher crystal count replaces the stored
                // one.
                if (levelModel.BestCrystals < value)
                {
                    levelModel.BestCrystals = value;
                }
            }
        }
        public int NeededTime
        {
            get
            {
                return levelModel.NeededTime;
            }
            set
            {
                levelModel.NeededTime = value;
            }
        }
        public int BestTime
        {
            get
            {
                return levelModel.BestTime;
            }
            set
            {
                // Only a lower time replaces the stored one: from the default 999, setting 45
                // stores 45 and a later 60 is ignored.
                if (value < levelModel.BestTime)
                {
                    levelModel.BestTime = value;
                }
            }
        }
        public int TotalCountPlaying
        {
            get
            {
                return levelModel.TotalCountPlaying;
            }
            set
            {
                levelModel.TotalCountPlaying = value;
            }
        }
        public bool IsCrystalAdditionalAchievement
        {
            get
            {
                return levelModel.IsCrystalAdditionalAchievement;
            }
            set
            {
                levelModel.IsCrystalAdditionalAchievement = value;
            }
        }
        public bool IsTimeAdditionalAchievement
        {
            get
            {
                return levelModel.IsTimeAdditionalAchievement;
            }
            set
            {
                levelModel.IsTimeAdditionalAchievement = value;
            }
        }
        public bool IsQuestObjectsAdditionalAchievement
        {
            get
            {
                return levelModel.IsQuestObjectsAdditionalAchievement;
            }
            set
            {
                levelModel.IsQuestObjectsAdditionalAchievement = value;
            }
        }
        public bool IsUnlocked
        {
            get
            {
                return levelModel.IsUnlocked;
            }
            set
            {
                levelModel.IsUnlocked = value;
            }
        }

        #endregion Accesors

        #region Methods

        /// <summary>
        /// The strict comparison makes an equal time fail: BestTime 30 against NeededTime 30
        /// returns false.
        /// </summary>
        public bool IsTimeAchieved()
        {
            if (BestTime < levelModel.NeededTime)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Inclusive test, so with both counts at their default 0 the goal counts as met.
        /// </summary>
        public bool IsCrystalsAchieved()
        {
            if (levelModel.BestCrystals >= levelModel.NeededCrystals)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Same inclusive test as for crystals, applied to quest objects.
        /// </summary>
        public bool IsQuestObjectsAchieved()
        {
            if (levelModel.BestQuestObjects >= levelModel.NeededQuestObjects)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Copies a stored record in through the property setters, so the best results obey the
        /// improvement rules. A fresh Level takes BestCrystals 12 and BestTime 45 as given; a Level
        /// already holding BestCrystals 20 keeps 20 and ignores the 12.
        /// </summary>
        public void AssignToMe(LevelModel levelModel)
        {
            this.NeededTime = levelModel.NeededTime;
            this.NeededCrystals = levelModel.NeededCrystals;
            this.NeededQuestObjects = levelModel.NeededQuestObjects;
            this.LevelName = levelModel.LevelName;
            this.LevelNumber = levelModel.LevelNumber;
            this.BestCrystals = levelModel.BestCrystals;
            this.BestQuestObjects = levelModel.BestQuestObjects;
            this.BestTime = levelModel.BestTime;
            this.ChapterNumber = levelModel.ChapterNumber;

            this.IsUnlocked = levelModel.IsUnlocked;

            this.TotalCountPlaying = levelModel.TotalCountPlaying;

            this.IsCrystalAdditionalAchievement = levelModel.IsCrystalAdditionalAchievement;
            this.IsTimeAdditionalAchievement = levelModel.IsTimeAdditionalAchievement;
            this.IsQuestObjectsAdditionalAchievement = levelModel.IsQuestObjectsAdditionalAchievement;
        }

        /// <summary>
        /// Short summary that LevelsStatistic.SetCurrentLevel writes to its log.
        /// </summary>
        public override string ToString()
        {
            return string.Format("[Level {0}] IsUnlocked: {1} NeededCrystals: {2} BestCrystals: {3}", this.LevelName, this.IsUnlocked, this.NeededCrystals, this.BestCrystals);
        }

        #endregion
    }

}
