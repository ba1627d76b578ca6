/*
 * At start, doubles the UILabel font size when QualityManager reports HD graphics, so 24 becomes
 * 48. A missing label logs an error.
 */
using UnityEngine;

using CytaVan;

public class HDFontSize : MonoBehaviour {
	void Start () {
        UILabel _label	= GetComponent<UILabel>();

        // fail checks
        if(_label == null) {
            Debug.LogError("Can't find UILabel on this gameobject...");
            return;
        }

        // do the magic
        if(QualityManager.IsHDGraphic()) {
            // For HD textures
            _label.fontSize		= _label.fontSize * 2;
        }
	}
}
