// Stand-in for the Unity engine's Camera (UnityEngine).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    // A perspective camera that renders nothing; rays come from its transform and Screen's size.
    public class Camera : Behaviour
    {
        public float fieldOfView = 60f;
        public float nearClipPlane = 0.3f;
        public float farClipPlane = 1000f;

        private static readonly List<Camera> s_Cameras = new List<Camera>();

        public Camera()
        {
            s_Cameras.Add(this);
        }

        // The first enabled camera on an active object tagged "MainCamera".
        public static Camera main
        {
            get
            {
                s_Cameras.RemoveAll(c => c == null);
                foreach (Camera c in s_Cameras)
                {
                    if (c.isActiveAndEnabled && c.CompareTag("MainCamera"))
                    {
                        return c;
                    }
                }
                return null;
            }
        }

        public float aspect => Screen.height > 0 ? (float)Screen.width / Screen.height : 1f;

        // Viewport x and y run 0..1 from the bottom left; the ray starts on the near plane.
        public Ray ViewportPointToRay(Vector3 position)
        {
            float tanHalf = (float)Math.Tan(fieldOfView * 0.5f * Math.PI / 180.0);
            Transform t = transform;
            Vector3 dir = t.forward
                + t.right * ((position.x * 2f - 1f) * tanHalf * aspect)
                + t.up * ((position.y * 2f - 1f) * tanHalf);
            return new Ray(t.position + dir * nearClipPlane, dir);
        }

        public Ray ScreenPointToRay(Vector3 position)
        {
            return ViewportPointToRay(new Vector3(position.x / Screen.width, position.y / Screen.height, position.z));
        }
    }
}
