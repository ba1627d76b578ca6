/*
 * Drives a blinking rim highlight on a skinned mesh while the player is invulnerable. Start reads
 * the first material's "_HColor" as the default color and builds two HOTween tweens on this
 * component's own public fields: currentRimPower toward maxRimPower and currentRimColor toward
 * maxRimColor. Both are paused at once. Update plays them while the player is invulnerable and
 * copies currentRimColor into every material that has "_HColor"; otherwise it pauses them and
 * writes the default color back.
 */
using UnityEngine;
using Holoville.HOTween;

public class BlinkingBehaviour : MonoBehaviour
{
    [SerializeField]
    private AnimationCurve _blinkingAnimationCurve;
    [SerializeField]
    private float _iterationTime = 1.0f;
    [SerializeField]
    private int _loopsCount = -1;
    
    public Color currentRimColor;
    public Color maxRimColor;

    public float currentRimPower;
    public float maxRimPower;

    private Material[] _materials;

    private Color _defaultRimColor;
    private float _defaultRimPower;

    private void Start()
    {
        _materials = gameObject.GetComponent<SkinnedMeshRenderer>().materials;
        if (_materials == null || _materials.Length == 0)
        {
            return;
        }

        // Tweens are set up only when the first material has the property; without it, Update's
        // HOTween.Play finds nothing to start.
        if (_materials[0].HasProperty("_HColor"))
        {
            _defaultRimColor = _materials[0].GetColor("_HColor");
            // Update's else branch restores the default color whenever currentRimPower differs
            // from this value.
            _defaultRimPower = -1;
        
            // HOTween reaches currentRimPower and currentRimColor by name through reflection, so
            // renaming those fields breaks the tweens; a _loopsCount of -1 loops without end.
            var powerTweenParms = new TweenParms()
                .Prop("currentRimPower", maxRimPower)
                .Loops(_loopsCount)
                .Ease(_blinkingAnimationCurve);
		
            HOTween.To(this, _iterationTime, powerTweenParms);
		
            var colorTweenParms = new TweenParms()
                .Prop("currentRimColor", maxRimColor)
                .Loops(_loopsCount)
                .Ease(_blinkingAnimationCurve);
		
            HOTween.To(this, _iterationTime, colorTweenParms);
            // Pausing by target holds both tweens above until Update sees invulnerability.
            HOTween.Pause(this);
        }
    }

    private void Update()
    {
        if (CommonFacade.Instance == null)
        {
            return;    
        }

        if (CommonFacade.Instance.View.PlayerController.Model.IsInvulnerable)
        {
            // The material array is read again each frame, so changes to the renderer's materials
            // are picked up.
            _materials = gameObject.GetComponent<SkinnedMeshRenderer>().materials;
            if (_materials == null || _materials.Length == 0)
            {
                return;
            }
		
            if (!HOTween.IsTweening(this))
            {
                HOTween.Play(this);
            }
            foreach (var material in _materials)
            {
                if (material.HasProperty("_HColor"))
                {
                    // Alpha is forced to 1 whatever the tweened color's alpha is.
                    material.SetVector("_HColor",
                        new Vector4(currentRimColor.r, currentRimColor.g, currentRimColor.b, 1));
                }
            }
        }
        else
        {
            if (currentRimPower != _defaultRimPower)
            {
                HOTween.Pause(this);
                foreach (var material in _materials)
                    material.SetVector("_HColor", _defaultRimColor);
            }
        }
    }
}
