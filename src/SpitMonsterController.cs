/*
 * Drives a monster that opens a portal and spits a projectile. OnEnable freezes the animator at
 * speed 0, and ActionLogic shows the portal and sets the speed to 1. OnAppearAnimEndedEvent hides
 * the portal and fires "AttackPuke". OnAttackPukeEvent spawns the projectile and tweens it to the
 * destination. Sound is left to subscribers of the four events, and each event is raised only when
 * it has a handler.
 */
using UnityEngine;
using Holoville.HOTween;

public class SpitMonsterController : MonoBehaviour, IAction, IResetableAction
{
    [SerializeField] private GameObject _portal;
    [SerializeField] private GameObject _attackPrefab;
    [SerializeField] private Transform _attackSpawnPoint;
    [SerializeField] private Transform _attackDestinationPoint;
    [SerializeField] private Animator _animator;

    public event System.Action startIdleSound;
    public event System.Action stopIdleSound;
    public event System.Action startAttackSound;
    public event System.Action monsterGetDamageSound;

    [SerializeField] private IAction actionPlayIdleSound;

    private void StartAttack()
    {
        PlaySounIdle();

        _portal.SetActive(true);
        _animator.speed = 1;
    }

    private void OnEnable()
    {
        // Speed 0 holds the animation until ActionLogic starts it.
        _animator.speed = 0;
    }

    public void OnAppearAnimEndedEvent()
    {
        _portal.SetActive(false);
        _animator.SetTrigger("AttackPuke");
    }

    public void OnAttackPukeEvent()
    {
        PlaySounAttack();

        // The projectile reaches the destination in 5 seconds and is destroyed when its tween
        // completes.
        var atck = Instantiate(_attackPrefab, Vector3.zero, Quaternion.identity) as GameObject;
        atck.transform.position = _attackSpawnPoint.position;

        var tween = new TweenParms();
        // The destination is copied at spawn time, so later moves of the point do not redirect the
        // shot.
        tween.Prop("position", new Vector3(_attackDestinationPoint.position.x, _attackDestinationPoint.position.y, _attackDestinationPoint.position.z));
        tween.OnComplete(() => Destroy(atck));
        HOTween.To(atck.transform, 5, tween);
    }

    public void ActionLogic()
    {
        StartAttack();
    }

    public void ResetLogic()
    {
        _portal.SetActive(false);
    }

    /// <summary>
    /// Any trigger contact stops the idle sound, plays the damage sound and fires "Dead".
    /// </summary>
    private void OnTriggerEnter()
    {
        StopPlaySoundIdle();
        PlaySounGetDamage();
        _animator.SetTrigger("Dead");
    }

    private void PlaySounAttack()
    {
        if(startAttackSound != null)
        {
            startAttackSound();
        }
    }

    private void PlaySounGetDamage()
    {
        if(monsterGetDamageSound != null)
        {
            monsterGetDamageSound();
        }
    }

    private void PlaySounIdle()
    {
        if(startIdleSound != null)
        {
            startIdleSound();
        }
    }

    private void StopPlaySoundIdle()
    {
        if(stopIdleSound != null)
        {
            stopIdleSound();
        }
    }
}
