// Stand-in for UnityEngine.Camera: a perspective camera on the fixed 1280x720 screen.
using System;

namespace UnityEngine
{
    public class Camera : Behaviour
    {
        const float c_NearClipPlane = 0.3f;

        [SerializeField]
        float m_FieldOfView = 60f;

        // The first enabled camera tagged MainCamera on an active object.
        public static Camera main
        {
            get
            {
                foreach (Camera camera in Runtime.Live<Camera>())
                {
                    if (camera.enabled && camera.CompareTag("MainCamera"))
                    {
                        return camera;
                    }
                }
                return null;
            }
        }

        // Vertical, in degrees.
        public float fieldOfView
        {
            get { return m_FieldOfView; }
            set { m_FieldOfView = value; }
        }

        float TanHalfFov
        {
            get { return (float)Math.Tan(m_FieldOfView * 0.5f * Mathf.Deg2Rad); }
        }

        static float Aspect
        {
            get { return (float)Screen.width / Screen.height; }
        }

        // x and y from 0 to 1 across the view, z the distance in front of the camera.
        public Vector3 WorldToViewportPoint(Vector3 position)
        {
            Vector3 v = Quaternion.Inverse(transform.rotation) * (position - transform.position);
            float h = v.z * TanHalfFov, w = h * Aspect;
            return new Vector3(0.5f + 0.5f * v.x / w, 0.5f + 0.5f * v.y / h, v.z);
        }

        // z is the distance in front of the camera.
        public Vector3 ScreenToWorldPoint(Vector3 position)
        {
            return transform.position + transform.rotation * ViewPoint(position, position.z);
        }

        // From the near plane through the screen point.
        public Ray ScreenPointToRay(Vector3 position)
        {
            Vector3 near = ViewPoint(position, c_NearClipPlane);
            return new Ray(transform.position + transform.rotation * near, transform.rotation * near);
        }

        Vector3 ViewPoint(Vector3 screen, float depth)
        {
            float h = depth * TanHalfFov, w = h * Aspect;
            return new Vector3((screen.x / Screen.width * 2f - 1f) * w, (screen.y / Screen.height * 2f - 1f) * h, depth);
        }
    }
}
