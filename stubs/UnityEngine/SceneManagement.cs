// Stand-in for the Unity engine (not the engine): scenes are built by code that the host registers
// under a name and build index; a load takes effect at the next frame.
using System;
using System.Collections.Generic;

namespace UnityEngine.SceneManagement
{
    public enum LoadSceneMode { Single, Additive }

    public struct Scene
    {
        public string name;
        public int buildIndex;
    }

    public static class SceneManager
    {
        static readonly Dictionary<string, (int index, Action build)> scenes = new Dictionary<string, (int, Action)>();
        static string pending;
        static Scene active;

        public static event Action<Scene, LoadSceneMode> sceneLoaded;

        /// <summary>The host's side: what building the scene of that name means.</summary>
        public static void Register(string name, int buildIndex, Action build) => scenes[name] = (buildIndex, build);

        public static void LoadScene(string name) => pending = name;

        public static Scene GetActiveScene() => active;

        internal static void Reset()
        {
            scenes.Clear();
            pending = null;
            active = default;
            sceneLoaded = null;
        }

        internal static void LoadPending()
        {
            if (pending == null) return;
            var (index, build) = scenes[pending];
            active = new Scene { name = pending, buildIndex = index };
            pending = null;
            foreach (var go in PlayerLoop.objects.ToArray())
                if (go.transform.parent == null && !go.kept) Object.Destroy(go);
            PlayerLoop.Build(build);
            sceneLoaded?.Invoke(active, LoadSceneMode.Single);
        }
    }
}
