using UnityEngine;
using Holoville.HOTween;

public sealed class BonusMagnet : SplineItem {
    protected override void OnTriggerEnter(Collider other)
    {
        //IEmpty - we do not need pick up this bonus via collider
    }

    /// <summary>
    /// Starts the shared spin when enabled and stops it when disabled.
    /// </summary>
    private void OnEnable()
    {
        ProceedOnPosition();
        StartBaseTween();
    }

    private void OnDisable()
    {
        StopBaseTween();
    }
}
