// Stand-in for what the Unity engine does around the scripts, for the host (the example and the
// tests); this is not Unity API. It runs the player loop (Start, FixedUpdate and physics, Update,
// coroutines, end of frame, destroys), the life cycle (Awake and OnEnable on activation, OnDisable),
// the serializer (fields never null after creation, clones of hierarchies), the scene loader (scenes
// are built by registered builders) and the inspector (setting fields, wiring events).
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.ExceptionServices;
using Sirenix.Serialization;
using UnityEngine.Events;

namespace UnityEngine
{
    public static class Engine
    {
        /// <summary>
        /// Every frame lasts this long, so Run(1) plays 50 frames; in Unity, frame lengths vary.
        /// </summary>
        public const float FrameTime = 0.02f;
        const BindingFlags All = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;

        public static Action<string> Log = Console.WriteLine;
        public static bool DevelopmentBuild = true;
        public static string SceneName { get; private set; }

        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<ScriptableObject> assets = new List<ScriptableObject>();
        internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
        internal static readonly List<GameObject> toDestroy = new List<GameObject>();
        internal static AsyncOperation loading;
        static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
        static readonly Dictionary<(Type, string), MethodInfo> messages = new Dictionary<(Type, string), MethodInfo>();
        static int frame;
        static bool endOfFrame;
        static double physicsDue;

        /// <summary>Forgets every object, asset, scene, save and setting.</summary>
        public static void Reset()
        {
            foreach (GameObject g in objects.ToArray()) DestroyNow(g);
            assets.Clear();
            coroutines.Clear();
            toDestroy.Clear();
            scenes.Clear();
            loading = null;
            PlayerPrefs.ints.Clear();
            UnityStandardAssets.CrossPlatformInput.CrossPlatformInputManager.Reset();
            Physics.Reset();
            QualitySettings.SetQualityLevel(2, true);
            // Random restarts from seed 0, so runs repeat; Unity seeds it differently at each
            // start.
            Random.rng = new System.Random(0);
            Time.timeScale = 1;
            Time.now = physicsDue = 0;
            DevelopmentBuild = true;
            Log = Console.WriteLine;
        }

        public static void AddScene(string name, Action build) => scenes[name] = build;

        /// <summary>Destroys the scene's objects but prefabs and DontDestroyOnLoad ones, then builds the named scene.</summary>
        public static void LoadScene(string name)
        {
            // The old objects go and the new scene is built within this call; Unity's
            // SceneManager.LoadScene completes the switch in the next frame.
            foreach (GameObject g in objects.Where(g => g.transform.parent is null && !g.prefab && !g.kept).ToArray()) DestroyNow(g);
            SceneName = name;
            scenes[name]();
        }

        /// <summary>Runs the game for that many seconds of frames (one at least).</summary>
        public static void Run(float seconds)
        {
            for (int i = Math.Max(1, (int)Math.Round(seconds / FrameTime)); i > 0; i--) Frame();
        }

        static void Frame()
        {
            frame++;
            Time.now += Time.deltaTime;
            foreach (MonoBehaviour m in Live().Where(m => !m.started && Runs(m)))
            {
                m.started = true;
                Call(m, "Start");
            }
            for (; physicsDue + FrameTime <= Time.now + 1e-6; physicsDue += FrameTime)
            {
                foreach (MonoBehaviour m in Live().Where(m => m.started)) if (Runs(m)) Call(m, "FixedUpdate");
                Physics.Step(FrameTime);
            }
            foreach (MonoBehaviour m in Live().Where(m => m.started)) if (Runs(m)) Call(m, "Update");
            Resume();
            if (loading != null)
            {
                // Progress climbs by 0.3 a frame up to 0.9, and the scene is built on the first
                // frame that finds it there; in Unity the pace follows the actual loading work.
                if (loading.progress < 0.9f) loading.progress = Math.Min(0.9f, loading.progress + 0.3f);
                else
                {
                    AsyncOperation done = loading;
                    loading = null;
                    LoadScene(done.scene);
                    done.progress = 1;
                    done.isDone = true;
                }
            }
            endOfFrame = true;
            Resume();
            endOfFrame = false;
            foreach (GameObject g in toDestroy.ToArray()) DestroyNow(g);
            toDestroy.Clear();
        }

        static MonoBehaviour[] Live() => Object.FindObjectsOfType<MonoBehaviour>();
        static bool Runs(MonoBehaviour m) => m.enabled && !m.destroyed && m.go.activeInHierarchy;

        static void Resume()
        {
            foreach (Coroutine c in coroutines.ToArray())
                if (coroutines.Contains(c) && c.atEndOfFrame == endOfFrame && c.frame <= frame && Time.now >= c.until) Advance(c);
        }

