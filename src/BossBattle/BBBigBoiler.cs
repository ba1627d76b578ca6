/*
 * Declares a boss that adds nothing and runs BossBehaviour's behaviour unchanged.
 */
using UnityEngine;
using Holoville.HOTween;


namespace BossBattle
{
	public class BBBigBoiler : BossBehaviour
	{
	}
}
