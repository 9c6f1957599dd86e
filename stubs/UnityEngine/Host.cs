// Stands in for Unity's engine: the player loop (frames, time, lifecycle calls, invokes, coroutines, destroys) and scenes.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public static class Host
    {
        public const float FrameTime = 0.02f;
        internal class Invocation { public MonoBehaviour owner; public string method; public float due, rate; }
        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<Component> comps = new List<Component>();
        internal static readonly List<Invocation> invokes = new List<Invocation>();
        internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
        static readonly List<(Object obj, float at)> destroys = new List<(Object, float)>();
        internal static int building, frame;
        internal static bool inFrame;
        static double time, unscaled, fixedTime;
        static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();

        public static void Reset()
        {
            // OnDisable only, as on unload, so static event subscriptions do not outlive the objects
            foreach (Component c in comps.ToArray()) if (c is MonoBehaviour m && m.onEnabled) { m.onEnabled = false; Call(m, "OnDisable"); }
            foreach (GameObject g in objects) { g.dead = true; foreach (Component c in g.comps) c.dead = true; }
            objects.Clear(); comps.Clear(); invokes.Clear(); coroutines.Clear(); destroys.Clear();
            building = frame = 0;
            inFrame = false;
            time = unscaled = fixedTime = 0;
            Time.timeScale = 1; Time.fixedDeltaTime = FrameTime; Time.deltaTime = Time.unscaledDeltaTime = FrameTime;
            SceneManager.Reset();
            Physics2D.touching.Clear();
            Input.Reset();
            // A fixed seed repeats the same random sequence after every reset; Unity seeds its
            // generator differently on each run.
            Random.rng = new System.Random(1);
            Application.Reset();
        }

        public static void PressKey(KeyCode key) => Input.pending.Add(key);

        public static void Wait(float seconds)
        {
            for (int n = (int)Math.Ceiling(seconds / FrameTime - 1e-3); n > 0 && !Application.IsQuitting; n--) Frame();
        }

        public static void Frame()
        {
            inFrame = true;
            frame++;
            Input.NewFrame();
            // Every frame lasts exactly FrameTime here, so time advances the same way on each run;
            // in Unity, delta time follows the real frame duration.
            Time.unscaledDeltaTime = FrameTime;
            unscaled += FrameTime;
            time += FrameTime * Time.timeScale;
            for (float dt = Time.fixedDeltaTime; fixedTime + dt <= time + 1e-6; fixedTime += dt)
            {
                Time.deltaTime = dt;
                Tick("FixedUpdate");
                Physics2D.Step(dt);
            }
            Time.deltaTime = FrameTime * Time.timeScale;
            Tick("Update");
            foreach (Invocation i in invokes.OrderBy(i => i.due).ToArray())
            {
                while (invokes.Contains(i) && i.due <= Time.time + 1e-6)
                {
                    if (!i.owner) { invokes.Remove(i); break; }
                    if (i.rate > 0) i.due += i.rate; else invokes.Remove(i);
                    Call(i.owner, i.method);
                }
            }
            foreach (Coroutine c in coroutines.ToArray())
                if (coroutines.Contains(c) && c.frame < frame && Time.time >= c.until - 1e-6
                    && (c.waitFor is Coroutine w ? w.done : !(c.waitFor is AsyncOperation a) || a.isDone)) Step(c);
            Tick("LateUpdate");
            Animator.all.RemoveAll(a => a.dead);
            // Animators advance after LateUpdate here; Unity runs its animation update before
            // LateUpdate.
            foreach (Animator a in Animator.all.Where(a => a.go.Live).ToArray()) a.Advance();
            Flush();
            SceneManager.RunPending();
            inFrame = false;
        }

        internal static float Now => (float)time;
        internal static float UnscaledNow => (float)unscaled;

        static void Tick(string method)
        {
            MonoBehaviour[] all = comps.OfType<MonoBehaviour>().ToArray();
            foreach (MonoBehaviour m in all) if (m.onEnabled && !m.started) Begin(m);
            foreach (MonoBehaviour m in all)
            {
                if (m.onEnabled && !m.started) Begin(m);
                if (m.onEnabled) Call(m, method);
            }
        }

        static void Begin(MonoBehaviour m)
        {
            m.started = true;
            if (Call(m, "Start") is IEnumerator e && m.onEnabled) m.StartCoroutine(e);
        }

        internal static IEnumerable<Component> LiveComponents() => comps.Where(c => !c.dead && c.go.Live);

        internal static void Step(Coroutine c)
        {
            while (c.stack.Count > 0)
            {
                IEnumerator e = c.stack.Peek();
                bool more;
                try { more = e.MoveNext(); }
                catch (Exception ex) { Debug.LogError(ex.ToString()); c.stack.Clear(); break; }
                if (!more) { c.stack.Pop(); continue; }
                object y = e.Current;
                if (y is IEnumerator inner) { c.stack.Push(inner); continue; }
                c.frame = frame;
                c.until = y is WaitForSeconds s ? Time.time + s.seconds : 0;
                c.waitFor = y;
                return;
            }
            c.done = true;
            coroutines.Remove(c);
        }

        internal static MethodInfo Method(Type type, string name)
        {
            if (methods.TryGetValue((type, name), out MethodInfo m)) return m;
            for (Type t = type; m == null && t != null && t != typeof(MonoBehaviour); t = t.BaseType)
                m = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                    .FirstOrDefault(x => x.Name == name && x.GetParameters().Length <= 1);
            return methods[(type, name)] = m;
        }

        internal static readonly object Missing = new object();
        internal static object Call(MonoBehaviour m, string name, object arg = null)
        {
            MethodInfo mi = Method(m.GetType(), name);
            if (mi == null) return Missing;
            try { return mi.Invoke(m, mi.GetParameters().Length == 0 ? null : new[] { arg }); }
            catch (TargetInvocationException ex) { Debug.LogError(ex.InnerException?.ToString()); return null; }
        }

        internal static Component Attach(GameObject g, Type type)
        {
            var c = (Component)Activator.CreateInstance(type, true);
            c.go = g;
            if (c is RectTransform r && g.transform is Transform old)
            {
                if (old is RectTransform) return old;
                (r.lp, r.lr, r.ls, r.up) = (old.lp, old.lr, old.ls, old.up);
                r.kids.AddRange(old.kids);
                foreach (Transform k in r.kids) k.up = r;
                if (r.up != null) r.up.kids[r.up.kids.IndexOf(old)] = r;
                g.comps[0] = r;
                comps[comps.IndexOf(old)] = r;
                g.transform = r;
                old.dead = true;
                return r;
            }
            g.comps.Add(c);
            comps.Add(c);
            return c;
        }

        internal static void Sync(Component c)
        {
            if (building > 0 || c.dead || !(c is MonoBehaviour m)) return;
            if (!m.awoken && m.go.Live) { m.awoken = true; Call(m, "Awake"); }
            bool on = m.awoken && !m.dead && m.go.Live && m.enabled;
            if (on == m.onEnabled) return;
            m.onEnabled = on;
            Call(m, on ? "OnEnable" : "OnDisable");
            if (!on && !m.go.activeInHierarchy) m.StopAllCoroutines();
        }

        internal static void SyncTree(GameObject g)
        {
            foreach (GameObject o in g.Tree().ToArray()) foreach (Component c in o.comps.ToArray()) Sync(c);
        }

        internal static GameObject Go(Object o) => o as GameObject ?? ((Component)o).gameObject;

        internal static void Destroy(Object obj, float t)
        {
            if (obj) destroys.Add((obj, Time.time + t));
        }

        internal static void Flush()
        {
            for (int i = 0; i < destroys.Count; i++)
                if (destroys[i].at <= Time.time + 1e-6) { Object o = destroys[i].obj; destroys.RemoveAt(i--); Kill(o); }
        }

        internal static void Kill(Object o)
        {
            if (!o) return;
            if (o is Component c)
            {
                // Destroying a Transform destroys its GameObject here; Unity refuses with an error
                // and keeps the object.
                if (c is Transform) { Kill(c.go); return; }
                c.dead = true;
                if (c is MonoBehaviour m)
                {
                    if (m.onEnabled) { m.onEnabled = false; Call(m, "OnDisable"); }
                    if (m.awoken) Call(m, "OnDestroy");
                    m.CancelInvoke(); m.StopAllCoroutines();
                }
                c.go.comps.Remove(c);
                comps.Remove(c);
                return;
            }
            var g = (GameObject)o;
            foreach (GameObject x in g.Tree().Reverse().ToArray())
            {
                foreach (Component k in x.comps.Where(k => !(k is Transform)).ToArray()) Kill(k);
                x.dead = x.transform.dead = true;
                objects.Remove(x);
                comps.Remove(x.transform);
            }
            g.transform.up?.kids.Remove(g.transform);
        }

        internal static T Clone<T>(T original, Vector3? position, Quaternion? rotation) where T : Object
        {
            GameObject src = Go(original);
            var map = new Dictionary<Object, Object>();
            building++;
            try
            {
                Copy(src, SceneManager.Target, null, map);
                foreach (var pair in map) if (pair.Key is Component c && !(c is Transform)) CopyFields(c, pair.Value, map, c.GetType());
            }
            finally { building--; }
            var root = (GameObject)map[src];
            root.name = src.name + "(Clone)";
            if (position.HasValue) { root.transform.position = position.Value; root.transform.rotation = rotation.Value; }
            SyncTree(root);
            return (T)map[original];
        }

        static void Copy(GameObject src, SceneData scene, Transform parent, Dictionary<Object, Object> map)
        {
            var g = new GameObject(src.name, scene) { tag = src.tag, layer = src.layer };
            if (!src.activeSelf) g.SetActive(false);
            map[src] = g;
            g.transform.lp = src.transform.lp; g.transform.lr = src.transform.lr; g.transform.ls = src.transform.ls;
            if (parent != null) { g.transform.up = parent; parent.kids.Add(g.transform); }
            foreach (Component c in src.comps) map[c] = c is Transform && !(c is RectTransform) ? g.transform : Attach(g, c.GetType());
            if (g.transform is RectTransform rt) rt.sizeDelta = ((RectTransform)src.transform).sizeDelta;
            foreach (Transform child in src.transform.kids) Copy(child.gameObject, scene, g.transform, map);
        }

        static void CopyFields(object from, object to, Dictionary<Object, Object> map, Type type)
        {
            for (Type t = type; t != null && t != typeof(Component) && t != typeof(object); t = t.BaseType)
            {
                bool engine = t.Assembly == typeof(Host).Assembly;
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if (!f.IsDefined(typeof(NonSerializedAttribute)) && !f.IsInitOnly && (engine || (f.IsPublic || f.IsDefined(typeof(SerializeField))) && Serialisable(f.FieldType)))
                        f.SetValue(to, CopyValue(f.GetValue(from), map));
            }
        }

        static bool Serialisable(Type t) => t.IsPrimitive || t.IsEnum || t == typeof(string) || t.Assembly == typeof(Host).Assembly || typeof(Object).IsAssignableFrom(t)
            || t.IsArray && Serialisable(t.GetElementType())
            || t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>) && Serialisable(t.GetGenericArguments()[0])
            || t.IsDefined(typeof(SerializableAttribute), false) && t.Assembly != typeof(object).Assembly && !typeof(Delegate).IsAssignableFrom(t);

        static object CopyValue(object v, Dictionary<Object, Object> map)
        {
            if (v is Object o) return map.TryGetValue(o, out Object m) ? m : o;
            if (v is Delegate d && d.Target is Object dt && map.TryGetValue(dt, out Object dm)) return Delegate.CreateDelegate(d.GetType(), dm, d.Method);
            if (v == null || v is string || v is Delegate) return v;
            Type t = v.GetType();
            if (v is Array a)
            {
                var r = (Array)a.Clone();
                for (int i = 0; i < r.Length; i++) r.SetValue(CopyValue(a.GetValue(i), map), i);
                return r;
            }
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
            {
                var r = (IList)Activator.CreateInstance(t);
                foreach (object x in (IList)v) r.Add(CopyValue(x, map));
                return r;
            }
            if (t.IsPrimitive || t.IsEnum || t.IsValueType && t.Assembly == typeof(Host).Assembly || t.Assembly == typeof(object).Assembly) return v;
            object copy = System.Runtime.CompilerServices.RuntimeHelpers.GetUninitializedObject(t);
            CopyFields(v, copy, map, t);
            return copy;
        }
    }

    public static class Time
    {
        public static float time => Host.Now;
        public static float unscaledTime => Host.UnscaledNow;
        public static float deltaTime { get; internal set; } = Host.FrameTime;
        public static float unscaledDeltaTime { get; internal set; } = Host.FrameTime;
        public static float timeScale { get; set; } = 1;
        public static float fixedDeltaTime { get; set; } = Host.FrameTime;
    }

    public class AsyncOperation
    {
        public bool isDone { get; internal set; }
    }
}

