// Stand-in for UnityEngine.Matrix4x4 as transforms and mesh combining use it: affine matrices, their product and inverse.
using System;

namespace UnityEngine
{
    [Serializable]
    public struct Matrix4x4
    {
        // The images of the x, y and z axes, and the translation.
        Vector3 m_X, m_Y, m_Z, m_T;

        public static Matrix4x4 identity
        {
            get { return new Matrix4x4 { m_X = Vector3.right, m_Y = Vector3.up, m_Z = Vector3.forward }; }
        }

        public static Matrix4x4 TRS(Vector3 position, Quaternion rotation, Vector3 scale)
        {
            return new Matrix4x4 { m_X = rotation * new Vector3(scale.x, 0f, 0f), m_Y = rotation * new Vector3(0f, scale.y, 0f), m_Z = rotation * new Vector3(0f, 0f, scale.z), m_T = position };
        }

        public static Matrix4x4 operator *(Matrix4x4 a, Matrix4x4 b)
        {
            return new Matrix4x4 { m_X = a.MultiplyVector(b.m_X), m_Y = a.MultiplyVector(b.m_Y), m_Z = a.MultiplyVector(b.m_Z), m_T = a.MultiplyPoint3x4(b.m_T) };
        }

        // The rows of the inverse of the 3x3 part are the cross products of its columns over the determinant.
        public Matrix4x4 inverse
        {
            get
            {
                Vector3 r0 = Vector3.Cross(m_Y, m_Z), r1 = Vector3.Cross(m_Z, m_X), r2 = Vector3.Cross(m_X, m_Y);
                float det = Vector3.Dot(m_X, r0);
                if (det == 0f)
                {
                    return new Matrix4x4();
                }
                r0 /= det;
                r1 /= det;
                r2 /= det;
                Matrix4x4 inv = new Matrix4x4 { m_X = new Vector3(r0.x, r1.x, r2.x), m_Y = new Vector3(r0.y, r1.y, r2.y), m_Z = new Vector3(r0.z, r1.z, r2.z) };
                inv.m_T = -inv.MultiplyVector(m_T);
                return inv;
            }
        }

        public Vector3 MultiplyPoint3x4(Vector3 point)
        {
            return MultiplyVector(point) + m_T;
        }

        public Vector3 MultiplyVector(Vector3 vector)
        {
            return m_X * vector.x + m_Y * vector.y + m_Z * vector.z;
        }
    }
}
