/*
 * Holds camera state as a plain object: the anchor transform to follow and a height offset, which
 * starts at 0.
 */
using UnityEngine;

namespace CytaVan
{
    public class CameraModel
    {
        private Transform _cameraPosition;
        private float _height;

        public Transform CameraPosition
        {
            get { return _cameraPosition; }
            set { _cameraPosition = value; }
        }

        public float CameraHeight
        {
            get { return _height; }
            set { _height = value; }
        }
    }
}
