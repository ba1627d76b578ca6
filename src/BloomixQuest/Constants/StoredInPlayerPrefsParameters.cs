/*
 * Key names for values kept in Unity PlayerPrefs, from launch count and rating flag to audio
 * toggles, daily bonus and notification consent; dailyBonusDay stores under the key
 * dailyBonusStreak.
 */
using UnityEngine;

namespace BloomixQuest.Constants
{
    public class StoredInPlayerPrefsParameters
    {
        public const string launchCount = "LaunchCount";
        public const string rated = "Rated";
        public const string musicEnableKey = "MusicEnable";
        public const string soundEnableKey = "SoundEnable";
        public const string nextDailyBonusDate = "nextDailyBonusDate";
        public const string dailyBonusDay = "dailyBonusStreak";
        public const string isAllowNotification = "NotificationAllow";
    }
}
