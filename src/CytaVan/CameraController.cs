/*
 * Places the camera on a transform anchor and tweens a wind particle effect. Awake points the
 * model's anchor at the view's ground position. Each LateUpdate then copies the anchor's pose into
 * this object, raised by the model's height. Other code can read or change the model and view
 * through the two properties.
 */
using Holoville.HOTween;
using UnityEngine;

namespace CytaVan
{
    public class CameraController : MonoBehaviour
    {
        [SerializeField] private CameraView _view;

        private CameraModel _model = new CameraModel();

        public CameraView View
        {
            get { return _view; }
        }

        public CameraModel Model
        {
            get { return _model; }
        }


        #region MonoBehaviour events

        /// <summary>
        /// Runs before LateUpdate, so the camera has an anchor from its first frame.
        /// </summary>
        private void Awake()
        {
            _model.CameraPosition = View.GroundPosition;
        }

        /// <summary>
        /// LateUpdate runs after every Update in the frame, so the camera follows the anchor's
        /// final pose for that frame. Example: anchor at (0,1,0) with height 2 puts the camera at
        /// (0,3,0).
        /// </summary>
        private void LateUpdate()
        {
            if (_model.CameraPosition != null)
            {
                transform.position = _model.CameraPosition.position + Vector3.up*_model.CameraHeight;
                transform.rotation = _model.CameraPosition.rotation;
            }
        }

        #endregion

        /// <summary>
        /// Tweens the wind effect's "emissionRate" to 500 or 0 over half a second instead of
        /// switching it at once.
        /// </summary>
        public void TurnWindEffect(bool on)
        {
            float emissionRate = on ? 500 : 0;
            var par = new TweenParms();
            par.Prop("emissionRate", emissionRate);
            HOTween.To(_view.WindEffect, 0.5f, par);
        }
    }
}
