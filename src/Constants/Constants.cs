/*
 * Holder classes of string and float constants, grouped by use: camera trigger and animator state
 * names, pool names, camera view values and PlayerPrefs keys. Every member is const, so the values
 * are compiled into each caller and nothing here holds state.
 */
namespace Constants
{
    /// <summary>
    /// Each trigger is matched only as text, so renaming a value changes the name sent, even where
    /// the constant's name stays the same.
    /// </summary>
    public class CameraMecanimTriggers
    {
        public const string idle = "idle";
        public const string run = "run";
        public const string left = "left";
        public const string right = "right";

        public const string slipBegin = "slipBegin";
        public const string slipEnd = "slipEnd";

        public const string jumpBegin = "jumpBegin";
        public const string jumpEnd = "jumpEnd";

        public const string collide = "collide";

        public const string finishWin = "finishWin";

        public const string fly = "fly";
    }
    /// <summary>
    /// Animator state names kept apart from the trigger names above, for example camera_slip1 to
    /// camera_slip3 for the start, process and end of a slip.
    /// </summary>
    public class CameraAnimators
    {
        public const string run = "camera_run";
        public const string swipeLeft = "camera_swipe_l";
        public const string swipeRight = "camera_swipe_r";
        public const string slip = "camera_slip";
        public const string slipStart = "camera_slip1";
        public const string slipProcess = "camera_slip2";
        public const string slipEnd = "camera_slip3";
        public const string runFall = "camera_run_fall";
        public const string jump = "camera_jump";
        public const string endWin = "camera_end_win";
		public const string fly = "camera_flight";
    }

    public class PoolObjects
    {
		public const string poolObjectName = "ObjectsPool";
		public const string poolEffectsName = "EffectsPool";
		public const string poolSoundsName = "SoundsPool";
        public const string poolBackgroundSoundsName = "BackgroundSoundsPool";
    }

    /// <summary>
    /// The fly values give a wider view and a longer transition than the run values: 90 against 72,
    /// and 0.6 against 0.4.
    /// </summary>
    public class CameraProperties
    {
        public const float runFieldOfView			=	72.0f;
        public const float runTransitionTime		=	0.4f;
        public const float pursuitFieldOfView		=	80.0f;
		public const float flyFieldOfView			=	90.0f;
		public const float flyTransitionTime		=	0.6f;
	}  

    /// <summary>
    /// PlayerPrefs stores values under these exact strings, so changing one leaves values saved
    /// earlier unread under the new key.
    /// </summary>
    public class StoredInPlayerPrefsParameters
    {
        public const string musicEnableKey			= "MusicEnable";
        public const string soundEnableKey			= "SoundEnable";
        public const string buildVersionKey			= "buildVersion";
        public const string endlessEnableKey        = "Endless";
    }

}
