/*
 * Shows a tab icon as selected or normal. A bool model switches the toggle button and swaps the
 * label and shadow colors between the authored normal colors and the serialized selected ones.
 * Models that are not bool are ignored.
 */
using CytaVan.UI;
using CytaVan.Core;
using BloomixQuest.App;
using UnityEngine;

namespace BloomixQuest.UI
{
    public class TabIconView : UIView
    {
        [SerializeField]
        tk2dUIToggleButton _toggleButton;

        [SerializeField]
        TextMesh _label;

        [SerializeField]
        TextMesh _shadowLabel;

        /// <summary>
        /// These are captured in Awake from the label's authored colors, so they must be read
        /// before any model is applied.
        /// </summary>
        Color _normalLabelColor;
        Color _normalShadowLabelColor;

        /// <summary>
        /// These are the default selected colors; the inspector can override them.
        /// </summary>
        [SerializeField]
        Color _selectedLabelColor = new Color32(255, 244, 201, 255);

        [SerializeField]
        Color _selectedShadowLabelColor = new Color32(161, 93, 120, 255);

        void Awake()
        {
            if (_toggleButton != null)
            {
                // The toggle starts off so the tab looks unselected until a model arrives.
                _toggleButton.IsOn = false;
            }

            if (_label != null)
            {
                _normalLabelColor = _label.color;

                // The shadow color is captured, and later changed, only when the main label is
                // also assigned.
                if (_shadowLabel != null)
                {
                    _normalShadowLabelColor = _shadowLabel.color;
                }
            }
        }

        protected override void OnApplyModel(object model)
        {
            if (model is bool)
            {
                bool isActive = (bool)model;

                if (_toggleButton != null)
                {
                    _toggleButton.IsOn = isActive;
                }

                if (isActive)
                {
                    if (_label != null)
                    {
                        _label.color = _selectedLabelColor;

                        if (_shadowLabel != null)
                        {
                            _shadowLabel.color = _selectedShadowLabelColor;
                        }
                    }
                }
                else
                {
                    if (_label != null)
                    {
                        _label.color = _normalLabelColor;

                        if (_shadowLabel != null)
                        {
                            _shadowLabel.color = _normalShadowLabelColor;
                        }
                    }
                }

            }
        }
    }
}
