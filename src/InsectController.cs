/*
 * Keeps a monster frozen until ActionLogic starts its animator. Its puke event shows the cocoon,
 * grows it to full scale over _coconGrowTime and then starts the smoke. ResetLogic stops the smoke
 * and the growth and sets the cocoon scale to zero, so the next puke grows it again.
 */
using Holoville.HOTween;
using UnityEngine;

public class InsectController : MonoBehaviour, IAction, IResetableAction
{
	[SerializeField]
	private Animator _animator;

	[SerializeField]
	private Transform _cocon;

	[SerializeField]
	private ParticleSystem _smoke;

	[SerializeField]
	private float _coconGrowTime = 0.5f;

	private void OnEnable()
	{
		_animator.speed = 0f;
	}

	public void OnAttackPukeEvent()
	{
		_cocon.parent.gameObject.SetActive(true);
		TweenParms tweenParms = new TweenParms();
		tweenParms.Prop("localScale", new Vector3(1f, 1f, 1f));
		tweenParms.OnComplete(delegate
		{
			_smoke.Play();
		});
		HOTween.To(_cocon, _coconGrowTime, tweenParms);
	}

	public void ActionLogic()
	{
		_animator.speed = 1f;
	}

	public void ResetLogic()
	{
		_smoke.Stop();
		HOTween.Kill(_cocon);
		_cocon.transform.localScale = Vector3.zero;
	}
}