namespace UnityEngine.SceneManagement
{
    public enum LoadSceneMode { Single, Additive }

    internal class SceneData
    {
        public string name;
        public bool loaded = true;
    }

    public struct Scene
    {
        internal SceneData data;
        public string name => data?.name;
        public bool isLoaded => data != null && data.loaded;
        public static bool operator ==(Scene a, Scene b) => a.data == b.data;
        public static bool operator !=(Scene a, Scene b) => a.data != b.data;
        public override bool Equals(object o) => o is Scene s && s == this;
        public override int GetHashCode() => data?.GetHashCode() ?? 0;
    }

    public static class SceneManager
    {
        static readonly Dictionary<string, Action> builders = new Dictionary<string, Action>();
        static readonly List<SceneData> loaded = new List<SceneData> { new SceneData { name = "" } };
        static readonly List<(string name, LoadSceneMode mode, AsyncOperation op)> pending = new List<(string, LoadSceneMode, AsyncOperation)>();
        internal static readonly SceneData persistent = new SceneData { name = "DontDestroyOnLoad" };
        static SceneData active = loaded[0], built;
        static bool loading;
        internal static SceneData Target => built ?? active;

        internal static void Reset()
        {
            pending.Clear();
            loaded.Clear();
            loaded.Add(active = new SceneData { name = "" });
            built = null;
        }

