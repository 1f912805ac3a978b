// Stand-in for the Unity engine (UnityEngine), not Unity itself: plain 2D physics, sprites, particle
// systems, time, random numbers, keys fed by the host, and the folder that saves go to.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
    public enum ForceMode2D { Force, Impulse }

    public class Rigidbody2D : Component
    {
        public Vector2 velocity;

        // A force along the object's own rotation, with a mass of one.
        public void AddRelativeForce(Vector2 relativeForce, ForceMode2D mode = ForceMode2D.Force)
        {
            Vector2 force = transform.rotation * (Vector3)relativeForce;
            velocity += mode == ForceMode2D.Impulse ? force : force * Time.deltaTime;
        }
    }

    public class Collider2D : Behaviour { }

    public class CircleCollider2D : Collider2D
    {
        public float radius = 0.5f;
    }

    public class SpriteRenderer : Behaviour
    {
        public Sprite sprite;
        public bool flipX;
        public bool flipY;
        public Color color = Color.white;
    }

    public class Texture2D : Object
    {
        public int width, height;

        public Texture2D(int width, int height)
        {
            this.width = width;
            this.height = height;
        }
    }

    public class Sprite : Object
    {
        public Texture2D texture;
        public float pixelsPerUnit = 100f;
    }

    public class ParticleSystem : Component
    {
        public bool isEmitting = true;

        public EmissionModule emission => new EmissionModule { system = this };

        public struct EmissionModule
        {
            internal ParticleSystem system;

            public bool enabled
            {
                get { return system.isEmitting; }
                set { system.isEmitting = value; }
            }
        }
    }

    public static class Time
    {
        public static float timeScale = 1f;
        public static float fixedDeltaTime = 0.02f;
        public static int frameCount;

        // Every frame lasts fixedDeltaTime, scaled.
        public static float deltaTime => fixedDeltaTime * timeScale;
    }

    public static class Random
    {
        static System.Random random = new System.Random();

        public static void InitState(int seed)
        {
            random = new System.Random(seed);
        }

        public static int Range(int minInclusive, int maxExclusive) => minInclusive < maxExclusive ? random.Next(minInclusive, maxExclusive) : minInclusive;

        public static float Range(float minInclusive, float maxInclusive) => minInclusive + (float)random.NextDouble() * (maxInclusive - minInclusive);
    }

    public enum KeyCode { Space, N, UpArrow, LeftArrow, RightArrow }

    public static class Input
    {
        static HashSet<KeyCode> held = new HashSet<KeyCode>(), down = new HashSet<KeyCode>();

        public static bool GetKey(KeyCode key) => held.Contains(key);

        public static bool GetKeyDown(KeyCode key) => down.Contains(key);

        // Host side: a key held from the next frame on, until released.
        public static void Hold(KeyCode key)
        {
            if (held.Add(key)) down.Add(key);
        }

        public static void Release(KeyCode key) => held.Remove(key);

        internal static void EndFrame() => down.Clear();

        internal static void Reset()
        {
            held.Clear();
            down.Clear();
        }
    }

    public static class Application
    {
        // The host may point it elsewhere, as the tests do.
        public static string persistentDataPath = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), AppDomain.CurrentDomain.FriendlyName);
    }
}
