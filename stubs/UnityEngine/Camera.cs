// Stand-in for UnityEngine: Camera, a perspective camera that turns screen points into rays; nothing is drawn.
using System.Collections.Generic;

namespace UnityEngine
{
    public class Camera : Behaviour
    {
        private static readonly List<Camera> cameras = new List<Camera>();

        public float fieldOfView = 60f;
        public float nearClipPlane = 0.3f;
        public float farClipPlane = 1000f;
        public float[] layerCullDistances = new float[32];

        public Camera()
        {
            cameras.Add(this);
        }

        /// <summary>
        /// Here any active, enabled camera qualifies, the first constructed winning, while Unity's
        /// main is the first enabled camera tagged MainCamera.
        /// </summary>
        public static Camera main
        {
            get
            {
                cameras.RemoveAll(c => c.destroyed);
                foreach (var c in cameras)
                {
                    if (c.isActiveAndEnabled)
                    {
                        return c;
                    }
                }
                return null;
            }
        }

        // The Unity 3 name of main.
        public static Camera mainCamera
        {
            get { return main; }
        }

        public Ray ScreenPointToRay(Vector3 position)
        {
            float tanHalf = (float)System.Math.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad);
            float aspect = (float)Screen.width / Screen.height;
            var local = new Vector3((2f * position.x / Screen.width - 1f) * tanHalf * aspect, (2f * position.y / Screen.height - 1f) * tanHalf, 1f);
            Quaternion rot = transform.rotation;
            return new Ray(transform.position + rot * (local * nearClipPlane), rot * local);
        }
    }

    public static class Screen
    {
        /// <summary>
        /// The size is fixed here, while Unity reports the real screen.
        /// </summary>
        public static int width { get; } = 1280;
        public static int height { get; } = 720;
    }
}
