// Stand-in for Unity's math types (not Unity's code): only the members that the game's scripts
// and the console host call. System.Numerics does the arithmetic.
using N = System.Numerics;

namespace UnityEngine
{
    public struct Vector2
    {
        public float x, y;
        public Vector2(float x, float y) { this.x = x; this.y = y; }
        public static Vector2 operator -(Vector2 a, Vector2 b) { return new Vector2(a.x - b.x, a.y - b.y); }
        public static implicit operator Vector2(Vector3 v) { return new Vector2(v.x, v.y); }
    }

    public struct Vector3
    {
        public float x, y, z;
        public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }

        public static Vector3 zero { get { return new Vector3(0, 0, 0); } }
        public static Vector3 one { get { return new Vector3(1, 1, 1); } }
        public static Vector3 forward { get { return new Vector3(0, 0, 1); } }

        public float magnitude { get { return (float)System.Math.Sqrt(x * x + y * y + z * z); } }
        /// <summary>A (near) zero vector normalises to zero.</summary>
        public Vector3 normalized { get { float m = magnitude; return m > 1e-5f ? this / m : zero; } }

        public static Vector3 Normalize(Vector3 v) { return v.normalized; }
        public static float Distance(Vector3 a, Vector3 b) { return (a - b).magnitude; }
        public static float Dot(Vector3 a, Vector3 b) { return a.x * b.x + a.y * b.y + a.z * b.z; }

        public static Vector3 operator +(Vector3 a, Vector3 b) { return new Vector3(a.x + b.x, a.y + b.y, a.z + b.z); }
        public static Vector3 operator -(Vector3 a, Vector3 b) { return new Vector3(a.x - b.x, a.y - b.y, a.z - b.z); }
        public static Vector3 operator *(Vector3 a, float d) { return new Vector3(a.x * d, a.y * d, a.z * d); }
        public static Vector3 operator *(float d, Vector3 a) { return a * d; }
        public static Vector3 operator /(Vector3 a, float d) { return new Vector3(a.x / d, a.y / d, a.z / d); }

        internal N.Vector3 N { get { return new N.Vector3(x, y, z); } }
        internal static Vector3 From(N.Vector3 v) { return new Vector3(v.X, v.Y, v.Z); }
        /// <summary>
        /// Formats with the current culture, so a decimal comma can appear here, unlike Unity,
        /// which formats with the invariant culture.
        /// </summary>
        public override string ToString() { return string.Format("({0:F2}, {1:F2}, {2:F2})", x, y, z); }
    }

    public struct Quaternion
    {
        public float x, y, z, w;
        public Quaternion(float x, float y, float z, float w) { this.x = x; this.y = y; this.z = z; this.w = w; }

        public static Quaternion identity { get { return new Quaternion(0, 0, 0, 1); } }

        /// <summary>Unity's order: about z, then x, then y, in degrees.</summary>
        public static Quaternion Euler(float x, float y, float z)
        {
            return From(Axis(N.Vector3.UnitY, y) * Axis(N.Vector3.UnitX, x) * Axis(N.Vector3.UnitZ, z));
        }
        public static Quaternion Euler(Vector3 euler) { return Euler(euler.x, euler.y, euler.z); }

        /// <summary>The Euler angles of Euler(x, y, z), each in 0..360.</summary>
        public Vector3 eulerAngles
        {
            get
            {
                N.Matrix4x4 m = N.Matrix4x4.CreateFromQuaternion(N.Quaternion.Normalize(Q));
                // Numerics keeps row vectors, so M32 is row 1, column 2 of the column-vector matrix.
                float sx = System.Math.Clamp(-m.M32, -1f, 1f);
                float ex = (float)System.Math.Asin(sx), ey, ez = 0;
                if (System.Math.Abs(sx) < 0.9999f)
                {
                    ey = (float)System.Math.Atan2(m.M31, m.M33);
                    ez = (float)System.Math.Atan2(m.M12, m.M22);
                }
                else
                    ey = (float)System.Math.Atan2(-m.M13, m.M11);
                return new Vector3(Degrees(ex), Degrees(ey), Degrees(ez));
            }
        }

        /// <summary>t is clamped to 0..1 and the result normalised.</summary>
        public static Quaternion Lerp(Quaternion a, Quaternion b, float t)
        {
            return From(N.Quaternion.Lerp(a.Q, b.Q, Mathf.Clamp01(t)));
        }

        public static Quaternion Inverse(Quaternion q) { return From(N.Quaternion.Inverse(q.Q)); }
        public static Quaternion operator *(Quaternion a, Quaternion b) { return From(a.Q * b.Q); }
        public static Vector3 operator *(Quaternion q, Vector3 v) { return Vector3.From(N.Vector3.Transform(v.N, q.Q)); }

        N.Quaternion Q { get { return new N.Quaternion(x, y, z, w); } }
        static Quaternion From(N.Quaternion q) { return new Quaternion(q.X, q.Y, q.Z, q.W); }
        static N.Quaternion Axis(N.Vector3 axis, float degrees) { return N.Quaternion.CreateFromAxisAngle(axis, degrees * Mathf.Deg2Rad); }
        static float Degrees(float radians)
        {
            float d = (radians / Mathf.Deg2Rad) % 360f;
            return d < 0 ? d + 360f : d;
        }
    }

    public static class Mathf
    {
        public const float Deg2Rad = (float)(System.Math.PI / 180);
        public static float Abs(float f) { return System.Math.Abs(f); }
        public static float Clamp(float value, float min, float max) { return value < min ? min : value > max ? max : value; }
        public static float Clamp01(float value) { return Clamp(value, 0, 1); }
        public static float Lerp(float a, float b, float t) { return a + (b - a) * Clamp01(t); }
    }

    public struct Ray
    {
        public Vector3 origin, direction;
        public Ray(Vector3 origin, Vector3 direction) { this.origin = origin; this.direction = direction.normalized; }
    }

    public struct RaycastHit
    {
        public Transform transform;
        public float distance;
    }

    public static class Random
    {
        internal static System.Random Source = new System.Random();
        /// <summary>The maximum is left out; an empty range gives the minimum.</summary>
        public static int Range(int min, int max) { return max > min ? Source.Next(min, max) : min; }
    }
}
