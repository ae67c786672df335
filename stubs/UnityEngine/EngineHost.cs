// Stand-in for the Unity engine, not the real thing: the host's side of it. The example calls this
// to give the build order, load a scene, mark prefabs and run frames; the scripts never do.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public static class EngineHost
    {
        public static float FixedStep = 0.02f;
        public static bool QuitRequested;
        public static string DataPath = Environment.GetEnvironmentVariable("PROGRAM_DATA")
            ?? System.IO.Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "Program");

        internal static List<GameObject> objects = new List<GameObject>();
        internal static List<Object> destroyQueue = new List<Object>();
        static List<GameObject> dormant = new List<GameObject>();
        static int deferDepth;

        public static IEnumerable<GameObject> Objects { get { return objects.Where(o => !o.destroyed); } }

        /// <summary>Forgets every object, scene, key and pref, as a fresh start of the program.</summary>
        public static void Reset(string dataPath)
        {
            DataPath = dataPath;
            foreach (var go in objects.ToList()) DestroyNow(go);
            objects.Clear(); destroyQueue.Clear(); dormant.Clear();
            SceneManager.Reset();
            Time.Reset();
            Input.Reset();
            PlayerPrefs.Reload();
            Physics2D.touching.Clear();
            AudioSource.PlayedAtPoint.Clear();
            QuitRequested = false;
        }

        public static void AddScene(string name, Action build) { SceneManager.build.Add((name, build)); }
        public static void LoadScene(string name) { SceneManager.Load(SceneManager.IndexOf(name)); }

        /// <summary>Takes an object and its children out of the scene: it gets no calls and survives loads.</summary>
        public static GameObject Prefab(GameObject go)
        {
            foreach (Transform t in go.GetComponentsInChildren<Transform>())
            {
                t.gameObject.prefab = true;
                objects.Remove(t.gameObject);
            }
            return go;
        }

        internal static void Register(GameObject go)
        {
            objects.Add(go);
            if (deferDepth > 0) { go.dormant = true; dormant.Add(go); }
        }

        /// <summary>Creates objects without waking them, then wakes them all, as a scene load does.</summary>
        internal static void Build(Action build)
        {
            int start = dormant.Count;
            deferDepth++;
            try { build(); } finally { deferDepth--; }
            var created = dormant.Skip(start).ToList();
            dormant.RemoveRange(start, dormant.Count - start);
            foreach (var go in created) go.dormant = false;
            foreach (var go in created)
                if (!go.prefab && !go.destroyed && go.activeInHierarchy)
                    foreach (var mb in go.components.OfType<MonoBehaviour>().ToList()) Wake(mb);
        }

        internal static void Wake(MonoBehaviour mb)
        {
            if (mb.destroyed) return;
            if (!mb.awake) { mb.awake = true; mb.Send("Awake"); }
            if (mb.enabled && !mb.destroyed) mb.Send("OnEnable");
        }

        internal static void Activate(GameObject go, bool on)
        {
            foreach (var mb in go.GetComponentsInChildren<MonoBehaviour>())
            {
                if (on) Wake(mb);
                else if (mb.awake && mb.enabled) mb.Send("OnDisable");
            }
        }

        internal static T Clone<T>(T original, Transform parent, Vector3? position, Quaternion rotation) where T : Object
        {
            GameObject src = original as GameObject ?? ((Component)(Object)original).gameObject;
            var map = new Dictionary<Object, Object>();
            GameObject copy = null;
            Build(() =>
            {
                copy = CopyTree(src, map);
                copy.name = src.name + "(Clone)";
                if (parent != null) copy.transform.SetParent(parent, false);
                if (position != null) { copy.transform.position = position.Value; copy.transform.rotation = rotation; }
                foreach (var pair in map)
                    if (pair.Key is Component c && !(c is Transform)) CopyFields(c, (Component)pair.Value, map);
            });
            return (T)map[original];
        }

        static GameObject CopyTree(GameObject src, Dictionary<Object, Object> map)
        {
            var go = new GameObject(src.name) { layer = src.layer, activeSelf_ = src.activeSelf_ };
            if (src.transform is RectTransform) go.AddComponent<RectTransform>();
            go.transform.CopyFrom(src.transform);
            map[src] = go;
            map[src.transform] = go.transform;
            foreach (var c in src.components.Where(c => !(c is Transform) && !c.destroyed))
            {
                var copy = (Component)Activator.CreateInstance(c.GetType());
                go.Attach(copy);
                map[c] = copy;
            }
            foreach (Transform child in src.transform) CopyTree(child.gameObject, map).transform.SetParent(go.transform, false);
            return go;
        }

        /// <summary>Copies the serialized fields, as the engine does; references into the tree point at the copies.</summary>
        static void CopyFields(Component src, Component dst, Dictionary<Object, Object> map)
        {
            for (Type t = src.GetType(); t != typeof(Component); t = t.BaseType)
                foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    bool serialized = f.IsPublic ? !f.IsDefined(typeof(NonSerializedAttribute)) : f.IsDefined(typeof(SerializeField));
                    if (serialized) f.SetValue(dst, Remap(f.GetValue(src), map));
                }
        }

        static object Remap(object value, Dictionary<Object, Object> map)
        {
            Object mapped;
            if (value is Object o && map.TryGetValue(o, out mapped)) return mapped;
            if (value is Array a && typeof(Object).IsAssignableFrom(a.GetType().GetElementType()))
            {
                var copy = (Array)a.Clone();
                for (int i = 0; i < copy.Length; i++) copy.SetValue(Remap(copy.GetValue(i), map), i);
                return copy;
            }
            return value;
        }

        static IEnumerable<MonoBehaviour> Live()
        {
            return objects.ToList().SelectMany(o => o.components.OfType<MonoBehaviour>().ToList())
                .Where(mb => mb.awake && !mb.destroyed && mb.enabled && mb.gameObject.activeInHierarchy);
        }

        /// <summary>One frame: Start, physics, Update, coroutines, destroys, then a pending scene load.</summary>
        public static void Frame()
        {
            Time.Advance(FixedStep);
            foreach (var mb in Live().Where(mb => !mb.started).ToList())
                if (!destroyQueue.Contains(mb.gameObject)) { mb.started = true; mb.Send("Start"); }
            if (Time.deltaTime > 0) Physics2D.Step(Time.deltaTime);
            foreach (var mb in Live().Where(mb => mb.started).ToList())
                if (!mb.destroyed) mb.Send("Update");
            foreach (var mb in Live().ToList())
                foreach (var c in mb.coroutines.ToList())
                    if (!mb.destroyed && Time.time >= c.resumeAt && !MonoBehaviour.Step(c)) mb.coroutines.Remove(c);
            ProcessDestroys();
            SceneManager.ProcessLoad();
            Input.EndFrame();
        }

        internal static void ProcessDestroys()
        {
            while (destroyQueue.Count > 0)
            {
                var batch = destroyQueue.ToList();
                destroyQueue.Clear();
                foreach (var o in batch) DestroyNow(o);
            }
        }

        internal static void DestroyNow(Object o)
        {
            if (o.destroyed) return;
            if (o is GameObject go)
            {
                foreach (Transform child in go.transform) DestroyNow(child.gameObject);
                foreach (var c in go.components.ToList()) Kill(c);
                go.destroyed = true;
                go.transform.SetParent(null, false);
                objects.Remove(go);
            }
            else if (o is Transform t) DestroyNow(t.gameObject);
            else if (o is Component c) { Kill(c); c.gameObject.components.Remove(c); }
            else o.destroyed = true;
        }

        static void Kill(Component c)
        {
            if (c is MonoBehaviour mb && mb.awake)
            {
                if (mb.enabled && mb.gameObject.activeInHierarchy) mb.Send("OnDisable");
                mb.Send("OnDestroy");
                mb.coroutines.Clear();
            }
            c.destroyed = true;
        }
    }
}
