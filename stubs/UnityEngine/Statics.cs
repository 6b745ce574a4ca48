// A plain stand-in for Unity's engine (UnityEngine), not Unity itself: its values and static classes,
// with only the members that the scripts under src/, the iTween replacement and the host call.
using System;

namespace UnityEngine
{
    public struct Vector3
    {
        public float x, y, z;

        public Vector3(float x, float y, float z) {
            this.x = x; this.y = y; this.z = z;
        }

        public static Vector3 operator +(Vector3 a, Vector3 b) { return new Vector3(a.x + b.x, a.y + b.y, a.z + b.z); }
        public static Vector3 operator -(Vector3 a, Vector3 b) { return new Vector3(a.x - b.x, a.y - b.y, a.z - b.z); }
        public static Vector3 operator *(Vector3 a, float f) { return new Vector3(a.x * f, a.y * f, a.z * f); }

        public override string ToString() { return string.Format("({0:0.##}, {1:0.##}, {2:0.##})", x, y, z); }
    }

    public struct Color
    {
        public float r, g, b, a;

        public Color(float r, float g, float b, float a) {
            this.r = r; this.g = g; this.b = b; this.a = a;
        }

        public static Color red { get { return new Color(1, 0, 0, 1); } }
        public static Color yellow { get { return new Color(1, 0.92f, 0.016f, 1); } }
        public static Color green { get { return new Color(0, 1, 0, 1); } }
    }

    public struct Rect
    {
        /// <summary>
        /// All four arguments are ignored here, whereas Unity's Rect stores position and size.
        /// </summary>
        public Rect(float x, float y, float width, float height) { }
    }

    public class WaitForSeconds
    {
        internal readonly float seconds;

        public WaitForSeconds(float seconds) {
            this.seconds = seconds;
        }
    }

    public enum KeyCode { W, A, S, D, Space }

    public static class Input
    {
        public static bool GetKey(KeyCode key) { return Engine.Keys.Contains(key); }
    }

    public static class Time
    {
        /// <summary>
        /// Time here moves only with frames, at 0.1 s each, so 25 frames read 2.5; Unity's time
        /// follows real frame timings.
        /// </summary>
        public static float time { get { return (float)(Engine.frame * (double)Engine.Step); } }
        public static float deltaTime { get { return Engine.Step; } }
    }

    public static class Random
    {
        static System.Random source = new System.Random();

        public static int seed { set { source = new System.Random(value); } }
        public static float value { get { return (float)source.NextDouble(); } }
        public static int Range(int min, int max) { return source.Next(min, max); }
    }

    public static class Debug
    {
        public static void Log(object message) { Console.WriteLine(message); }
    }

    public static class Screen
    {
        public static bool showCursor { get; set; }
    }

    public static class Application
    {
        public static void LoadLevel(string name) { Engine.levelToLoad = name; }
        public static void Quit() { Engine.Quit = true; }
        public static void OpenURL(string url) { Console.WriteLine("open url: " + url); }
    }

    public static class Gizmos
    {
        public static Color color { get; set; }

        public static void DrawSphere(Vector3 center, float radius) {
            Engine.Gizmos.Add((center, color));
        }
    }

    public static class GUI
    {
        /// <summary>
        /// The position is ignored here. The button returns true in the frame whose Click equals
        /// its caption, where Unity needs a real click inside the rectangle.
        /// </summary>
        public static bool Button(Rect position, string text) { return GUILayout.Button(text); }
    }

    public static class GUILayout
    {
        public static void Label(string text) { Engine.Drawn.Add(text); }
        public static void BeginHorizontal() { }
        public static void EndHorizontal() { }

        public static bool Button(string text) {
            Engine.Drawn.Add("[" + text + "]");
            return Engine.Click == text;
        }
    }
}
