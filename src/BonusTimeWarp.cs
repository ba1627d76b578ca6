/*
 * A bonus pickup that ignores trigger contacts, is placed on the track by ProceedOnPosition and
 * bobs while enabled.
 */
using UnityEngine;
using Holoville.HOTween;

public sealed class BonusTimeWarp : SplineItem {
    private Tweener animationTweener;

    protected override void OnTriggerEnter(Collider other)
    {
        //IEmpty - we do not need pick up this bonus via collider
    }

    private void OnEnable()
    {
        ProceedOnPosition();
        // Relative yoyo loop: each 2.5-second leg moves 1.1 units up or down. It is killed in
        // OnDisable, so re-enabling does not stack tweens.
        animationTweener = 
            HOTween.To(transform, 2.5f, new TweenParms()
                .Loops(-1, LoopType.Yoyo)
                .Prop("localPosition", new Vector3(0f, 1.1f, 0f), true)
                .Ease(EaseType.EaseInOutQuad));
    }

    private void OnDisable()
    {
        if (animationTweener != null)
        {
            HOTween.Kill(animationTweener);
        }
    }
}