        internal static void Advance(Coroutine c)
        {
            bool more = false;
            try { more = c.routine.MoveNext(); }
            catch (Exception e) { LogException(e); }
            if (!more)
            {
                coroutines.Remove(c);
                return;
            }
            object wait = c.routine.Current;
            c.atEndOfFrame = wait is WaitForEndOfFrame;
            c.until = wait is WaitForSeconds w ? Time.now + w.seconds - 1e-6 : 0;
            c.frame = c.atEndOfFrame && !endOfFrame ? frame : frame + 1;
        }

        // Life cycle

        internal static void ActiveChanged(GameObject g, bool was)
        {
            if (!was && g.activeInHierarchy) Activate(g);
            else if (was && !g.activeInHierarchy) Deactivate(g);
        }

        static void Activate(GameObject g)
        {
            foreach (Component c in g.components.ToArray())
                if (g.activeInHierarchy) Wake(c);
            foreach (Transform child in g.transform.children.ToArray())
                if (child.go.activeInHierarchy) Activate(child.go);
        }

        internal static void Wake(Component c)
        {
            if (!c.awoken)
            {
                c.awoken = true;
                Call(c, "Awake");
            }
            if (c is Behaviour b && b.enabled && c.go.activeInHierarchy) Call(c, "OnEnable");
        }

        static void Deactivate(GameObject g)
        {
            foreach (Component c in g.components.ToArray())
            {
                if (c is Behaviour b && b.enabled && c.awoken) Call(c, "OnDisable");
                coroutines.RemoveAll(r => r.owner == c);
            }
            foreach (Transform child in g.transform.children.ToArray())
                if (child.go.active) Deactivate(child.go);
        }

        static void DestroyNow(GameObject g)
        {
            if (g.destroyed) return;
            if (g.activeInHierarchy) Deactivate(g);
            foreach (Transform child in g.transform.children.ToArray()) DestroyNow(child.go);
            g.transform.parent?.children.Remove(g.transform);
            foreach (Component c in g.components.Where(c => c.awoken)) Call(c, "OnDestroy");
            foreach (Component c in g.components) c.destroyed = true;
            coroutines.RemoveAll(r => r.owner.go == g);
            g.destroyed = true;
            objects.Remove(g);
        }

        /// <summary>Calls a message method (Awake, Update, OnTriggerEnter …) if the script has one;
        /// an exception is logged and the game goes on, as in Unity.</summary>
        internal static void Call(Object o, string message, params object[] args)
        {
            Type type = o.GetType();
            if (!messages.TryGetValue((type, message), out MethodInfo method))
            {
                for (Type t = type; method == null && t != typeof(MonoBehaviour) && t != null; t = t.BaseType)
                    method = t.GetMethod(message, All | BindingFlags.DeclaredOnly, null, args.Select(a => a.GetType()).ToArray(), null)
                        ?? t.GetMethod(message, All | BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null);
                messages[(type, message)] = method;
            }
            if (method == null) return;
            try { Invoke(method, o, method.GetParameters().Length == 0 ? null : args); }
            catch (Exception e) { LogException(e); }
        }

        static void LogException(Exception e) => Log(e.GetType().Name + ": " + e.Message);

        internal static object Invoke(MethodBase method, object target, object[] args)
        {
            try { return method.Invoke(target, args); }
            catch (TargetInvocationException e)
            {
                ExceptionDispatchInfo.Capture(e.InnerException).Throw();
                throw;
            }
        }

        // Serializer

        static IEnumerable<FieldInfo> Fields(Type type)
        {
            for (Type t = type; t != null && t != typeof(object); t = t.BaseType)
                foreach (FieldInfo f in t.GetFields(All | BindingFlags.DeclaredOnly))
                    yield return f;
        }

        static bool Serialized(FieldInfo f) => !f.IsLiteral && !f.IsInitOnly &&
            ((f.IsPublic && !f.IsDefined(typeof(NonSerializedAttribute))) || f.IsDefined(typeof(SerializeField)) || f.IsDefined(typeof(OdinSerializeAttribute)));

        static bool Creatable(Type t) => t.IsClass && !t.IsAbstract && !typeof(Object).IsAssignableFrom(t)
            && t.IsDefined(typeof(SerializableAttribute), false) && t.GetConstructor(All, Type.EmptyTypes) != null;

        static bool IsSystem(Type t) => t.Namespace?.StartsWith("System") ?? false;

