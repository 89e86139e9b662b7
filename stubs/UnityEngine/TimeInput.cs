// Part of the stand-in for the Unity engine: Time (advanced by the host's frames) and Input (set by the host per frame).
using System.Collections.Generic;

namespace UnityEngine
{
    public static class Time
    {
        static double clock, fixedClock, realClock, levelLoadClock;
        /// <summary>
        /// Read-only and fixed at 0.02 in this stub, while Unity's fixedDeltaTime is settable, with
        /// 0.02 as its default.
        /// </summary>
        static float timeScale_ = 1, deltaTime_, unscaledDeltaTime_;
        static int frameCount_;
        static bool inFixedStep;

        internal static double timeDouble => inFixedStep ? fixedClock : clock;
        internal static double fixedTimeDouble => fixedClock;

        public static float deltaTime => inFixedStep ? fixedDeltaTime : deltaTime_;
        public static float unscaledDeltaTime => unscaledDeltaTime_;
        public static float timeSinceLevelLoad => (float)(timeDouble - levelLoadClock);
        public static float realtimeSinceStartup => (float)realClock;
        public static int frameCount => frameCount_;

        public static float timeScale { get => timeScale_; set => timeScale_ = value; }

        public static float fixedDeltaTime => 0.02f;

        internal static void BeginFrame(float realSeconds)
        {
            frameCount_++;
            unscaledDeltaTime_ = realSeconds;
            deltaTime_ = realSeconds * timeScale_;
            clock += deltaTime_;
            realClock += realSeconds;
        }

        internal static void BeginFixedStep() { fixedClock += fixedDeltaTime; inFixedStep = true; }
        internal static void EndFixedStep() => inFixedStep = false;
        internal static void LevelLoaded() => levelLoadClock = clock;

        internal static void Reset()
        {
            clock = fixedClock = realClock = levelLoadClock = 0;
            timeScale_ = 1; deltaTime_ = unscaledDeltaTime_ = 0;
            frameCount_ = 0;
            inFixedStep = false;
        }
    }

    public enum KeyCode { R }

    public enum TouchPhase { Moved }

    public struct Touch
    {
        public Vector2 position { get; set; }
        public Vector2 deltaPosition { get; set; }
        public TouchPhase phase { get; set; }
    }

    public static class Input
    {
        static Vector3 mouse;
        static bool mouseHeld, mouseHeldBefore;
        static readonly HashSet<KeyCode> keys = new HashSet<KeyCode>(), keysBefore = new HashSet<KeyCode>();
        static readonly HashSet<string> buttons = new HashSet<string>(), buttonsBefore = new HashSet<string>();
        static Touch[] touches = new Touch[0];

        public static Vector3 mousePosition => mouse;
        /// <summary>
        /// Only the left button (0) is modelled: any other index gives false here, while Unity also
        /// reports the right (1) and middle (2) buttons.
        /// </summary>
        public static bool GetMouseButton(int button) => button == 0 && mouseHeld;
        public static bool GetMouseButtonDown(int button) => button == 0 && mouseHeld && !mouseHeldBefore;
        public static bool GetKeyDown(KeyCode key) => keys.Contains(key) && !keysBefore.Contains(key);
        /// <summary>
        /// Any name is accepted here, and one never set just gives false, while Unity throws for a
        /// button that is not set up in its Input Manager.
        /// </summary>
        public static bool GetButtonDown(string buttonName) => buttons.Contains(buttonName) && !buttonsBefore.Contains(buttonName);
        public static int touchCount => touches.Length;

        public static Touch GetTouch(int index) => touches[index];

        internal static void SetMouse(Vector3 position, bool held) { mouse = position; mouseHeld = held; }
        internal static void SetKey(KeyCode key, bool held) { if (held) keys.Add(key); else keys.Remove(key); }
        internal static void SetButton(string name, bool held) { if (held) buttons.Add(name); else buttons.Remove(name); }
        internal static void SetTouches(Touch[] value) => touches = value ?? new Touch[0];

        /// <summary>What is held now counts as held before in the next frame (so "Down" lasts one frame).</summary>
        internal static void EndFrame()
        {
            mouseHeldBefore = mouseHeld;
            keysBefore.Clear(); keysBefore.UnionWith(keys);
            buttonsBefore.Clear(); buttonsBefore.UnionWith(buttons);
        }

        internal static void Clear()
        {
            mouse = Vector3.zero;
            mouseHeld = mouseHeldBefore = false;
            keys.Clear(); keysBefore.Clear(); buttons.Clear(); buttonsBefore.Clear();
            touches = new Touch[0];
        }
    }
}
