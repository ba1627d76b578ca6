/*
 * Holds a badge's label and background sprite; Label reads and writes the label text directly.
 */
using CytaVan.UI;
using UnityEngine;

namespace Mivezo.UI
{
    public class BadgeIconView : UIView
    {
        [SerializeField]
        TextMesh _label;

        [SerializeField]
        tk2dBaseSprite _background;

        public string Label
        {
            get { return _label.text;}

            set { _label.text = value; }
        }
    }
}
