// A stand-in of Unity's maths, time, logging, attributes and events, so that the scripts in src/ run
// here. Rotations are only ever about z, so a Quaternion holds just that angle.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public struct Vector2
    {
        public float x, y;

        public Vector2(float x, float y)
        {
            this.x = x;
            this.y = y;
        }

        public static Vector2 operator *(Vector2 v, float f) => new Vector2(v.x * f, v.y * f);
        public static implicit operator Vector2(Vector3 v) => new Vector2(v.x, v.y);
        public static implicit operator Vector3(Vector2 v) => new Vector3(v.x, v.y);
        public static float Distance(Vector2 a, Vector2 b) => MathF.Sqrt((a.x - b.x) * (a.x - b.x) + (a.y - b.y) * (a.y - b.y));
    }

    public struct Vector3
    {
        public float x, y, z;

        public Vector3(float x, float y, float z = 0f)
        {
            this.x = x;
            this.y = y;
            this.z = z;
        }

        public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);

        public Vector3 normalized
        {
            get
            {
                float length = MathF.Sqrt(x * x + y * y + z * z);
                return length < 1e-5f ? new Vector3() : new Vector3(x / length, y / length, z / length);
            }
        }
    }

    public struct Quaternion
    {
        internal float z;

        public static Quaternion identity => new Quaternion();
        public static Quaternion Euler(Vector3 euler) => new Quaternion { z = euler.z };

        // Turns by at most maxDegreesDelta, the short way round.
        public static Quaternion RotateTowards(Quaternion from, Quaternion to, float maxDegreesDelta)
        {
            float delta = ((to.z - from.z) % 360f + 540f) % 360f - 180f;
            // A negative maxDegreesDelta makes Math.Clamp throw, because its minimum then exceeds
            // its maximum, whereas Unity turns away from the target.
            return new Quaternion { z = from.z + Math.Clamp(delta, -maxDegreesDelta, maxDegreesDelta) };
        }
    }

    public struct Color
    {
        public float r, g, b, a;

        public Color(float r, float g, float b, float a)
        {
            this.r = r;
            this.g = g;
            this.b = b;
            this.a = a;
        }
    }

    public struct LayerMask
    {
        int value;

        public static implicit operator int(LayerMask mask) => mask.value;
        public static implicit operator LayerMask(int value) => new LayerMask { value = value };
    }

    public static class Mathf
    {
        public const float Rad2Deg = 180f / MathF.PI;
        public static float Atan2(float y, float x) => MathF.Atan2(y, x);
        public static float Pow(float f, float p) => MathF.Pow(f, p);
        public static int RoundToInt(float f) => (int)MathF.Round(f);
    }

    public static class Time
    {
        /// <summary>
        /// Always one loop frame, 0.02 s; in Unity it is the varying time since the last frame.
        /// </summary>
        public static float deltaTime => Engine.Step;
    }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);
    }

    public class WaitForSeconds
    {
        internal readonly float seconds;

        public WaitForSeconds(float seconds) => this.seconds = seconds;
    }

    public class HeaderAttribute : Attribute
    {
        public HeaderAttribute(string header)
        {
        }
    }

    public class SerializeField : Attribute
    {
    }
}

namespace UnityEngine.Events
{
    public delegate void UnityAction();

    public class UnityEvent
    {
        readonly List<UnityAction> calls = new List<UnityAction>();

        public void AddListener(UnityAction call) => calls.Add(call);

        public void Invoke()
        {
            foreach (var call in calls.ToArray())
            {
                call();
            }
        }
    }
}
