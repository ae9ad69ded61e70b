// Plain stand-in of the Unity engine: math types (Vector2/3, Quaternion, Color, Rect, Matrix4x4, Plane, Ray, Mathf, Random).
using System;
using System.Globalization;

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

        public override string ToString() => string.Format(CultureInfo.InvariantCulture, "({0:F2}, {1:F2})", x, y);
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

        public static Vector3 zero => new Vector3(0, 0, 0);
        public static Vector3 one => new Vector3(1, 1, 1);
        public static Vector3 up => new Vector3(0, 1, 0);
        public static Vector3 down => new Vector3(0, -1, 0);

        /// <summary>
        /// Internal in this stub, so game code cannot use magnitude or normalized, while Unity's
        /// Vector3 exposes both publicly.
        /// </summary>
        internal float magnitude => (float)Math.Sqrt(x * x + y * y + z * z);

        internal Vector3 normalized => magnitude > 1e-5f ? this * (1 / magnitude) : zero;

        internal static Vector3 Scale(Vector3 a, Vector3 b) => new Vector3(a.x * b.x, a.y * b.y, a.z * b.z);

        internal static Vector3 Cross(Vector3 a, Vector3 b) =>
            new Vector3(a.y * b.z - a.z * b.y, a.z * b.x - a.x * b.z, a.x * b.y - a.y * b.x);

        internal static float Dot(Vector3 a, Vector3 b) => a.x * b.x + a.y * b.y + a.z * b.z;

        public static float Distance(Vector3 a, Vector3 b) => (a - b).magnitude;

        public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
        public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
        public static Vector3 operator -(Vector3 a) => new Vector3(-a.x, -a.y, -a.z);
        public static Vector3 operator *(Vector3 a, float d) => new Vector3(a.x * d, a.y * d, a.z * d);
        public static Vector3 operator *(float d, Vector3 a) => a * d;

        public override string ToString() => string.Format(CultureInfo.InvariantCulture, "({0:F2}, {1:F2}, {2:F2})", x, y, z);
    }

    public struct Quaternion
    {
        /// <summary>
        /// Components and constructor are internal in this stub, unlike Unity's Quaternion, whose
        /// x, y, z, w and four-float constructor are public.
        /// </summary>
        internal float x, y, z, w;

        internal Quaternion(float x, float y, float z, float w)
        {
            this.x = x;
            this.y = y;
            this.z = z;
            this.w = w;
        }

        public static Quaternion identity => new Quaternion(0, 0, 0, 1);

        internal static Quaternion AngleAxis(float angle, Vector3 axis)
        {
            var n = axis.normalized;
            var half = angle * (float)Math.PI / 360f;
            var s = (float)Math.Sin(half);
            return new Quaternion(n.x * s, n.y * s, n.z * s, (float)Math.Cos(half));
        }

        // Unity's order: z, then x, then y
        public static Quaternion Euler(float x, float y, float z) =>
            Mul(Mul(AngleAxis(y, Vector3.up), AngleAxis(x, new Vector3(1, 0, 0))), AngleAxis(z, new Vector3(0, 0, 1)));

        public static Quaternion Slerp(Quaternion a, Quaternion b, float t)
        {
            t = Math.Max(0f, Math.Min(1f, t));
            float dot = a.x * b.x + a.y * b.y + a.z * b.z + a.w * b.w;
            if (dot < 0)
            {
                b = new Quaternion(-b.x, -b.y, -b.z, -b.w);
                dot = -dot;
            }
            if (dot > 0.9995f)
            {
                var q = new Quaternion(a.x + (b.x - a.x) * t, a.y + (b.y - a.y) * t, a.z + (b.z - a.z) * t, a.w + (b.w - a.w) * t);
                var n = (float)Math.Sqrt(q.x * q.x + q.y * q.y + q.z * q.z + q.w * q.w);
                return new Quaternion(q.x / n, q.y / n, q.z / n, q.w / n);
            }
            var theta = Math.Acos(dot);
            var sa = (float)(Math.Sin((1 - t) * theta) / Math.Sin(theta));
            var sb = (float)(Math.Sin(t * theta) / Math.Sin(theta));
            return new Quaternion(a.x * sa + b.x * sb, a.y * sa + b.y * sb, a.z * sa + b.z * sb, a.w * sa + b.w * sb);
        }

        internal static Quaternion Inverse(Quaternion q) => new Quaternion(-q.x, -q.y, -q.z, q.w);

        internal static Quaternion LookRotation(Vector3 forward)
        {
            var f = forward.normalized;
            if (f.magnitude < 0.5f)
            {
                return identity;
            }
            var yaw = (float)(Math.Atan2(f.x, f.z) * 180 / Math.PI);
            var pitch = (float)(-Math.Asin(Math.Max(-1, Math.Min(1, f.y))) * 180 / Math.PI);
            return Euler(pitch, yaw, 0);
        }

        internal static Quaternion Mul(Quaternion a, Quaternion b) => new Quaternion(
            a.w * b.x + a.x * b.w + a.y * b.z - a.z * b.y,
            a.w * b.y + a.y * b.w + a.z * b.x - a.x * b.z,
            a.w * b.z + a.z * b.w + a.x * b.y - a.y * b.x,
            a.w * b.w - a.x * b.x - a.y * b.y - a.z * b.z);

        internal static Vector3 Rotate(Quaternion q, Vector3 v)
        {
            var u = new Vector3(q.x, q.y, q.z);
            var t = Vector3.Cross(u, v) * 2;
            return v + t * q.w + Vector3.Cross(u, t);
        }

        public override string ToString() => string.Format(CultureInfo.InvariantCulture, "({0:F5}, {1:F5}, {2:F5}, {3:F5})", x, y, z, w);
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

        public Color(float r, float g, float b) : this(r, g, b, 1)
        {
        }

        public static Color white => new Color(1, 1, 1, 1);

        /// <summary>
        /// Exact component-wise comparison in this stub; Unity's Color equality goes through
        /// Vector4 equality and so treats colors within a tiny epsilon as equal.
        /// </summary>
        public static bool operator ==(Color x, Color y) => x.r == y.r && x.g == y.g && x.b == y.b && x.a == y.a;
        public static bool operator !=(Color x, Color y) => !(x == y);

        public override bool Equals(object o) => o is Color c && c == this;
        public override int GetHashCode() => (r, g, b, a).GetHashCode();

        public override string ToString() => string.Format(CultureInfo.InvariantCulture, "RGBA({0:F3}, {1:F3}, {2:F3}, {3:F3})", r, g, b, a);
    }

    public struct Rect
    {
        /// <summary>
        /// This stub keeps x and y but gives no way to read them, and width and height are
        /// read-only, while Unity's Rect exposes x, y and position and lets width and height be
        /// set.
        /// </summary>
        private float _x, _y;

        public Rect(float x, float y, float width, float height)
        {
            _x = x;
            _y = y;
            this.width = width;
            this.height = height;
        }

        public float width { get; }
        public float height { get; }
    }

    /// <summary>
    /// Holds a position, rotation and scale in this stub, whereas Unity's Matrix4x4 stores sixteen
    /// matrix entries m00 to m33.
    /// </summary>
    public struct Matrix4x4
    {
        internal Vector3 position;
        internal Quaternion rotation;
        internal Vector3 scale;
    }

    /// <summary>
    /// There is no public constructor here, and the direction is normalized on each GetPoint call,
    /// whereas Unity's Ray constructor normalizes the direction once when the ray is built.
    /// </summary>
    public struct Ray
    {
        internal Vector3 origin;
        internal Vector3 direction;

        public Vector3 GetPoint(float distance) => origin + direction.normalized * distance;
    }

    public struct Plane
    {
        internal Vector3 normal;
        internal float distance;

        public bool Raycast(Ray ray, out float enter)
        {
            var dir = ray.direction.normalized;
            var den = Vector3.Dot(dir, normal);
            var num = -Vector3.Dot(ray.origin, normal) - distance;
            if (Math.Abs(den) < 1e-6f)
            {
                enter = 0;
                return false;
            }
            enter = num / den;
            return enter > 0;
        }
    }

    public static class Mathf
    {
        public const float Epsilon = float.Epsilon;

        public static float Sin(float f) => (float)Math.Sin(f);
        public static float Max(float a, float b) => a > b ? a : b;
        public static float Min(float a, float b) => a < b ? a : b;
        public static float Abs(float f) => Math.Abs(f);
        public static int FloorToInt(float f) => (int)Math.Floor(f);
        public static int CeilToInt(float f) => (int)Math.Ceiling(f);
        public static int RoundToInt(float f) => (int)Math.Round(f);
        public static float Log(float f) => (float)Math.Log(f);
    }

    public static class Random
    {
        private static readonly System.Random Rng = new System.Random();

        public static int Range(int minInclusive, int maxExclusive) =>
            maxExclusive > minInclusive ? Rng.Next(minInclusive, maxExclusive) : minInclusive;

        /// <summary>
        /// NextDouble never reaches 1, so max itself is never returned here, while Unity's float
        /// Random.Range includes max.
        /// </summary>
        public static float Range(float min, float max) => min + (float)Rng.NextDouble() * (max - min);
    }
}
