// Stand-in for the Unity engine's small services: Random, Time, Input, and the art types (Renderer,
// Material, Shader, Texture, Sprite), which keep names only: nothing is drawn here.
using System.Collections.Generic;

namespace UnityEngine
{
    public static class Random
    {
        internal static System.Random s_Random = new System.Random();

        public static void InitState(int seed)
        {
            s_Random = new System.Random(seed);
        }

        public static int Range(int min, int max)
        {
            return max <= min ? min : s_Random.Next(min, max);
        }

        public static float Range(float min, float max)
        {
            // Unity's float Range can return max; this cannot, since NextDouble stays below 1.
            return min + (float)s_Random.NextDouble() * (max - min);
        }
    }

    public static class Time
    {
        internal static double s_Time;

        public static float time => (float)s_Time;
        public static float deltaTime { get; internal set; }
    }

    public enum KeyCode
    {
        None,
        Escape,
        Space,
        Return,
    }

    public static class Input
    {
        internal static bool s_Mouse;
        internal static readonly HashSet<KeyCode> s_Keys = new HashSet<KeyCode>();

        public static bool GetMouseButtonDown(int button)
        {
            return button == 0 && s_Mouse;
        }

        public static bool GetKeyDown(KeyCode key)
        {
            return s_Keys.Contains(key);
        }
    }

    public class Texture : Object
    {
    }

    public class Sprite : Object
    {
    }

    public class Shader
    {
        public string name;

        public static Shader Find(string name)
        {
            // Unknown names still give a Shader here; Unity returns null.
            return new Shader { name = name };
        }
    }

    public class Material : Object
    {
        public Shader shader;
        public Texture mainTexture;

        public Material(Shader shader)
        {
            this.shader = shader;
        }

        public void SetTexture(string property, Texture texture)
        {
            // Ignores property, unlike Unity, which sets the named one.
            mainTexture = texture;
        }
    }

    public class Renderer : Component
    {
        public Material[] materials = { new Material(Shader.Find("Standard")) };
    }
}
