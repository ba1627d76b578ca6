/*
 * Gathers the game's tuning numbers and animation identifiers into classes that hold only
 * constants, so gameplay and animation code share one value instead of repeating literals.
 * AnimationParams holds action durations. PlayerAnimationName and PursuitMonsterMecanimName hold
 * animation state names, and PlayerMecanimNameTriggers holds animator trigger names. These strings
 * must match the names set up in the animator assets exactly, because the compiler cannot check
 * them. PlayerParams, BossParams and TrackParams hold movement, boss and lane values.
 */
using UnityEngine;
using BloomixQuest.Configuration;

namespace BloomixQuest.Constants
{
	/// <summary>
	/// Float durations, one for each action such as jumping, slipping, swiping, transforming,
	/// taking damage or attacking during the pursuit.
	/// </summary>
	public class AnimationParams 
	{
        public const float jumpTime = 0.667f;
        public const float slipTime = 0.78f;
        public const float swipeTime = 0.3f;
        public const float swipePursuitTime = 0.5f;
		
		public const float transformTime = 1f;
		
		public const float swipeBossBattleTime = 0.8f;
		public const float takingDamageTime = 1f;
		public const float damagesTime = 1f;

		public const float attackPlayerPursuiTime = 1f;
	}
	
	/// <summary>
	/// Animation state names for the player. A value can differ from its field name: jump maps to
	/// "jump1", and slipping is split into three states for start, process and end.
	/// </summary>
	public class PlayerAnimationName
	{
		public const string idle = "idle";
		public const string run = "run";

        public const string jump = "jump1";
        public const string slipStart = "slip1";
		public const string slipProcess = "slip2";
		public const string slipEnd = "slip3";

        public const string swipeGroundLeft = "swipe_l";
        public const string swipeGroundRight = "swipe_r";

        public const string transformation = "transformations";

        public const string fly = "flight";
        public const string swipeFlyLeft = "flight_swipe_l";
        public const string swipeFlyRight = "flight_swipe_r";
        
		public const string collision = "run_fall";
		public const string fallToPortal = "portal_fall";
		public const string fallOutPortal = "portal_out";
		
		public const string idlePursuit = "flight_chase_idle";
		public const string flyPursuit = "flight_chase";
		public const string attackPursuit = "flight_chase_fireball";
		public const string swipePursuitLeft = "flight_boss_battle_swipe_l1";
		public const string swipePursuitFlyRight = "flight_boss_battle_swipe_r1";
	}

    /// <summary>
    /// State names for the pursuit monster's animator. climbing_Out maps to a value with a capital
    /// first letter, so copy the string exactly.
    /// </summary>
    public class PursuitMonsterMecanimName
    {
        public const string idle = "idle";
        public const string attack = "attack";
        public const string attack2 = "attack2";
        public const string jump = "jump";
        public const string getDamage = "getDamage";
        public const string death = "death";
        public const string run = "run";
        public const string runBack = "runBack";
        public const string climbing_Out = "Climbing_Out";
    }
	
	/// <summary>
	/// Every value ends in "Trigger". The field endwin alone is lower-case, but its value follows
	/// the same pattern.
	/// </summary>
	public class PlayerMecanimNameTriggers
	{
		public const string StartRun = "StartRunTrigger";
		public const string SwipeLeft = "SwipeLeftTrigger";
		public const string SwipeRight = "SwipeRightTrigger";
		public const string Jump = "JumpTrigger";
		public const string Slip = "SlipTrigger";
		
		public const string ChaseCollide = "ChaseCollideTrigger";
		public const string RunFall = "RunFallTrigger";
		public const string PortalFall = "PortalFallTrigger";
		public const string PortalOut = "PortalOutTrigger";
		
		public const string Transformation = "TransformationTrigger";
		
		public const string endwin = "EndWinTrigger";
		
		public const string ChaseAttack = "ChaseAttackTrigger";
	}
	
	/// <summary>
	/// Player flight heights, starting speed, blink period, track-restore and invulnerability
	/// durations, and a tap distance threshold.
	/// </summary>
	public class PlayerParams
	{
		public const float SIMPLE_FLY_HEIGHT = 2f;
		public const float SIMPLE_FLY_HEIGHT_CRYSTAL = 1.9f;
		public const float BOSS_BATTLE_FLY_HEIGHT = 0f;

		public const float PLAYER_INITIAL_SPEED = 9f;		

		public const float BLINKING_PERIODCITY = 0.14f;
		public const float RESTORE_TRACK_TIME = 0.5f;
		public const float INVULNERABLE_TIME = 4f;
		public const float TAP_DISTANCE = 25f;
	}
	
	public class BossParams
	{
		public const int ENERGY_FOR_DEFENCE = 70;
	}
	
	public class TrackParams
	{		
		/// <summary>
		/// Lane offsets indexed by lane number: index 0 gives FIRST_ROAD (-1) and index 3 gives
		/// FOURTH_ROAD (2). The initializer can name constants declared below it because const
		/// values are fixed at compile time. Only the array reference is readonly.
		/// </summary>
		public static readonly float[] RoadOffsets = {TrackParams.FIRST_ROAD, TrackParams.SECOND_ROAD, TrackParams.THIRD_ROAD, TrackParams.FOURTH_ROAD};
		public const float FIRST_ROAD = -1f;
		public const float SECOND_ROAD = 0f;
		public const float THIRD_ROAD = 1f;
        public const float FOURTH_ROAD = 2f;
	}
}
