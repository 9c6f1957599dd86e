// Stands in for Unity's engine: Object, GameObject, Component, Behaviour, MonoBehaviour, Transform.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public enum SendMessageOptions { RequireReceiver, DontRequireReceiver }

    [AttributeUsage(AttributeTargets.Field)]
    public class SerializeField : Attribute { }

    public class Object
    {
        internal bool dead;
        string objName;
        public virtual string name { get => objName; set => objName = value; }
        public static bool operator ==(Object a, Object b)
        {
            bool an = a is null || a.dead, bn = b is null || b.dead;
            return an || bn ? an && bn : ReferenceEquals(a, b);
        }
        public static bool operator !=(Object a, Object b) => !(a == b);
        public static implicit operator bool(Object o) => !(o is null) && !o.dead;
        public override bool Equals(object o) => o is Object x ? this == x : o == null && dead;
        public override int GetHashCode() => base.GetHashCode();
        public override string ToString() => name;

        public static void Destroy(Object obj, float t = 0) => Host.Destroy(obj, t);
        /// <summary>
        /// Any object takes its whole root hierarchy into the persistent scene without a warning;
        /// Unity warns when the object given is not a root.
        /// </summary>
        public static void DontDestroyOnLoad(Object obj) => Host.Go(obj).transform.root.gameObject.SetScene(SceneManagement.SceneManager.persistent);
        public static T Instantiate<T>(T original) where T : Object => Host.Clone(original, null, null);
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object => Host.Clone(original, position, rotation);
        public static Object[] FindObjectsOfType(Type type) => Host.LiveComponents().Where(type.IsInstanceOfType).ToArray<Object>();
        public static T[] FindObjectsOfType<T>() where T : Object => Host.LiveComponents().OfType<T>().ToArray();
        public static T FindObjectOfType<T>() where T : Object => Host.LiveComponents().OfType<T>().FirstOrDefault();
    }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> comps = new List<Component>();
        internal SceneManagement.SceneData scene;
        bool active = true;
        /// <summary>
        /// Any string is accepted as a tag here; Unity throws when a tag not defined in the project
        /// is assigned.
        /// </summary>
        public string tag { get; set; } = "Untagged";
        public int layer { get; set; }
        public Transform transform { get; internal set; }

        public GameObject(string name) : this(name, SceneManagement.SceneManager.Target) { }
        internal GameObject(string name, SceneManagement.SceneData scene)
        {
            this.name = name;
            this.scene = scene;
            transform = (Transform)Host.Attach(this, typeof(Transform));
            Host.objects.Add(this);
        }
        public static GameObject Prefab(string name) => new GameObject(name, null);

        public GameObject gameObject => this;
        public bool activeSelf => active;
        public bool activeInHierarchy => active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);
        internal bool Live => !dead && scene != null && activeInHierarchy;
        public void SetActive(bool value)
        {
            if (active == value) return;
            active = value;
            Host.SyncTree(this);
        }
        internal void SetScene(SceneManagement.SceneData s)
        {
            scene = s;
            foreach (Transform child in transform.kids) child.gameObject.SetScene(s);
        }

        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));
        public Component AddComponent(Type type)
        {
            Component c = Host.Attach(this, type);
            Host.Sync(c);
            return c;
        }
        public T GetComponent<T>() => comps.OfType<T>().FirstOrDefault();
        public T GetComponentInChildren<T>(bool includeInactive = false) => GetComponentsInChildren<T>(includeInactive).FirstOrDefault();
        public T[] GetComponentsInChildren<T>(bool includeInactive = false) => Tree(includeInactive).SelectMany(g => g.comps.OfType<T>()).ToArray();
        public T GetComponentInParent<T>()
        {
            for (Transform t = transform; t != null; t = t.parent)
                if (t.gameObject.activeInHierarchy && t.gameObject.GetComponent<T>() is T found) return found;
            return default;
        }
        internal IEnumerable<GameObject> Tree(bool includeInactive = true)
        {
            if (!includeInactive && !activeInHierarchy) yield break;
            yield return this;
            foreach (Transform child in transform.kids.ToArray())
                foreach (GameObject g in child.gameObject.Tree(includeInactive)) yield return g;
        }
        public void SendMessage(string method, SendMessageOptions options) => SendMessage(method, null, options);
        public void SendMessage(string method, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver)
        {
            bool received = false;
            foreach (MonoBehaviour m in comps.OfType<MonoBehaviour>().ToArray())
                received |= Host.Call(m, method, value) != Host.Missing;
            if (!received && options == SendMessageOptions.RequireReceiver) Debug.LogError("SendMessage " + method + " has no receiver on " + name);
        }
        public static GameObject Find(string name) => Host.objects.FirstOrDefault(g => g.Live && g.name == name);
    }

    public class Component : Object
    {
        internal GameObject go;
        internal bool awoken, onEnabled, started;
        public GameObject gameObject => go;
        public Transform transform => go.transform;
        public override string name { get => go.name; set => go.name = value; }
        public string tag { get => go.tag; set => go.tag = value; }
        public T GetComponent<T>() => go.GetComponent<T>();
        public T GetComponentInChildren<T>(bool includeInactive = false) => go.GetComponentInChildren<T>(includeInactive);
        public T[] GetComponentsInChildren<T>(bool includeInactive = false) => go.GetComponentsInChildren<T>(includeInactive);
        public T GetComponentInParent<T>() => go.GetComponentInParent<T>();
        public bool CompareTag(string t) => go.tag == t;
        public void SendMessage(string method, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver) => go.SendMessage(method, value, options);
    }

    public class Behaviour : Component
    {
        bool isEnabled = true;
        public bool enabled
        {
            get => isEnabled;
            set { if (isEnabled == value) return; isEnabled = value; Host.Sync(this); }
        }
    }

    public class MonoBehaviour : Behaviour
    {
        public static void print(object message) => Debug.Log(message);
        public void Invoke(string method, float time) => InvokeRepeating(method, time, -1);
        public void InvokeRepeating(string method, float time, float repeatRate) =>
            Host.invokes.Add(new Host.Invocation { owner = this, method = method, due = Time.time + time, rate = repeatRate });
        public void CancelInvoke() => Host.invokes.RemoveAll(i => i.owner == (object)this);
        public void CancelInvoke(string method) => Host.invokes.RemoveAll(i => i.owner == (object)this && i.method == method);
        public bool IsInvoking(string method) => Host.invokes.Any(i => i.owner == (object)this && i.method == method);
        public Coroutine StartCoroutine(string method) => StartCoroutine((IEnumerator)Host.Method(GetType(), method).Invoke(this, null));
        public Coroutine StartCoroutine(IEnumerator routine)
        {
            if (!gameObject.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because " + name + " is inactive");
                return null;
            }
            var c = new Coroutine { owner = this };
            c.stack.Push(routine);
            Host.coroutines.Add(c);
            Host.Step(c);
            return c;
        }
        public void StopAllCoroutines() => Host.coroutines.RemoveAll(c => c.owner == (object)this);
    }

    public class Transform : Component
    {
        internal Vector3 lp, ls = Vector3.one;
        internal Quaternion lr = Quaternion.identity;
        internal Transform up;
        internal readonly List<Transform> kids = new List<Transform>();

        public Vector3 localPosition { get => lp; set => lp = value; }
        public Quaternion localRotation { get => lr; set => lr = value; }
        public Vector3 localScale { get => ls; set => ls = value; }
        public Vector3 position
        {
            get => up == null ? lp : up.TransformPoint(lp);
            set => lp = up == null ? value : up.InverseTransformPoint(value);
        }
        public Quaternion rotation
        {
            get => up == null ? lr : up.rotation * lr;
            set => lr = up == null ? value : up.rotation.Inverse() * value;
        }
        public Vector3 lossyScale => up == null ? ls : Vector3.Scale(up.lossyScale, ls);
        public Vector3 TransformPoint(Vector3 p)
        {
            Vector3 local = lp + lr * Vector3.Scale(ls, p);
            return up == null ? local : up.TransformPoint(local);
        }
        public Vector3 InverseTransformPoint(Vector3 p)
        {
            if (up != null) p = up.InverseTransformPoint(p);
            Vector3 v = lr.Inverse() * (p - lp);
            return new Vector3(Div(v.x, ls.x), Div(v.y, ls.y), Div(v.z, ls.z));
        }
        static float Div(float a, float b) => b == 0 ? 0 : a / b;

        public Transform parent { get => up; set => SetParent(value, true); }
        public Transform root => up == null ? this : up.root;
        public int childCount => kids.Count;
        public Transform GetChild(int index) => kids[index];
        public void SetParent(Transform p, bool worldPositionStays = true)
        {
            Vector3 pos = position, scale = lossyScale;
            Quaternion rot = rotation;
            bool wasLive = go.Live;
            up?.kids.Remove(this);
            up = p;
            p?.kids.Add(this);
            if (p != null) go.SetScene(p.go.scene);
            if (worldPositionStays)
            {
                position = pos;
                rotation = rot;
                if (p != null) { Vector3 ps = p.lossyScale; ls = new Vector3(Div(scale.x, ps.x), Div(scale.y, ps.y), Div(scale.z, ps.z)); }
            }
            if (wasLive != go.Live) Host.SyncTree(go);
        }
        public Transform FindChild(string n)
        {
            Transform t = this;
            foreach (string part in n.Split('/')) if ((t = t.kids.FirstOrDefault(k => k.name == part)) == null) return null;
            return t;
        }
    }

    public sealed class Coroutine
    {
        internal MonoBehaviour owner;
        internal readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
        internal float until;
        internal int frame;
        internal object waitFor;
        internal bool done;
    }

    public sealed class WaitForSeconds
    {
        internal float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }
}
