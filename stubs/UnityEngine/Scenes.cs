// Part of the stand-in for the Unity engine: scenes (registered by the host), Resources (host prefabs and .csv files under Resources/) and TextAsset.
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine.Events;

namespace UnityEngine.SceneManagement
{
    /// <summary>
    /// Only Single exists here, while Unity also has Additive, which loads a scene without
    /// unloading the open ones.
    /// </summary>
    public enum LoadSceneMode { Single }

    public struct Scene
    {
        readonly string m_Name;
        readonly int m_BuildIndex;
        internal Scene(string name, int buildIndex) { m_Name = name; m_BuildIndex = buildIndex; }
        public string name => m_Name ?? "";
        public int buildIndex => m_Name == null ? -1 : m_BuildIndex;
    }

    public static class SceneManager
    {
        public static event UnityAction<Scene, LoadSceneMode> sceneLoaded;

        public static Scene GetActiveScene()
        {
            var s = Engine.activeScene;
            return s == null ? default : new Scene(s.name, s.buildIndex);
        }

        /// <summary>Loads at the end of the current frame.</summary>
        public static void LoadScene(string sceneName) => Engine.pendingScene = Engine.scenes.Find(s => s.name == sceneName);

        public static void LoadScene(int sceneBuildIndex) => Engine.pendingScene = Engine.scenes.Find(s => s.buildIndex == sceneBuildIndex);

        internal static void RaiseSceneLoaded(Scene scene)
        {
            if (sceneLoaded == null) return;
            foreach (UnityAction<Scene, LoadSceneMode> handler in sceneLoaded.GetInvocationList())
                Engine.Guard(() => handler(scene, LoadSceneMode.Single), null);
        }

        internal static void ClearHandlers() => sceneLoaded = null;
    }
}

namespace UnityEngine
{
    public class TextAsset : Object
    {
        readonly string m_Text;
        public TextAsset(string text) { m_Text = text ?? ""; }
        public string text => m_Text;
    }

    public static class Resources
    {
        static readonly Dictionary<string, TextAsset> texts = new Dictionary<string, TextAsset>();

        public static Object Load(string path) => Load<Object>(path);

        /// <summary>A prefab the host registered under path, else a .csv file under Resources/ beside the program.</summary>
        public static T Load<T>(string path) where T : Object
        {
            if (Engine.prefabs.TryGetValue(path, out var prefab) && Object.Alive(prefab))
                return prefab as T ?? prefab.GetComponent<T>();
            if (!typeof(T).IsAssignableFrom(typeof(TextAsset))) return null;
            if (texts.TryGetValue(path, out var cached)) return cached as T;
            string full = Path.Combine(AppContext.BaseDirectory, "Resources", path);
            // Only a .csv file is looked for, while Unity's Resources.Load also finds text assets
            // such as .txt, .json and .bytes files.
            if (!File.Exists(full + ".csv")) return null;
            var asset = new TextAsset(File.ReadAllText(full + ".csv")) { name = Path.GetFileName(full) };
            texts[path] = asset;
            return asset as T;
        }

        internal static void Clear() => texts.Clear();
    }
}
