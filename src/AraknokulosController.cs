/*
 * Drives a monster that, once its appear animation ends, plays a landing sound and tweens toward a
 * run destination over ten seconds. Touching a player who is neither flying nor invulnerable stops
 * it: its tweens are killed, its collider is disabled so it reacts only once, the damage sound
 * fires and the collide animation plays. OnEnable freezes the animator until Appear restarts it,
 * and OnDisable kills tweens and resets position and scale.
 */
using BloomixQuest.Constants;
using Holoville.HOTween;
using System;
using UnityEngine;

public class AraknokulosController : MonoBehaviour
{
	[SerializeField]
	private Animator _animator;

	[SerializeField]
	private Transform _runDestination;

	public event Action landOnSound;

	public event Action getDamageSound;

	private void OnTriggerEnter(Collider other)
	{
		// CompareTo returns non-zero for any other tag, so only the player gets past this check.
		if (other.gameObject.tag.CompareTo(GameConstants.playerTag) != 0 || CommonFacade.Instance.View.PlayerController.Model.IsFlight || CommonFacade.Instance.View.PlayerController.Model.IsInvulnerable)
		{
			return;
		}
		HOTween.Kill(base.transform);
		GetComponent<Collider>().enabled = false;
		if (this.getDamageSound != null)
		{
			this.getDamageSound();
		}
		_animator.SetTrigger("Collide");
		TweenParms tweenParms = new TweenParms();
		tweenParms.Prop("localScale", Vector3.one);
		tweenParms.OnComplete(delegate
		{
		});
		HOTween.To(base.transform, 3f, tweenParms);
	}

	public void Appear(float showAnimationTime)
	{
		base.gameObject.SetActive(true);
		base.transform.localPosition = Vector3.zero;
		base.transform.localScale = new Vector3(1f, 1f, 1f);
		_animator.speed = 1f;
		_animator.Play("appear2", -1, 0f);
	}

	public void OnAppearDidEndEvent()
	{
		if (this.landOnSound != null)
		{
			this.landOnSound();
		}
		TweenParms tweenParms = new TweenParms();
		tweenParms.Prop("position", _runDestination.position);
		tweenParms.OnComplete(delegate
		{
		});
		HOTween.To(base.transform, 10f, tweenParms);
	}

	private void OnEnable()
	{
		_animator.speed = 0f;
	}

	private void OnDisable()
	{
		HOTween.Kill(base.transform);
		base.transform.localPosition = Vector3.zero;
		base.transform.localScale = new Vector3(1f, 1f, 1f);
		base.gameObject.SetActive(false);
	}
}
