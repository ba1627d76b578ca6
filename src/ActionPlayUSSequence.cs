/*
 * Plays or stops the assigned cutscene sequencer according to the configured mode. It does nothing
 * if no sequencer is assigned.
 */
using UnityEngine;
using WellFired;
using CytaVan;

public class ActionPlayUSSequence : MonoBehaviour, IAction
{
    [SerializeField]
    private PlayUSSequence playSequenceMode;

    [SerializeField]
    private USSequencer cutScene;

    public void ActionLogic()
    {
        if (cutScene != null)
        {
            if (playSequenceMode == PlayUSSequence.PLAY)
            {
                cutScene.Play();
            }
            if (playSequenceMode == PlayUSSequence.STOP)
            {
                cutScene.Stop();
            }

        }
    }
}
