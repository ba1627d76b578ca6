// Stand-in for DOTween's 2D Toolkit module (DG.Tweening): the color shortcut on tk2d sprites.
using UnityEngine;

namespace DG.Tweening
{
    public static class ShortcutExtensionsTk2d
    {
        public static Tweener DOColor(this tk2dBaseSprite target, Color endValue, float duration)
        {
            return new Tweener(target, duration, () =>
            {
                Color from = target.color;
                return p => target.color = Color.LerpUnclamped(from, endValue, p);
            });
        }
    }
}
