using UnityEngine;

public sealed class BonusShield : SplineItem {
    protected override void OnTriggerEnter(Collider other)
    {
        //IEmpty - we do not need pick up this bonus via collider
    }

    /// <summary>
    /// Only places the item for ground or flight; it has no tween.
    /// </summary>
    private void OnEnable()
    {
        ProceedOnPosition();
    }
}
