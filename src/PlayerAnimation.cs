/// <summary>
/// The player's animations. Animation events pass these as numbers, so the order is fixed.
/// </summary>
public enum PlayerAnimation
{
	Idle,
	Run,
	Slide,
	Jump,
	TurnLeft,
	TurnRight,
	FallToPortal,
	OutOfPortal,
	Collide,
	Finish,
	Transformation,
	TransformationEnd,
	IsChase,
	Attack,
	FlightToIdle,
	IdleToFlight,
	FlightIdle,
	ShowroomTrigger,
	BBAttack1,
	BBAttack2,
	BBTakingDamage,
	BBSwipeL1,
	BBSwipeL2,
	BBSwipeR1,
	BBSwipeR2,
	BBEndLose,
	BBEndWin
}
