/*
 * Collectible crystal that flies along a named iTween path while spinning its inner model. It
 * disappears as soon as any collider enters its trigger, or 10 seconds after the flight ends.
 */
#region

using CytaVan;
using CytaVan.Core;
using Holoville.HOTween;
using UnityEngine;

#endregion

namespace BossBattle
{
public class CrystalBB : MonoBehaviour
{
    [SerializeField] private Transform _crystal;

    public void MoveTo(string pathName, float time, iTween.EaseType easytype)
    {
        // iTween calls OnMoveComplete by name on this object when the path ends.
        iTween.MoveTo(gameObject, iTween.Hash("path", iTweenPath.GetPath(pathName), "time", time, "easetype", easytype
                                              , "oncomplete", "OnMoveComplete"));
        // The crystal makes a relative 360-degree turn every 2 seconds, looping forever, after a
        // random start delay of up to 1 second so crystals don't spin in step.
        HOTween.To(_crystal, 2, new TweenParms()
                   .Loops(-1)
                   .Prop("rotation", new Vector3(0, 360, 0), true)
                   .Ease(EaseType.Linear)
                  .Delay(Random.Range(0, 1f)));

        HOTween.To(transform, 1, new TweenParms()
                   .Prop("rotation", new Vector3(0, NGUITools.RandomRange(15, 300), 0), true).Ease(EaseType.Linear));
    }

    private void OnMoveComplete()
    {
        Destroy(gameObject, 10);
    }

    private void OnTriggerEnter(Collider other)
    {
        var source = SoundManager.PlaySFX("take_crystal_02");
        if (source != null)
        {
            source.spatialBlend = 0f;
        }
        Destroy(gameObject);
    }
#region NestedClasses
}
#endregion
}
