/*
 * When enabled, makes a UISprite on the same object pixel-perfect; objects without one are left
 * alone.
 */
using UnityEngine;

namespace CytaVan.Utils {
    public class NGUIPixelPerfectUtil : MonoBehaviour {
        void OnEnable() {
            UISprite sprite = GetComponent<UISprite>();

            if (sprite != null) {
                sprite.MarkAsChanged();
                sprite.MakePixelPerfect();
            }
        }
    }
}
