// Part of the stand-in for the Unity engine: scenes (registered by the host), Resources (host prefabs and files under Resources/) and TextAsset.
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine.Events;

namespace UnityEngine.SceneManagement
{
    public enum LoadSceneMode { Single = 0, Additive = 1 }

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
        public static void LoadScene(string sceneName) =>
            Request(Engine.scenes.Find(s => s.name == sceneName), "Scene '" + sceneName + "'");

        public static void LoadScene(int sceneBuildIndex) =>
            Request(Engine.scenes.Find(s => s.buildIndex == sceneBuildIndex), "Scene with build index: " + sceneBuildIndex);

        static void Request(Engine.SceneEntry scene, string what)
        {
            if (scene == null)
                Debug.LogError(what + " couldn't be loaded because it has not been added to the build settings or the AssetBundle has not been loaded.");
            else
                Engine.pendingScene = scene;
        }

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
        public override string ToString() => m_Text;
    }

    public static class Resources
    {
        static readonly Dictionary<string, TextAsset> texts = new Dictionary<string, TextAsset>();
        static readonly string[] textExtensions = { ".txt", ".csv", ".json", ".xml", ".bytes", ".html", ".htm", ".yaml", ".fnt", ".md" };

        public static Object Load(string path) => Load<Object>(path);

        /// <summary>A prefab the host registered under path, else a text file under Resources/ beside the program.</summary>
        public static T Load<T>(string path) where T : Object
        {
            if (Engine.prefabs.TryGetValue(path, out var prefab) && Object.Alive(prefab))
                return prefab as T ?? prefab.GetComponent<T>();
            if (!typeof(T).IsAssignableFrom(typeof(TextAsset))) return null;
            if (texts.TryGetValue(path, out var cached)) return cached as T;
            string full = Path.Combine(AppContext.BaseDirectory, "Resources", path);
            string dir = Path.GetDirectoryName(full), file = Path.GetFileName(full);
            if (!Directory.Exists(dir)) return null;
            foreach (string ext in textExtensions)
                if (File.Exists(Path.Combine(dir, file + ext)))
                {
                    var asset = new TextAsset(File.ReadAllText(Path.Combine(dir, file + ext))) { name = file };
                    texts[path] = asset;
                    return asset as T;
                }
            return null;
        }

        internal static void Clear() => texts.Clear();
    }
}
