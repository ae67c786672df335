// Stand-in for the Unity engine, not the real thing: scenes are built by the host's code in its
// build order, and a load replaces every object not kept with DontDestroyOnLoad.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public string name { get; internal set; }
        public int buildIndex { get; internal set; }
    }

    public static class SceneManager
    {
        internal static List<(string name, Action build)> build = new List<(string, Action)>();
        static Scene active = new Scene { buildIndex = -1 };
        static int? pending;

        public static event Action<Scene, Scene> activeSceneChanged;

        public static Scene GetActiveScene() { return active; }
        public static void LoadScene(string name) { pending = IndexOf(name); }
        public static void LoadScene(int sceneBuildIndex) { pending = sceneBuildIndex; }

        internal static int IndexOf(string name)
        {
            int index = build.FindIndex(s => s.name == name);
            // An unknown name throws here when LoadScene is called, whereas Unity logs an error
            // and loads nothing.
            if (index < 0) throw new ArgumentException("Scene '" + name + "' is not in the build order");
            return index;
        }

        internal static void Reset() { build.Clear(); active = new Scene { buildIndex = -1 }; pending = null; activeSceneChanged = null; }

        internal static void ProcessLoad()
        {
            if (pending == null) return;
            int index = pending.Value;
            pending = null;
            Load(index);
        }

        internal static void Load(int index)
        {
            foreach (var go in EngineHost.objects.Where(o => o.transform.parent == null && !o.ddol).ToList())
                EngineHost.DestroyNow(go);
            EngineHost.ProcessDestroys();
            Scene old = active;
            active = new Scene { name = build[index].name, buildIndex = index };
            EngineHost.Build(build[index].build);
            if (activeSceneChanged != null) activeSceneChanged(old, active);
        }
    }
}
