/*
 * Holds scene references for the camera: animator, player camera, ground and fly anchors, and a
 * wind particle system. The two anchors can be left unassigned in the inspector. On first access
 * they are then looked up by tag, and the found transform is stored in the field. Later reads
 * return that stored transform without searching again.
 */
using UnityEngine;

namespace CytaVan
{
    public class CameraView : MonoBehaviour
    {
        [SerializeField] private Animator _cameraAnimator;
        [SerializeField] private PlayerCamera _playerCamera;
        [SerializeField] private Transform _groundPosition;
        [SerializeField] private Transform _flyPosition;

        [SerializeField] private ParticleSystem _windEffect;

        public Animator CameraAnimator
        {
            get { return _cameraAnimator; }
        }

        public PlayerCamera PlayerCamera
        {
            get { return _playerCamera; }
        }

        public Transform GroundPosition
        {
            get
            {
                // Only searches when nothing was assigned, and caches the result so later reads
                // skip the scene-wide tag search.
                if (_groundPosition == null)
                {
                    _groundPosition = GameObject.FindGameObjectWithTag("CameraGroundPosition").transform;
                }
                return _groundPosition; 
            }
        }

        public Transform FlyPosition
        {
            get 
            { 
                // Same lazy, cached lookup as GroundPosition, using the fly tag.
                if (_flyPosition == null)
                {
                    _flyPosition = GameObject.FindGameObjectWithTag("CameraFlyPosition").transform;
                }
                return _flyPosition;
            }
        }

        public ParticleSystem WindEffect
        {
            get { return _windEffect; }
        }
    }
}
