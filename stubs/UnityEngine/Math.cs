// Stands in for the Unity engine's math types (UnityEngine): only the members src/ calls, with real math.
using System;

namespace UnityEngine
{
    public struct Vector2
    {
        public float x;
        public float y;

        public Vector2(float x, float y)
        {
            this.x = x;
            this.y = y;
        }

        public static implicit operator Vector2(Vector3 v) => new Vector2(v.x, v.y);
    }

    public struct Vector3
    {
        public float x;
        public float y;
        public float z;

        public Vector3(float x, float y, float z)
        {
            this.x = x;
            this.y = y;
            this.z = z;
        }

        public Vector3(float x, float y) : this(x, y, 0f) { }

        public static Vector3 zero => new Vector3(0f, 0f, 0f);
        public static Vector3 up => new Vector3(0f, 1f, 0f);
        public static Vector3 down => new Vector3(0f, -1f, 0f);

        public float magnitude => (float)Math.Sqrt(x * x + y * y + z * z);

        public static float Distance(Vector3 a, Vector3 b) => (a - b).magnitude;

        public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
    }

    public struct Quaternion
    {
        public float x;
        public float y;
        public float z;
        public float w;

        public Quaternion(float x, float y, float z, float w)
        {
            this.x = x;
            this.y = y;
            this.z = z;
            this.w = w;
        }

        public static Quaternion identity => new Quaternion(0f, 0f, 0f, 1f);

        /// <summary>The shortest rotation that turns fromDirection onto toDirection; identity for a zero vector.</summary>
        public static Quaternion FromToRotation(Vector3 fromDirection, Vector3 toDirection)
        {
            float lengths = fromDirection.magnitude * toDirection.magnitude;
            if (lengths == 0f)
            {
                return identity;
            }
            float dot = (fromDirection.x * toDirection.x + fromDirection.y * toDirection.y + fromDirection.z * toDirection.z) / lengths;
            var axis = new Vector3(
                fromDirection.y * toDirection.z - fromDirection.z * toDirection.y,
                fromDirection.z * toDirection.x - fromDirection.x * toDirection.z,
                fromDirection.x * toDirection.y - fromDirection.y * toDirection.x);
            if (axis.magnitude < 1e-6f * lengths)
            {
                if (0f < dot)
                {
                    return identity;
                }
                // Opposite directions: half a turn about any axis normal to fromDirection.
                axis = Math.Abs(fromDirection.x) < Math.Abs(fromDirection.z)
                    ? new Vector3(0f, -fromDirection.z, fromDirection.y)
                    : new Vector3(-fromDirection.y, fromDirection.x, 0f);
            }
            return AngleAxis((float)Math.Acos(Math.Clamp(dot, -1f, 1f)), axis);
        }

        /// <summary>
        /// Euler is internal and takes only a Vector3 here; Unity's Quaternion.Euler is public and
        /// also has an overload taking three floats.
        /// </summary>
        internal static Quaternion Euler(Vector3 degrees)
        {
            // Unity applies z, then x, then y.
            var qx = AngleAxis(degrees.x * Mathf.PI / 180f, new Vector3(1f, 0f, 0f));
            var qy = AngleAxis(degrees.y * Mathf.PI / 180f, new Vector3(0f, 1f, 0f));
            var qz = AngleAxis(degrees.z * Mathf.PI / 180f, new Vector3(0f, 0f, 1f));
            return Multiply(Multiply(qy, qx), qz);
        }

        internal static Quaternion Multiply(Quaternion a, Quaternion b)
        {
            return new Quaternion(
                a.w * b.x + a.x * b.w + a.y * b.z - a.z * b.y,
                a.w * b.y - a.x * b.z + a.y * b.w + a.z * b.x,
                a.w * b.z + a.x * b.y - a.y * b.x + a.z * b.w,
                a.w * b.w - a.x * b.x - a.y * b.y - a.z * b.z);
        }

        private static Quaternion AngleAxis(float radians, Vector3 axis)
        {
            float length = axis.magnitude;
            float s = (float)Math.Sin(radians / 2) / length;
            return new Quaternion(axis.x * s, axis.y * s, axis.z * s, (float)Math.Cos(radians / 2));
        }
    }

    public static class Mathf
    {
        public const float PI = (float)Math.PI;

        public static float Abs(float f) => Math.Abs(f);
        public static float Sin(float f) => (float)Math.Sin(f);
        public static float Cos(float f) => (float)Math.Cos(f);
        public static float Atan2(float y, float x) => (float)Math.Atan2(y, x);
    }

    public struct Color
    {
        public float r;
        public float g;
        public float b;
        public float a;

        public Color(float r, float g, float b, float a)
        {
            this.r = r;
            this.g = g;
            this.b = b;
            this.a = a;
        }

        public static Color white => new Color(1f, 1f, 1f, 1f);
        public static Color red => new Color(1f, 0f, 0f, 1f);
        public static Color gray => new Color(0.5f, 0.5f, 0.5f, 1f);
    }

    public struct Bounds
    {
        public Vector3 size;

        internal Bounds(Vector3 size)
        {
            this.size = size;
        }
    }

    public static class Random
    {
        /// <summary>
        /// Random.value here comes from NextSingle, which never returns 1, while Unity's
        /// Random.value can return both 0 and 1.
        /// </summary>
        private static readonly System.Random generator = new System.Random();

        /// <summary>A number from 0 to 1.</summary>
        public static float value => generator.NextSingle();
    }
}
