// Part of the stand-in for the Unity engine: picture and sound parts that keep their state (nothing is drawn or heard), and the immediate-mode GUI record.
using System;

namespace UnityEngine
{
    public class Camera : Behaviour
    {
        [SerializeField] float m_FieldOfView;
        public float fieldOfView { get => m_FieldOfView; set => m_FieldOfView = value; }

        /// <summary>The first enabled Camera on an active object tagged "MainCamera".</summary>
        public static Camera main
        {
            get
            {
                foreach (var go in Engine.objects)
                    if (!go.m_Destroyed && go.tag == "MainCamera" && go.activeInHierarchy)
                        foreach (var c in go.GetComponents<Camera>()) if (c.enabled) return c;
                return null;
            }
        }
    }

    public enum LightShadows { None, Hard }

    public class Light : Behaviour
    {
        [SerializeField] LightShadows m_Shadows;
        public LightShadows shadows { get => m_Shadows; set => m_Shadows = value; }
    }

    public sealed class Shader : Object
    {
        Shader(string name) { this.name = name; }
        /// <summary>
        /// Any name gives a new Shader in this stub, unlike Unity, whose Shader.Find returns null
        /// when no shader of that name exists.
        /// </summary>
        public static Shader Find(string name) => new Shader(name);
    }

    public class Material : Object
    {
        /// <summary>
        /// The shader argument is ignored here, while in Unity the new material uses that shader.
        /// </summary>
        public Material(Shader shader) { }
    }

    public class Texture : Object { }

    public sealed class Texture2D : Texture
    {
        public Texture2D(int width, int height) { }
    }

    public sealed class Sprite : Object
    {
        Sprite() { }
        /// <summary>
        /// Texture, rect and pivot are all ignored here, where Unity builds the sprite from them.
        /// </summary>
        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot) => new Sprite();
    }

    public sealed class Font : Object
    {
        public Font(string name) { this.name = name; }
    }

    public sealed class AudioClip : Object
    {
        AudioClip() { }
        /// <summary>Length in seconds: lengthSamples / frequency.</summary>
        public float length { get; private set; }

        public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream) =>
            new AudioClip { name = name, length = (float)lengthSamples / frequency };
    }

    /// <summary>Plays in real (unscaled) time: a clip that is not looped stops after its length.</summary>
    public class AudioSource : Behaviour
    {
        [SerializeField] AudioClip m_Clip;
        [SerializeField] float m_Volume = 1, m_SpatialBlend, m_MinDistance;
        [SerializeField] bool m_Loop;
        bool playing;
        double playStart, oneShotEnd = double.MinValue;

        public AudioClip clip { get => m_Clip; set => m_Clip = value; }
        public float volume { get => m_Volume; set => m_Volume = value; }
        public bool loop { get => m_Loop; set => m_Loop = value; }
        public float spatialBlend { get => m_SpatialBlend; set => m_SpatialBlend = value; }
        public float minDistance { get => m_MinDistance; set => m_MinDistance = value; }

        static double Now => Time.realtimeSinceStartup;

        public bool isPlaying => isActiveAndEnabled &&
            ((playing && m_Clip != null && (m_Loop || Now - playStart < m_Clip.length)) || Now < oneShotEnd);

        public void Play()
        {
            if (!CanPlay()) return;
            playing = true;
            playStart = Now;
        }

        public void Pause() => playing = false;

        public void PlayOneShot(AudioClip clip, float volumeScale = 1)
        {
            if (clip == null || !CanPlay()) return;
            oneShotEnd = Math.Max(oneShotEnd, Now + clip.length);
        }

        bool CanPlay() => isActiveAndEnabled;
    }

    public sealed class AudioListener : Behaviour { }

    public class ParticleSystem : Component
    {
        bool playing;
        float m_Time;

        public bool isPlaying => playing;
        public float time { get => m_Time; set => m_Time = value; }

        public void Play(bool withChildren = true) => ForSystems(withChildren, p => p.playing = true);
        public void Stop(bool withChildren = true) => ForSystems(withChildren, p => p.playing = false);

        /// <summary>Fast-forwards by t seconds (from 0 if restart), then leaves the system paused.</summary>
        public void Simulate(float t, bool withChildren = true, bool restart = true) =>
            ForSystems(withChildren, p => { p.m_Time = (restart ? 0 : p.m_Time) + t; p.playing = false; });

        void ForSystems(bool withChildren, Action<ParticleSystem> action)
        {
            if (!withChildren) { action(this); return; }
            foreach (var p in GetComponentsInChildren<ParticleSystem>(true)) action(p);
        }
    }

    /// <summary>Plays its default animation (no clips are modelled, so it plays until stopped).</summary>
    public sealed class Animation : Behaviour
    {
        bool playing;
        public bool isPlaying => playing && isActiveAndEnabled;

        public bool Play()
        {
            if (!isActiveAndEnabled) return false;
            // Play returns true whenever the component is active and enabled, while Unity returns
            // false when there is no clip to play.
            return playing = true;
        }
    }

    public class GUIStyleState
    {
        public Color textColor { get; set; } = Color.black;
    }

    public class GUIStyle
    {
        public int fontSize { get; set; }
        public GUIStyleState normal { get; set; } = new GUIStyleState();
    }

    /// <summary>What OnGUI draws is kept for the host (EngineHost.GuiLabels / GuiTextures).</summary>
    public static class GUI
    {
        public static void DrawTexture(Rect position, Texture image) => Engine.guiTextures.Add(image);
    }

    public static class GUILayout
    {
        public static void Label(string text, GUIStyle style) => Engine.guiLabels.Add(text);
    }

    public static class RenderSettings
    {
        public static Material skybox { get; set; }
    }

    public static class QualitySettings
    {
        static int level;
        public static int GetQualityLevel() => level;
        public static void SetQualityLevel(int index) => level = index;
        internal static void Reset() => level = 0;
    }

    public static class Screen
    {
        /// <summary>
        /// Fixed at 1920 by 1080 in this stub, whereas Unity reports the current size of the game
        /// window or screen.
        /// </summary>
        public static int width => 1920;
        public static int height => 1080;
    }
}
