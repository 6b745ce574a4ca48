// A plain stand-in for Unity's engine (UnityEngine), not Unity itself: the host's side of it. The host
// builds scenes, holds keys, clicks buttons and steps frames on a simulated clock, as Unity 4 runs them.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public static class Engine
    {
        internal class Routine
        {
            public IEnumerator steps;
            public int resumeFrame;
        }

        internal static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
        static readonly List<Routine> routines = new List<Routine>();
        internal static int frame;
        internal static string levelToLoad;

        // Seconds of one frame.
        public const float Step = 0.1f;
        // Builds the scene of that name (the host's part); Application.LoadLevel ends in it.
        public static Action<string> BuildScene;
        public static string Scene { get; private set; }
        public static bool Quit;
        // Held for the next frame only.
        public static readonly HashSet<KeyCode> Keys = new HashSet<KeyCode>();
        // The caption of the button clicked in the next frame.
        public static string Click;
        // Labels and button captions drawn in the last frame.
        public static readonly List<string> Drawn = new List<string>();
        public static readonly List<(Vector3 center, Color color)> Gizmos = new List<(Vector3, Color)>();
        // The scene's objects.
        public static readonly List<GameObject> Objects = new List<GameObject>();

        public static void LoadLevel(string name) {
            Objects.Clear();
            behaviours.Clear();
            routines.Clear();
            Scene = name;
            BuildScene(name);
        }

        // One frame: Start where it is due, every Update, the coroutines whose wait is over, every OnGUI.
        public static void Frame() {
            frame++;
            MonoBehaviour[] now = behaviours.ToArray();
            foreach (MonoBehaviour b in now) {
                if (!b.started && !b.destroyed) {
                    b.started = true;
                    b.Call("Start");
                }
            }
            foreach (MonoBehaviour b in now) {
                if (!b.destroyed) b.Call("Update");
            }
            foreach (Routine r in routines.ToArray()) {
                if (r.resumeFrame <= frame) Advance(r);
            }
            Drawn.Clear();
            foreach (MonoBehaviour b in now) {
                if (!b.destroyed) b.Call("OnGUI");
            }
            Keys.Clear();
            Click = null;
            if (levelToLoad != null) {
                string name = levelToLoad;
                levelToLoad = null;
                LoadLevel(name);
            }
        }

        public static void Run(float seconds) {
            for (int i = 0; i < Math.Round(seconds / Step) && !Quit; i++) Frame();
        }

        // Records the gizmos that every script draws, as the editor's scene view asks for them.
        public static void DrawGizmos() {
            Gizmos.Clear();
            foreach (MonoBehaviour b in behaviours) b.Call("OnDrawGizmos");
        }

        internal static void Advance(Routine r) {
            if (!r.steps.MoveNext()) {
                routines.Remove(r);
                return;
            }
            WaitForSeconds wait = r.steps.Current as WaitForSeconds;
            r.resumeFrame = frame + (wait == null ? 1 : Math.Max(1, (int)Math.Ceiling(wait.seconds / Step - 0.001)));
            if (!routines.Contains(r)) routines.Add(r);
        }
    }
}
