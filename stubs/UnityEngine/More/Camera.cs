// Stand-in for the Unity engine (UnityEngine): Camera. Draws nothing; keeps its settings and maps points
// between world, viewport and screen with a plain perspective (or orthographic) projection from its transform.
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>
    /// Only Skybox is defined here; Unity's CameraClearFlags also has SolidColor, Depth and
    /// Nothing.
    /// </summary>
    public enum CameraClearFlags { Skybox = 1 }

    public class Camera : Behaviour
    {
        public float fieldOfView = 60f;
        public float nearClipPlane = 0.3f;
        public float farClipPlane = 1000f;
        public CameraClearFlags clearFlags = CameraClearFlags.Skybox;
        public Color backgroundColor = new Color(0.19f, 0.3f, 0.47f, 0f);
        public bool orthographic;
        public float orthographicSize = 5f;

        // The first enabled camera tagged MainCamera, else the first enabled camera.
        public static Camera main
        {
            get
            {
                Camera[] cameras = allCameras;
                foreach (Camera c in cameras) if (c.CompareTag("MainCamera")) return c;
                // When no enabled camera is tagged MainCamera, this stub falls back to the first
                // enabled camera, while Unity's Camera.main gives null.
                return cameras.Length > 0 ? cameras[0] : null;
            }
        }

        public static Camera[] allCameras
        {
            get
            {
                List<Camera> list = new List<Camera>();
                foreach (Camera c in FindObjectsOfType<Camera>())
                {
                    if (c.enabled && c.gameObject.activeInHierarchy) list.Add(c);
                }
                return list.ToArray();
            }
        }

        public int pixelWidth { get { return Screen.width > 0 ? Screen.width : 1280; } }
        public int pixelHeight { get { return Screen.height > 0 ? Screen.height : 720; } }
        /// <summary>
        /// This is private and read-only here, always the pixel ratio (1280 by 720 when the screen
        /// size is zero); Unity's aspect is public and can be set.
        /// </summary>
        float aspect { get { return (float)pixelWidth / pixelHeight; } }

        public Vector3 WorldToViewportPoint(Vector3 position)
        {
            Vector3 local = Quaternion.Inverse(transform.rotation) * (position - transform.position);
            float halfHeight = HalfHeightAt(local.z);
            if (halfHeight == 0f) return new Vector3(0.5f, 0.5f, local.z);
            return new Vector3(0.5f + local.x / (2f * halfHeight * aspect), 0.5f + local.y / (2f * halfHeight), local.z);
        }

        public Vector3 ViewportToWorldPoint(Vector3 position)
        {
            float halfHeight = HalfHeightAt(position.z);
            Vector3 local = new Vector3((position.x - 0.5f) * 2f * halfHeight * aspect, (position.y - 0.5f) * 2f * halfHeight, position.z);
            return transform.position + transform.rotation * local;
        }

        public Vector3 WorldToScreenPoint(Vector3 position)
        {
            return ViewportToScreenPoint(WorldToViewportPoint(position));
        }

        /// <summary>
        /// ViewportToScreenPoint, ScreenToViewportPoint and ViewportPointToRay are private here but
        /// public in Unity.
        /// </summary>
        Vector3 ViewportToScreenPoint(Vector3 position)
        {
            return new Vector3(position.x * pixelWidth, position.y * pixelHeight, position.z);
        }

        Vector3 ScreenToViewportPoint(Vector3 position)
        {
            return new Vector3(position.x / pixelWidth, position.y / pixelHeight, position.z);
        }

        Ray ViewportPointToRay(Vector3 position)
        {
            Vector3 near = ViewportToWorldPoint(new Vector3(position.x, position.y, nearClipPlane));
            Vector3 far = ViewportToWorldPoint(new Vector3(position.x, position.y, farClipPlane));
            return new Ray(near, (far - near).normalized);
        }

        public Ray ScreenPointToRay(Vector3 position)
        {
            return ViewportPointToRay(ScreenToViewportPoint(position));
        }

        float HalfHeightAt(float depth)
        {
            return orthographic ? orthographicSize : Mathf.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad) * depth;
        }
    }
}
