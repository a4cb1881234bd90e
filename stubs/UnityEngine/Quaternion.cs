// Stand-in for Unity's UnityEngine.Quaternion.
using System.Globalization;

namespace UnityEngine
{
    public struct Quaternion
    {
        public float x;
        public float y;
        public float z;
        public float w;

        public Quaternion(float x, float y, float z, float w) { this.x = x; this.y = y; this.z = z; this.w = w; }

        public static Quaternion identity { get { return new Quaternion(0f, 0f, 0f, 1f); } }

        public Quaternion normalized
        {
            get
            {
                float m = Mathf.Sqrt(Dot(this, this));
                return m < Mathf.Epsilon ? identity : new Quaternion(x / m, y / m, z / m, w / m);
            }
        }

        /// <summary>Angles in degrees, each in [0,360); rotation applied Z, then X, then Y.</summary>
        public Vector3 eulerAngles
        {
            get
            {
                float m02 = 2f * (x * z + w * y), m22 = 1f - 2f * (x * x + y * y);
                float m10 = 2f * (x * y + w * z), m11 = 1f - 2f * (x * x + z * z), m12 = 2f * (y * z - w * x);
                float cx = Mathf.Sqrt(m10 * m10 + m11 * m11), ex = Mathf.Atan2(-m12, cx), ey, ez;
                if (cx > 0.001f)
                {
                    ey = Mathf.Atan2(m02, m22);
                    ez = Mathf.Atan2(m10, m11);
                }
                else
                {
                    float m00 = 1f - 2f * (y * y + z * z), m20 = 2f * (x * z - w * y);
                    ey = Mathf.Atan2(-m20, m00);
                    ez = 0f;
                }
                return new Vector3(Wrap(ex * Mathf.Rad2Deg), Wrap(ey * Mathf.Rad2Deg), Wrap(ez * Mathf.Rad2Deg));
            }
        }

        static float Wrap(float angle)
        {
            angle %= 360f;
            if (angle < 0f) angle += 360f;
            return angle >= 360f ? 0f : angle;
        }

        public static Quaternion Euler(float x, float y, float z)
        {
            return AngleAxis(y, Vector3.up) * AngleAxis(x, Vector3.right) * AngleAxis(z, Vector3.forward);
        }

        public static Quaternion Euler(Vector3 euler) { return Euler(euler.x, euler.y, euler.z); }

        public static Quaternion AngleAxis(float angle, Vector3 axis)
        {
            axis.Normalize();
            float half = angle * Mathf.Deg2Rad * 0.5f, s = Mathf.Sin(half);
            return new Quaternion(axis.x * s, axis.y * s, axis.z * s, Mathf.Cos(half));
        }

        public static Quaternion Inverse(Quaternion q)
        {
            float n = Dot(q, q);
            return new Quaternion(-q.x / n, -q.y / n, -q.z / n, q.w / n);
        }

        public static Quaternion LookRotation(Vector3 forward) { return LookRotation(forward, Vector3.up); }

