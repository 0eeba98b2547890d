// A plain stand-in for the Unity engine: its vectors, colours, random numbers and maths.
namespace UnityEngine
{
    public record struct Vector2(float x, float y);

    public struct Vector3
    {
        public float x;
        public float y;
        public float z;

        public Vector3(float x, float y, float z = 0)
        {
            this.x = x;
            this.y = y;
            this.z = z;
        }

        public static Vector3 operator +(Vector3 a, Vector3 b)
        {
            return new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
        }
    }

    public struct Quaternion
    {
        public static Quaternion identity => new Quaternion();
    }

    /// <summary>
    /// This Color has no alpha, unlike Unity's.
    /// </summary>
    public record struct Color(float r, float g, float b);

    public static class Random
    {
        private static readonly System.Random random = new System.Random();

        /// <summary>
        /// The upper bound is exclusive.
        /// </summary>
        public static int Range(int minInclusive, int maxExclusive)
        {
            return random.Next(minInclusive, maxExclusive);
        }

        /// <summary>
        /// Always below 1 here, while Unity's Random.value can return 1.
        /// </summary>
        public static float value => (float) random.NextDouble();
    }

    public static class Mathf
    {
        public static int Abs(int value)
        {
            return System.Math.Abs(value);
        }

        public static float Ceil(float value)
        {
            return (float) System.Math.Ceiling(value);
        }
    }
}
