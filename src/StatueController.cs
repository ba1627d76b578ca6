/*
 * Fires the statue's "attack" animation trigger and raises soundSwing when run as an IAction; its
 * reset does nothing.
 */
using UnityEngine;

public class StatueController : MonoBehaviour, IAction, IResetableAction
{
    [SerializeField] private Animator _animator;

    public event System.Action soundSwing;

    public void ActionLogic()
    {
        _animator.SetTrigger("attack");
        PlaySoundSwing();
    }

    public void ResetLogic()
    {
    }

    private void PlaySoundSwing()
    {
        if(soundSwing != null)
        {
            soundSwing();
        }
    }
}
