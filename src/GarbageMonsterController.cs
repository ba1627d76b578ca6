/*
 * Plays one attack animation, left or right as set in the inspector, on the first attack trigger
 * message after each enable. Later messages are ignored until the object is enabled again.
 */
using UnityEngine;

public class GarbageMonsterController : MonoBehaviour
{
	private const string _attackLeftAnimationTrigger = "attack_l";

	private const string _attackRightAnimationTrigger = "attack_r";

	[SerializeField]
	private bool _isLeft;

	[SerializeField]
	private Animator _animator;

	private bool _isAttacked;

	private void Awake()
	{
	}

	public void OnAttackTriggerMessage()
	{
		if (!_isAttacked)
		{
			_isAttacked = true;
			_animator.SetTrigger((!_isLeft) ? "attack_r" : "attack_l");
		}
	}

	private void OnEnable()
	{
		_isAttacked = false;
	}

	private void OnDisable()
	{
	}
}