        public static void AddBuilder(string sceneName, Action build) => builders[sceneName] = build;
        public static Scene GetActiveScene() => new Scene { data = active };
        public static Scene GetSceneByName(string name) => new Scene { data = loaded.FirstOrDefault(s => s.name == name) };
        public static bool SetActiveScene(Scene scene)
        {
            if (!scene.isLoaded) return false;
            active = scene.data;
            return true;
        }

        public static void LoadScene(string sceneName) => LoadSceneAsync(sceneName, LoadSceneMode.Single);
        public static AsyncOperation LoadSceneAsync(string sceneName, LoadSceneMode mode = LoadSceneMode.Single)
        {
            var op = new AsyncOperation();
            pending.Add((sceneName, mode, op));
            // Outside a frame, the load finishes before this returns; Unity's LoadScene and
            // LoadSceneAsync complete no earlier than a later frame.
            if (!Host.inFrame && !loading) RunPending();
            return op;
        }

        public static void UnloadScene(string sceneName)
        {
            SceneData s = loaded.FirstOrDefault(x => x.name == sceneName);
            if (s == null) return;
            s.loaded = false;
            loaded.Remove(s);
            foreach (GameObject g in Host.objects.Where(g => g.scene == s && g.transform.parent == null).ToArray()) Object.Destroy(g);
            if (active == s) active = loaded.LastOrDefault() ?? active;
        }

        internal static void RunPending()
        {
            loading = true;
            try
            {
                while (pending.Count > 0)
                {
                    var (name, mode, op) = pending[0];
                    pending.RemoveAt(0);
                    Load(name, mode);
                    op.isDone = true;
                }
            }
            finally { loading = false; }
        }

        static void Load(string name, LoadSceneMode mode)
        {
            if (!builders.TryGetValue(name, out Action build)) { Debug.LogError("Scene '" + name + "' has no builder"); return; }
            if (mode == LoadSceneMode.Single)
            {
                foreach (GameObject g in Host.objects.Where(g => g.scene != null && g.scene != persistent && g.transform.parent == null).ToArray()) Host.Kill(g);
                foreach (SceneData s in loaded) s.loaded = false;
                loaded.Clear();
            }
            var scene = new SceneData { name = name };
            loaded.Add(scene);
            if (mode == LoadSceneMode.Single) active = scene;
            Host.building++;
            built = scene;
            try { build(); }
            finally { Host.building--; built = null; }
            foreach (Component c in Host.comps.Where(c => c.go.scene == scene).ToArray()) Host.Sync(c);
        }
    }
}
