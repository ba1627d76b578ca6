/*
 * Popup for a wrong promo code; its OK button destroys it.
 */
using UnityEngine;

public class StoreWrongPromoCode : MonoBehaviour {

    public void OnBtnOkClick()
    {
        Destroy(gameObject);
    }
}
