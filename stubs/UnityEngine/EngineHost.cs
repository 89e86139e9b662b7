// Part of the stand-in for the Unity engine: the host's side (register scenes and prefabs, step frames, feed input and events).
using System;
using System.Collections.Generic;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

namespace UnityEngine
{
    public static class EngineHost
    {
        /// <summary>Raised at the end of Reset so that other stand-ins drop their static state.</summary>
        public static event Action Resetting;

        /// <summary>Real seconds one Frame() lasts.</summary>
        public static float FrameTime { get; } = 0.02f;
        /// <summary>What Application.platform answers.</summary>
        public static RuntimePlatform Platform { get; set; } = RuntimePlatform.Android;
        /// <summary>What Application.identifier answers.</summary>
        public static string Identifier { get; } = "com.example.game";

        public static IReadOnlyList<string> GuiLabels => Engine.guiLabels;
        public static IReadOnlyList<Texture> GuiTextures => Engine.guiTextures;

        /// <summary>Drops every object without messages and puts the engine back as it starts.</summary>
        public static void Reset()
        {
            Engine.Clear();
            Time.Reset();
            Input.Clear();
            QualitySettings.Reset();
            RenderSettings.skybox = null;
            Resources.Clear();
            SceneManager.ClearHandlers();
            Platform = RuntimePlatform.Android;
            PlayerPrefs.Load();
            Resetting?.Invoke();
        }

        /// <summary>build makes the scene's objects; their messages come after it returns (Awake, OnEnable, then sceneLoaded).</summary>
        public static void RegisterScene(string name, int buildIndex, Action build)
        {
            Engine.scenes.RemoveAll(s => s.name == name || s.buildIndex == buildIndex);
            Engine.scenes.Add(new Engine.SceneEntry { name = name, buildIndex = buildIndex, build = build });
        }

        /// <summary>Builds a prefab asset now; Resources.Load(path) gives its root.</summary>
        public static void RegisterPrefab(string path, Func<GameObject> build)
        {
            GameObject root = Engine.BuildPrefab(build);
            if (root == null) throw new ArgumentException("The prefab build for '" + path + "' returned no GameObject.");
            Engine.prefabs[path] = root;
        }

        /// <summary>Loads the scene with build index 0 at once, as the player does at start.</summary>
        public static void Boot()
        {
            var first = Engine.scenes.Find(s => s.buildIndex == 0);
            if (first == null) throw new InvalidOperationException("No scene with build index 0 is registered.");
            Engine.LoadNow(first);
        }

        public static void Frame() => Engine.Frame();

        /// <summary>Frames until that many real seconds have passed.</summary>
        public static void Run(float seconds)
        {
            int frames = (int)Math.Ceiling(seconds / FrameTime - 1e-4);
            for (int i = 0; i < frames; i++) Engine.Frame();
        }

        public static void SetMouse(Vector3 position, bool held) => Input.SetMouse(position, held);
        public static void SetKey(KeyCode key, bool held) => Input.SetKey(key, held);
        public static void SetButton(string name, bool held) => Input.SetButton(name, held);
        public static void SetTouches(params Touch[] touches) => Input.SetTouches(touches);

        /// <summary>A tap on a UI button: only an active, enabled and interactable Button clicks.</summary>
        public static bool Click(GameObject target)
        {
            if (target == null || !target.activeInHierarchy) return false;
            var button = target.GetComponent<Button>();
            if (button == null || !button.enabled || !button.interactable) return false;
            button.Raise(button.onClick.Invoke);
            return true;
        }

        public static void PointerDown(GameObject target, Vector2 screenPosition) =>
            SendPointer<IPointerDownHandler>(target, screenPosition, (h, d) => h.OnPointerDown(d));

        static void SendPointer<T>(GameObject target, Vector2 position, Action<T, PointerEventData> send)
        {
            if (target == null || !target.activeInHierarchy) return;
            var data = new PointerEventData(null) { position = position };
            foreach (var c in target.GetComponents<Component>())
                if (c is T handler && (!(c is Behaviour b) || b.enabled))
                    Engine.Guard(() => send(handler, data), c);
        }

        public static void Collide(GameObject target, GameObject other) =>
            target.SendMessage("OnCollisionEnter", new Collision(other, other.GetComponent<Rigidbody>()));

        public static void Trigger(GameObject target, GameObject other) =>
            target.SendMessage("OnTriggerEnter", other.GetComponent<Collider>());

        /// <summary>OnApplicationQuit to every script of an active object, then PlayerPrefs.Save().</summary>
        public static void Quit()
        {
            Engine.ForEachActive("OnApplicationQuit");
            PlayerPrefs.Save();
        }
    }
}
