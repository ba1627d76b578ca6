/*
 * Fires the "attack" trigger at most once per enable; OnEnable clears the flag so a reused object
 * can attack again.
 */
using UnityEngine;

public class TreantController : MonoBehaviour {
	
	private const string _attackAnimationTrigger = "attack";

	[SerializeField] private Animator _animator;

	private bool _isAttacked; 

	public void OnAttackTriggerMessage()
	{
		if(!_isAttacked)
		{
			_isAttacked = true;
			_animator.SetTrigger(_attackAnimationTrigger); 									
		}
	}

	private void OnEnable()
	{
		_isAttacked = false;
	}

	private void OnDisable() {
	}
}
