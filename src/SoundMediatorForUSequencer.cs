/*
 * Plays a named sound effect as fully 2D, for a sequencer to call by name.
 */
using UnityEngine;

public class SoundMediatorForUSequencer : MonoBehaviour
{
    public void PlaySoundSFX(string soundName)
    {
        var a = SoundManager.PlaySFX(soundName);


        if (a != null)
            a.spatialBlend = 0f;
    }
}
