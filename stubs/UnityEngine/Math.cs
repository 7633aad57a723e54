// A plain stand-in of the Unity engine, not Unity itself: vectors and Mathf.
using System;
using System.Globalization;

namespace UnityEngine {

    public struct Vector2 {
        public float x, y;
        public Vector2(float x, float y) { this.x = x; this.y = y; }
    }

    /// <summary>
    /// Unlike Unity's, this has no == operator; Equals compares the three fields exactly.
    /// </summary>
    public struct Vector3 {
        public float x, y, z;
        public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }

        public float magnitude => (float)Math.Sqrt(x * x + y * y + z * z);

        public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
        public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);

        public override string ToString() => string.Format(CultureInfo.InvariantCulture, "({0:F1}, {1:F1}, {2:F1})", x, y, z);
    }

    public static class Mathf {
        // 1 for 0, as Unity gives.
        public static float Sign(float f) => f >= 0 ? 1f : -1f;
        public static int RoundToInt(float f) => (int)Math.Round(f);
    }
}