        /// <summary>+Z aims at forward, +Y as near to upwards as it can.</summary>
        public static Quaternion LookRotation(Vector3 forward, Vector3 upwards)
        {
            Vector3 f = forward.normalized;
            // A zero forward returns identity here without a message, while Unity also logs "Look
            // rotation viewing vector is zero" before returning identity.
            if (f == Vector3.zero) return identity;
            Vector3 r = Vector3.Cross(upwards, f);
            if (r.sqrMagnitude < 1E-10f)
            {
                Vector3 axis = Vector3.Cross(Vector3.forward, f);
                if (axis.sqrMagnitude < 1E-10f) return f.z > 0f ? identity : new Quaternion(0f, 1f, 0f, 0f);
                return AngleAxis(Vector3.Angle(Vector3.forward, f), axis);
            }
            r.Normalize();
            Vector3 u = Vector3.Cross(f, r);
            float m00 = r.x, m01 = u.x, m02 = f.x, m10 = r.y, m11 = u.y, m12 = f.y, m20 = r.z, m21 = u.z, m22 = f.z;
            float trace = m00 + m11 + m22, s;
            if (trace > 0f)
            {
                s = Mathf.Sqrt(trace + 1f) * 2f;
                return new Quaternion((m21 - m12) / s, (m02 - m20) / s, (m10 - m01) / s, 0.25f * s);
            }
            if (m00 > m11 && m00 > m22)
            {
                s = Mathf.Sqrt(1f + m00 - m11 - m22) * 2f;
                return new Quaternion(0.25f * s, (m01 + m10) / s, (m02 + m20) / s, (m21 - m12) / s);
            }
            if (m11 > m22)
            {
                s = Mathf.Sqrt(1f + m11 - m00 - m22) * 2f;
                return new Quaternion((m01 + m10) / s, 0.25f * s, (m12 + m21) / s, (m02 - m20) / s);
            }
            s = Mathf.Sqrt(1f + m22 - m00 - m11) * 2f;
            return new Quaternion((m02 + m20) / s, (m12 + m21) / s, 0.25f * s, (m10 - m01) / s);
        }

        public static float Dot(Quaternion a, Quaternion b) { return a.x * b.x + a.y * b.y + a.z * b.z + a.w * b.w; }

        public static Quaternion Slerp(Quaternion a, Quaternion b, float t)
        {
            t = Mathf.Clamp01(t);
            float cos = Dot(a, b);
            if (cos < 0f)
            {
                cos = -cos;
                b = new Quaternion(-b.x, -b.y, -b.z, -b.w);
            }
            float ka, kb;
            if (cos > 0.9995f)
            {
                ka = 1f - t;
                kb = t;
            }
            else
            {
                float theta = Mathf.Acos(cos), sin = Mathf.Sin(theta);
                ka = Mathf.Sin((1f - t) * theta) / sin;
                kb = Mathf.Sin(t * theta) / sin;
            }
            return new Quaternion(a.x * ka + b.x * kb, a.y * ka + b.y * kb, a.z * ka + b.z * kb, a.w * ka + b.w * kb).normalized;
        }

        public static Quaternion operator *(Quaternion a, Quaternion b)
        {
            return new Quaternion(
                a.w * b.x + a.x * b.w + a.y * b.z - a.z * b.y,
                a.w * b.y + a.y * b.w + a.z * b.x - a.x * b.z,
                a.w * b.z + a.z * b.w + a.x * b.y - a.y * b.x,
                a.w * b.w - a.x * b.x - a.y * b.y - a.z * b.z);
        }

        public static Vector3 operator *(Quaternion rotation, Vector3 point)
        {
            Vector3 q = new Vector3(rotation.x, rotation.y, rotation.z);
            Vector3 t = 2f * Vector3.Cross(q, point);
            return point + rotation.w * t + Vector3.Cross(q, t);
        }

        /// <summary>
        /// This compares the four components exactly, so rotations that differ by rounding, or q
        /// and its negation, count as unequal; Unity's operator == instead tests whether the dot
        /// product is within a small epsilon of 1.
        /// </summary>
        public static bool operator ==(Quaternion lhs, Quaternion rhs) { return lhs.x == rhs.x && lhs.y == rhs.y && lhs.z == rhs.z && lhs.w == rhs.w; }
        public static bool operator !=(Quaternion lhs, Quaternion rhs) { return !(lhs == rhs); }

        public override bool Equals(object other)
        {
            if (!(other is Quaternion)) return false;
            Quaternion q = (Quaternion)other;
            return x.Equals(q.x) && y.Equals(q.y) && z.Equals(q.z) && w.Equals(q.w);
        }

        public override int GetHashCode() { return (x, y, z, w).GetHashCode(); }

        public override string ToString()
        {
            return string.Format(CultureInfo.InvariantCulture, "({0:F1}, {1:F1}, {2:F1}, {3:F1})", x, y, z, w);
        }
    }
}
