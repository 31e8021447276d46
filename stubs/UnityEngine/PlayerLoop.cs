// Stand-in for the Unity engine's player loop: scene loading, the frame (Start, Update,
// coroutines, Invokes, LateUpdate, Destroy), Instantiate's deep copy and the callbacks, in the
// order the game's scripts rely on. The host drives it with Frame and Run. Not the engine.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class PlayerLoop
    {
        internal static readonly List<Transform> roots = new List<Transform>();
        internal static readonly List<GameObject> destroyQueue = new List<GameObject>();
        internal static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
        internal static string pendingScene, loadingScene;
        internal static AsyncOperation loadingOperation;
        static readonly List<Routine> routines = new List<Routine>();
        static readonly List<InvokeCall> invokes = new List<InvokeCall>();
        static readonly Dictionary<string, MethodInfo> methods = new Dictionary<string, MethodInfo>();
        static bool building, inFrame;
        static int frame;

        class Routine { public MonoBehaviour owner; public IEnumerator body; public int frame; public double until; public AsyncOperation wait; public bool dead; }

        class InvokeCall { public MonoBehaviour owner; public string method; public double due; public float repeat; public bool dead; }

        /// <summary>Takes a prefab out of the scene: an asset gets no callbacks and is not found.</summary>
        public static GameObject Prefab(GameObject go)
        {
            roots.Remove(go.transform);
            return go;
        }

        /// <summary>Runs frames of 1/60 s for the given time.</summary>
        public static void Run(float seconds)
        {
            for (int i = (int)Math.Round(seconds * 60); i > 0; i--) Frame();
        }

        public static void Frame()
        {
            frame++;
            Time.now = frame / 60.0;
            inFrame = true;
            List<MonoBehaviour> all = Behaviours();
            foreach (MonoBehaviour mb in all)
            {
                if (Live(mb) && mb.enabledCalled && !mb.started) { mb.started = true; Call(mb, "Start"); }
            }
            foreach (MonoBehaviour mb in all) if (Live(mb) && mb.started) Call(mb, "Update");
            foreach (Routine r in routines.ToArray())
            {
                if (r.owner.destroyed) r.dead = true;
                if (!r.dead && frame >= r.frame && Time.now + 1e-6 >= r.until && (r.wait == null || r.wait.isDone)) Resume(r);
            }
            foreach (InvokeCall i in invokes.ToArray())
            {
                if (i.owner.destroyed) i.dead = true;
                if (i.dead || Time.now + 1e-6 < i.due) continue;
                if (i.repeat < 0) i.dead = true;
                else i.due += i.repeat;
                if (Method(i.owner.GetType(), i.method, 0) == null) Debug.LogError("Trying to Invoke method: " + i.owner.GetType().Name + "." + i.method + " couldn't be called.");
                else Call(i.owner, i.method);
            }
            routines.RemoveAll(r => r.dead);
            invokes.RemoveAll(i => i.dead);
            foreach (MonoBehaviour mb in Behaviours()) if (Live(mb) && mb.started) Call(mb, "LateUpdate");
            while (destroyQueue.Count > 0)
            {
                GameObject go = destroyQueue[0];
                destroyQueue.RemoveAt(0);
                if (!go.destroyed) DestroyNow(go);
            }
            if (loadingOperation != null)
            {
                if (loadingOperation.progress < 0.9f) loadingOperation.progress = Math.Min(0.9f, loadingOperation.progress + 0.3f);
                else if (loadingOperation.allowSceneActivation)
                {
                    pendingScene = loadingScene;
                    loadingOperation.progress = 1;
                    loadingOperation.done = true;
                    loadingOperation = null;
                }
            }
            inFrame = false;
            if (pendingScene != null) Load();
        }

        /// <summary>Sends a message such as OnApplicationPause to every active behaviour.</summary>
        public static void Broadcast(string method, params object[] args)
        {
            foreach (MonoBehaviour mb in Behaviours()) if (Live(mb)) Call(mb, method, args);
        }

        /// <summary>Replaces the scene: at the end of the frame, or at once between frames.</summary>
        internal static void Load(string scene)
        {
            pendingScene = scene;
            if (!inFrame) Load();
        }

        static void Load()
        {
            string scene = pendingScene;
            pendingScene = null;
            foreach (Transform root in roots.ToArray()) if (!root.gameObject.keep) DestroyNow(root.gameObject);
            building = true;
            try { scenes[scene](); }
            finally { building = false; }
            List<MonoBehaviour> all = Behaviours();
            // Awake needs Live, which includes enabled, so a disabled behaviour on an active
            // object gets no Awake here, whereas Unity calls Awake for it all the same; Enable
            // below does the same.
            foreach (MonoBehaviour mb in all) if (!mb.awoken && Live(mb)) { mb.awoken = true; Call(mb, "Awake"); }
            foreach (MonoBehaviour mb in all) if (!mb.enabledCalled && Live(mb)) { mb.enabledCalled = true; Call(mb, "OnEnable"); }
        }

        static List<MonoBehaviour> Behaviours()
        {
            List<MonoBehaviour> list = new List<MonoBehaviour>();
            foreach (Transform root in roots.ToArray()) Collect(root, list);
            return list;
        }

        static void Collect(Transform t, List<MonoBehaviour> list)
        {
            foreach (Component c in t.gameObject.components) if (c is MonoBehaviour mb) list.Add(mb);
            foreach (Transform child in t.children) Collect(child, list);
        }

        static bool Live(MonoBehaviour mb) { return !mb.destroyed && mb.enabled && mb.gameObject.activeInHierarchy && roots.Contains(mb.transform.root); }

        /// <summary>Awake the first time, then OnEnable, on a subtree that became active.</summary>
        internal static void Enable(Transform t)
        {
            if (building || !roots.Contains(t.root)) return;
            List<MonoBehaviour> list = new List<MonoBehaviour>();
            Collect(t, list);
            foreach (MonoBehaviour mb in list)
            {
                if (!mb.awoken && Live(mb)) { mb.awoken = true; Call(mb, "Awake"); }
                if (!mb.enabledCalled && Live(mb)) { mb.enabledCalled = true; Call(mb, "OnEnable"); }
            }
        }

        /// <summary>OnDisable and the end of the coroutines of a subtree that became inactive.</summary>
        internal static void Disable(Transform t)
        {
            List<MonoBehaviour> list = new List<MonoBehaviour>();
            Collect(t, list);
            foreach (MonoBehaviour mb in list)
            {
                foreach (Routine r in routines) if (r.owner == mb) r.dead = true;
                if (mb.enabledCalled) { mb.enabledCalled = false; Call(mb, "OnDisable"); }
            }
        }

        static void DestroyNow(GameObject go)
        {
            List<MonoBehaviour> list = new List<MonoBehaviour>();
            Collect(go.transform, list);
            foreach (MonoBehaviour mb in list)
            {
                if (mb.enabledCalled) { mb.enabledCalled = false; Call(mb, "OnDisable"); }
                if (mb.awoken) Call(mb, "OnDestroy");
            }
            (go.transform.parentField == null ? roots : go.transform.parentField.children).Remove(go.transform);
            go.transform.Find(t =>
            {
                t.gameObject.destroyed = true;
                foreach (Component c in t.gameObject.components) c.destroyed = true;
                return false;
            });
        }

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator body)
        {
            if (!owner.gameObject.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the the game object '" + owner.name + "' is inactive!");
                return null;
            }
            Routine r = new Routine { owner = owner, body = body };
            routines.Add(r);
            Resume(r);
            return new Coroutine();
        }

        static void Resume(Routine r)
        {
            try
            {
                if (!r.body.MoveNext()) { r.dead = true; return; }
            }
            catch (Exception e)
            {
                r.dead = true;
                Debug.LogException(e);
                return;
            }
            r.frame = frame + 1;
            // Only an AsyncOperation or a WaitForSeconds holds the routine back; yielding a
            // Coroutine or another IEnumerator waits one frame here, whereas Unity waits until
            // that nested routine ends.
            r.wait = r.body.Current as AsyncOperation;
            r.until = r.body.Current is WaitForSeconds w ? Time.now + w.seconds : 0;
        }

        internal static void AddInvoke(MonoBehaviour owner, string method, float time, float repeat)
        {
            invokes.Add(new InvokeCall { owner = owner, method = method, due = Time.now + time, repeat = repeat });
        }

        internal static void CancelInvoke(MonoBehaviour owner, string method)
        {
            foreach (InvokeCall i in invokes) if (i.owner == owner && i.method == method) i.dead = true;
        }

        internal static void Send(MonoBehaviour mb, string method, object value)
        {
            MethodInfo m = Method(mb.GetType(), method, value == null ? 0 : 1) ?? Method(mb.GetType(), method, value == null ? 1 : 0);
            if (m == null) return;
            ParameterInfo[] p = m.GetParameters();
            if (p.Length == 1 && value != null && !p[0].ParameterType.IsInstanceOfType(value))
                value = Convert.ChangeType(value, p[0].ParameterType, CultureInfo.InvariantCulture);
            Invoke(mb, m, p.Length == 0 ? new object[0] : new[] { value });
        }

        static void Call(MonoBehaviour mb, string method, params object[] args)
        {
            MethodInfo m = Method(mb.GetType(), method, args.Length);
            if (m != null) Invoke(mb, m, args);
        }

        /// <summary>An exception is logged, as in Unity, and the loop goes on.</summary>
        static void Invoke(MonoBehaviour mb, MethodInfo m, object[] args)
        {
            try { m.Invoke(mb, args); }
            catch (TargetInvocationException e) { Debug.LogException(e.InnerException); }
        }

        static MethodInfo Method(Type type, string name, int argc)
        {
            string key = type.FullName + "." + name + "/" + argc;
            if (methods.TryGetValue(key, out MethodInfo m)) return m;
            for (Type t = type; m == null && t != typeof(MonoBehaviour); t = t.BaseType)
            {
                m = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                    .FirstOrDefault(x => x.Name == name && x.GetParameters().Length == argc);
            }
            return methods[key] = m;
        }

        /// <summary>Instantiate: copies the tree, points references inside it at the copies, keeps
        /// the local position, then runs Awake and OnEnable when it is active.</summary>
        internal static GameObject Clone(GameObject original, Transform parent)
        {
            Dictionary<Object, Object> map = new Dictionary<Object, Object>();
            GameObject copy = Copy(original.transform, map);
            foreach (KeyValuePair<Object, Object> pair in map)
            {
                if (!(pair.Key is Component) || pair.Key is Transform) continue;
                for (Type t = pair.Key.GetType(); t != typeof(Component); t = t.BaseType)
                {
                    if (t == typeof(MonoBehaviour)) continue;
                    // Fields are copied whether or not Unity would serialize them, private ones
                    // included, whereas Unity's Instantiate carries over only serialized fields
                    // and leaves the rest at their defaults.
                    foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                        f.SetValue(pair.Value, Remap(f.GetValue(pair.Key), map));
                }
            }
            copy.name = original.name + "(Clone)";
            copy.transform.SetParent(parent, false);
            Enable(copy.transform);
            return copy;
        }

        static GameObject Copy(Transform source, Dictionary<Object, Object> map)
        {
            GameObject go = new GameObject(source.name) { active = source.gameObject.active };
            map[source.gameObject] = go;
            map[source] = go.transform;
            go.transform.localPosition = source.localPosition;
            go.transform.localScale = source.localScale;
            go.transform.localEulerAngles = source.localEulerAngles;
            foreach (Component c in source.gameObject.components)
            {
                if (c is Transform) continue;
                Component n = (Component)Activator.CreateInstance(c.GetType(), true);
                go.Attach(n);
                map[c] = n;
            }
            foreach (Transform child in source.children) Copy(child, map).transform.SetParent(go.transform, false);
            return go;
        }

        static object Remap(object value, Dictionary<Object, Object> map)
        {
            if (value is Object o) return map.TryGetValue(o, out Object copy) ? copy : o;
            if (value is Array a && a.Rank == 1)
            {
                Array n = (Array)a.Clone();
                for (int i = 0; i < a.Length; i++) n.SetValue(Remap(a.GetValue(i), map), i);
                return n;
            }
            if (value is IList l && value.GetType().IsGenericType)
            {
                IList n = (IList)Activator.CreateInstance(value.GetType());
                foreach (object e in l) n.Add(Remap(e, map));
                return n;
            }
            // Any other reference, such as an instance of a plain class, stays shared between
            // original and copy, whereas Unity gives the copy its own instance of a serializable
            // class.
            return value;
        }
    }
}
