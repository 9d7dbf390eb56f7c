// Stand-in for UnityEngine.Camera: a perspective camera on the fixed 1280x720 screen.
using System;

namespace UnityEngine
{
    public class Camera : Behaviour
    {
        [SerializeField]
        float m_FieldOfView = 60f;
        [SerializeField]
        float m_NearClipPlane = 0.3f;
        [SerializeField]
        float m_FarClipPlane = 1000f;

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

        public float nearClipPlane
        {
            get { return m_NearClipPlane; }
            set { m_NearClipPlane = value; }
        }

        public float farClipPlane
        {
            get { return m_FarClipPlane; }
            set { m_FarClipPlane = value; }
        }

        public float aspect
        {
            get { return (float)Screen.width / Screen.height; }
        }

        public int pixelWidth
        {
            get { return Screen.width; }
        }

        public int pixelHeight
        {
            get { return Screen.height; }
        }

        float TanHalfFov
        {
            get { return (float)Math.Tan(m_FieldOfView * 0.5f * Mathf.Deg2Rad); }
        }

        // x and y from 0 to 1 across the view, z the distance in front of the camera.
        public Vector3 WorldToViewportPoint(Vector3 position)
        {
            Vector3 v = Quaternion.Inverse(transform.rotation) * (position - transform.position);
            float h = v.z * TanHalfFov, w = h * aspect;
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
            Vector3 near = ViewPoint(position, m_NearClipPlane);
            return new Ray(transform.position + transform.rotation * near, transform.rotation * near);
        }

        Vector3 ViewPoint(Vector3 screen, float depth)
        {
            float h = depth * TanHalfFov, w = h * aspect;
            return new Vector3((screen.x / Screen.width * 2f - 1f) * w, (screen.y / Screen.height * 2f - 1f) * h, depth);
        }
    }
}
