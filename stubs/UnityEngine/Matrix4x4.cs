// Stand-in for UnityEngine.Matrix4x4, as far as transforms use it: translation-rotation-scale matrices, their product and inverse.
using System;

namespace UnityEngine
{
    [Serializable]
    public struct Matrix4x4
    {
        public float m00, m01, m02, m03;
        public float m10, m11, m12, m13;
        public float m20, m21, m22, m23;
        public float m30, m31, m32, m33;

        public static Matrix4x4 identity
        {
            get { return new Matrix4x4 { m00 = 1f, m11 = 1f, m22 = 1f, m33 = 1f }; }
        }

        public static Matrix4x4 TRS(Vector3 position, Quaternion rotation, Vector3 scale)
        {
            Vector3 x = rotation * new Vector3(scale.x, 0f, 0f), y = rotation * new Vector3(0f, scale.y, 0f), z = rotation * new Vector3(0f, 0f, scale.z);
            return new Matrix4x4
            {
                m00 = x.x, m01 = y.x, m02 = z.x, m03 = position.x,
                m10 = x.y, m11 = y.y, m12 = z.y, m13 = position.y,
                m20 = x.z, m21 = y.z, m22 = z.z, m23 = position.z,
                m33 = 1f
            };
        }

        public static Matrix4x4 operator *(Matrix4x4 a, Matrix4x4 b)
        {
            Matrix4x4 r = new Matrix4x4();
            for (int i = 0; i < 4; i++)
            {
                for (int j = 0; j < 4; j++)
                {
                    float sum = 0f;
                    for (int k = 0; k < 4; k++)
                    {
                        sum += a[i, k] * b[k, j];
                    }
                    r[i, j] = sum;
                }
            }
            return r;
        }

        public float this[int row, int column]
        {
            get
            {
                switch (row * 4 + column)
                {
                    case 0: return m00;
                    case 1: return m01;
                    case 2: return m02;
                    case 3: return m03;
                    case 4: return m10;
                    case 5: return m11;
                    case 6: return m12;
                    case 7: return m13;
                    case 8: return m20;
                    case 9: return m21;
                    case 10: return m22;
                    case 11: return m23;
                    case 12: return m30;
                    case 13: return m31;
                    case 14: return m32;
                    default: return m33;
                }
            }
            set
            {
                switch (row * 4 + column)
                {
                    case 0: m00 = value; break;
                    case 1: m01 = value; break;
                    case 2: m02 = value; break;
                    case 3: m03 = value; break;
                    case 4: m10 = value; break;
                    case 5: m11 = value; break;
                    case 6: m12 = value; break;
                    case 7: m13 = value; break;
                    case 8: m20 = value; break;
                    case 9: m21 = value; break;
                    case 10: m22 = value; break;
                    case 11: m23 = value; break;
                    case 12: m30 = value; break;
                    case 13: m31 = value; break;
                    case 14: m32 = value; break;
                    default: m33 = value; break;
                }
            }
        }

        // Of an affine matrix (as TRS gives): the 3x3 part inverted, then the translation.
        public Matrix4x4 inverse
        {
            get
            {
                float c00 = m11 * m22 - m12 * m21, c01 = m12 * m20 - m10 * m22, c02 = m10 * m21 - m11 * m20;
                float det = m00 * c00 + m01 * c01 + m02 * c02;
                if (det == 0f)
                {
                    return new Matrix4x4();
                }
                float d = 1f / det;
                Matrix4x4 r = new Matrix4x4
                {
                    m00 = c00 * d, m01 = (m02 * m21 - m01 * m22) * d, m02 = (m01 * m12 - m02 * m11) * d,
                    m10 = c01 * d, m11 = (m00 * m22 - m02 * m20) * d, m12 = (m02 * m10 - m00 * m12) * d,
                    m20 = c02 * d, m21 = (m01 * m20 - m00 * m21) * d, m22 = (m00 * m11 - m01 * m10) * d,
                    m33 = 1f
                };
                Vector3 t = r.MultiplyVector(new Vector3(m03, m13, m23));
                r.m03 = -t.x;
                r.m13 = -t.y;
                r.m23 = -t.z;
                return r;
            }
        }

        public Vector3 MultiplyPoint3x4(Vector3 p)
        {
            return MultiplyVector(p) + new Vector3(m03, m13, m23);
        }

        public Vector3 MultiplyVector(Vector3 v)
        {
            return new Vector3(m00 * v.x + m01 * v.y + m02 * v.z, m10 * v.x + m11 * v.y + m12 * v.z, m20 * v.x + m21 * v.y + m22 * v.z);
        }
    }
}