        /// <summary>Serialized fields of serializable classes, lists and strings are never null.</summary>
        internal static void Fill(object o)
        {
            foreach (FieldInfo f in Fields(o.GetType()).Where(Serialized))
            {
                if (f.GetValue(o) != null) continue;
                if (f.FieldType == typeof(string)) f.SetValue(o, "");
                else if (Creatable(f.FieldType))
                {
                    object value = Activator.CreateInstance(f.FieldType, true);
                    if (!IsSystem(f.FieldType)) Fill(value);
                    f.SetValue(o, value);
                }
            }
        }

        internal static T Clone<T>(T original, Transform parent, (Vector3, Quaternion)? pose) where T : Object
        {
            GameObject source = original as GameObject ?? (original as Component).go;
            var clones = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
            GameObject copy = CloneTree(source, clones);
            foreach (var (from, to) in clones.Where(p => p.Key is Component && !(p.Key is Transform)).ToArray())
                foreach (FieldInfo f in Fields(from.GetType()).Where(Serialized))
                    f.SetValue(to, CopyValue(f.GetValue(from), clones));
            copy.name = source.name + "(Clone)";
            copy.transform.SetParent(parent, false);
            if (pose != null)
            {
                copy.transform.position = pose.Value.Item1;
                copy.transform.rotation = pose.Value.Item2;
            }
            else if (parent is null)
            {
                copy.transform.localPosition = source.transform.position;
                copy.transform.localRotation = source.transform.rotation;
            }
            copy.prefab = false;
            if (copy.activeInHierarchy) Activate(copy);
            return (T)clones[original];
        }

        static GameObject CloneTree(GameObject source, Dictionary<object, object> clones)
        {
            var copy = new GameObject(source.name) { prefab = true, active = source.active };
            clones[source] = copy;
            clones[source.transform] = copy.transform;
            copy.transform.localPosition = source.transform.localPosition;
            copy.transform.localRotation = source.transform.localRotation;
            foreach (Component c in source.components.Where(c => !(c is Transform)))
            {
                var d = (Component)Activator.CreateInstance(c.GetType(), true);
                d.go = copy;
                copy.components.Add(d);
                clones[c] = d;
            }
            foreach (Transform child in source.transform.children)
            {
                GameObject part = CloneTree(child.go, clones);
                part.prefab = false;
                part.transform.SetParent(copy.transform, false);
            }
            return copy;
        }

        /// <summary>References into the cloned hierarchy point at the clone's counterparts; lists and
        /// serializable classes are copied, other values shared.</summary>
        internal static object CopyValue(object value, Dictionary<object, object> clones)
        {
            switch (value)
            {
                case null: return null;
                case Object o: return clones.TryGetValue(o, out object c) ? c : o;
                case UnityEventBase e: return e.CopyFor(clones);
                case System.Collections.IList list when value.GetType().IsGenericType:
                    var copy = (System.Collections.IList)Activator.CreateInstance(value.GetType());
                    foreach (object item in list) copy.Add(CopyValue(item, clones));
                    return copy;
            }
            Type t = value.GetType();
            if (!Creatable(t) || IsSystem(t)) return value;
            object result = Activator.CreateInstance(t, true);
            foreach (FieldInfo f in Fields(t).Where(Serialized)) f.SetValue(result, CopyValue(f.GetValue(value), clones));
            return result;
        }

        // Inspector and assets

        /// <summary>A prefab: an object outside the running scene, which runs nothing until cloned.</summary>
        public static GameObject Prefab(string name) => new GameObject(name) { prefab = true };

        /// <summary>An asset as it loads: its data first, then Awake and OnEnable.</summary>
        public static T CreateAsset<T>(string name, Action<T> data = null) where T : ScriptableObject
        {
            var asset = (T)Activator.CreateInstance(typeof(T), true);
            asset.name = name;
            Fill(asset);
            data?.Invoke(asset);
            assets.Add(asset);
            Call(asset, "Awake");
            Call(asset, "OnEnable");
            return asset;
        }

        /// <summary>Sets a field by name, private ones too, as the scene loader fills serialized fields.</summary>
        public static void Set(object target, string field, object value) => Field(target, field).SetValue(target, value);

        public static T Get<T>(object target, string field) => (T)Field(target, field).GetValue(target);

        static FieldInfo Field(object target, string name) =>
            Fields(target.GetType()).FirstOrDefault(f => f.Name == name) ?? throw new MissingFieldException(target.GetType().Name, name);

        /// <summary>Connects an event field to a target's method, as the inspector does.</summary>
        public static void Wire(object source, string eventField, Object target, string method, params object[] argument) =>
            Get<UnityEventBase>(source, eventField).AddPersistentCall(target, method, argument);
    }
}
