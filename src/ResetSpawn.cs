/*
 * On despawn, runs ActionLogic on each entry in actions that implements IAction, then ResetLogic
 * on each entry in resets that implements IResetableAction.
 */
using UnityEngine;

public class ResetSpawn : MonoBehaviour
{
    [SerializeField] private Component[] actions;
    [SerializeField] private Component[] resets;

    private void OnDespawned(object param)
    {
        ResetObjectProperties();
    }

    private void ResetObjectProperties()
    {
        for (int i = 0; i < actions.Length; i++)
        {
            // The as cast gives null for components without the interface, so they are skipped.
            var action = actions[i] as IAction;
            if (action != null)
            {
                action.ActionLogic();
            }
        }

        for (int i = 0; i < resets.Length; i++)
        {
            var reset = resets[i] as IResetableAction;
            if (reset != null)
            {
                reset.ResetLogic();
            }
        }
    }
}
