// Stands in for Unity's engine: Application, Debug, Input, Screen, Camera, Animator, audio, WWW, Social and the Android bridge.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine.SocialPlatforms;

namespace UnityEngine
{
    public enum RuntimePlatform { OSXPlayer, WindowsPlayer, IPhonePlayer, Android, LinuxPlayer }
    public enum NetworkReachability { NotReachable, ReachableViaCarrierDataNetwork, ReachableViaLocalAreaNetwork }
    public enum SystemLanguage { Chinese, English, French, German, Japanese, Korean, Russian, Spanish }
    public enum KeyCode { Escape = 27 }
    public enum AnimatorUpdateMode { Normal, UnscaledTime }

    public static class Application
    {
        public static readonly List<string> OpenedUrls = new List<string>();
        public static bool IsQuitting { get; private set; }
        /// <summary>
        /// Always reports Linux here, unlike Unity, which reports the platform actually running.
        /// </summary>
        public static RuntimePlatform platform => RuntimePlatform.LinuxPlayer;
        public static string dataPath { get; set; } = AppContext.BaseDirectory.TrimEnd('/', '\\');
        /// <summary>
        /// Same folder as dataPath in this stub, unlike Unity, where the persistent path is a
        /// separate writable folder.
        /// </summary>
        public static string persistentDataPath => dataPath;
        public static string streamingAssetsPath => dataPath + "/StreamingAssets";
        public static string productName => "Game";
        public static SystemLanguage systemLanguage => SystemLanguage.English;
        public static NetworkReachability internetReachability { get; set; } = NetworkReachability.ReachableViaLocalAreaNetwork;
        public static void OpenURL(string url) { Debug.Log("OpenURL " + url); OpenedUrls.Add(url); }
        /// <summary>
        /// Only sets a flag here; Unity closes the player.
        /// </summary>
        public static void Quit() => IsQuitting = true;
        internal static void Reset()
        {
            IsQuitting = false;
            OpenedUrls.Clear();
            internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
            Social.Active = new Social.Local();
        }
    }

    public static class Debug
    {
        public static void Log(object message) => Console.Error.WriteLine(message);
        public static void LogWarning(object message) => Console.Error.WriteLine("warning: " + message);
        public static void LogError(object message) => Console.Error.WriteLine("error: " + message);
    }

    public static class Input
    {
        internal static HashSet<KeyCode> pending = new HashSet<KeyCode>(), down = new HashSet<KeyCode>();
        public static Vector3 mousePosition { get; set; }
        public static bool GetKeyDown(KeyCode key) => down.Contains(key);
        internal static void NewFrame() { down = pending; pending = new HashSet<KeyCode>(); }
        internal static void Reset() { pending.Clear(); down.Clear(); mousePosition = Vector3.zero; }
    }

    public static class Screen
    {
        public static int width => 720;
        public static int height => 1280;
        public static int sleepTimeout { get; set; }
    }

    public class Camera : Behaviour
    {
        public float orthographicSize = 5;
        public bool orthographic = true;
        public float aspect = (float)Screen.width / Screen.height;
        public int pixelWidth => Screen.width;
        public int pixelHeight => Screen.height;
        static readonly List<Camera> all = new List<Camera>();
        public Camera() => all.Add(this);
        public static Camera main { get { all.RemoveAll(c => c.dead); return all.FirstOrDefault(c => c.enabled && c.go.Live && c.CompareTag("MainCamera")); } }
        public Vector3 ScreenToWorldPoint(Vector3 p)
        {
            Vector3 c = transform.position;
            return new Vector3(c.x + (p.x / pixelWidth - 0.5f) * 2 * orthographicSize * aspect, c.y + (p.y / pixelHeight - 0.5f) * 2 * orthographicSize, c.z + p.z);
        }
    }

    public struct AnimatorStateInfo
    {
        internal string state;
        public bool IsName(string name) => state == name;
    }

    public class Animator : Behaviour
    {
        internal static readonly List<Animator> all = new List<Animator>();
        public Animator() => all.Add(this);
        public AnimatorUpdateMode updateMode;
        Dictionary<string, List<(float time, string message)>> clips = new Dictionary<string, List<(float, string)>>();
        [NonSerialized] string state;
        [NonSerialized] float elapsed;
        [NonSerialized] List<(float time, string message)> events = new List<(float, string)>();

        public void AddClip(string clip, float time, string message)
        {
            if (!clips.TryGetValue(clip, out var list)) clips[clip] = list = new List<(float, string)>();
            list.Add((time, message));
        }
        public void SetTrigger(string name) => Play(name);
        public void Play(string name)
        {
            state = name;
            elapsed = 0;
            events = clips.TryGetValue(name, out var list) ? list.OrderBy(e => e.time).ToList() : new List<(float, string)>();
        }
        public void Stop() => events.Clear();
        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layer) => new AnimatorStateInfo { state = state };
        internal void Advance()
        {
            if (!enabled || events.Count == 0) return;
            elapsed += (updateMode == AnimatorUpdateMode.UnscaledTime ? Time.unscaledDeltaTime : Time.deltaTime);
            while (events.Count > 0 && events[0].time <= elapsed + 1e-5f && this)
            {
                string message = events[0].message;
                events.RemoveAt(0);
                SendMessage(message, null, SendMessageOptions.DontRequireReceiver);
            }
        }
    }

    public class AudioSource : Behaviour
    {
        public float volume = 1;
        [NonSerialized] bool playing;
        public bool isPlaying => playing;
        public void Play() => playing = true;
        public void Stop() => playing = false;
    }

    public class WWW
    {
        /// <summary>
        /// Always done in this stub, as the constructor reads local files at once, unlike Unity's
        /// WWW, which loads asynchronously.
        /// </summary>
        public bool isDone => true;
        public byte[] bytes { get; } = new byte[0];
        public Texture2D texture => new Texture2D(2, 2);
        public string error { get; }
        public WWW(string url)
        {
            string path = url.StartsWith("file://") ? url.Substring(7) : url;
            if (!path.Contains("://") && File.Exists(path)) bytes = File.ReadAllBytes(path);
            else error = "cannot read " + url;
        }
        public void Dispose() { }
    }

    public class AndroidJavaObject
    {
        public AndroidJavaObject(string className) => throw new Exception("AndroidJavaObject " + className + ": not on Android");
        public T Call<T>(string method) => throw new Exception("not on Android");
        public T CallStatic<T>(string method) => throw new Exception("not on Android");
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className) : base(className) { }
    }

    public static class Social
    {
        public static ISocialPlatform Active { get; set; } = new Local();
        public static ILocalUser localUser => Active.localUser;
        public static void ReportScore(long score, string board, Action<bool> callback) => Active.ReportScore(score, board, callback);

        internal class Local : ISocialPlatform, ILocalUser
        {
            public ILocalUser localUser => this;
            public bool authenticated { get; private set; }
            public void Authenticate(Action<bool> callback) { authenticated = true; callback?.Invoke(true); }
            public void ReportScore(long score, string board, Action<bool> callback) => callback?.Invoke(authenticated);
        }
    }
}

namespace UnityEngine.SocialPlatforms
{
    public interface ILocalUser
    {
        bool authenticated { get; }
        void Authenticate(Action<bool> callback);
    }

    public interface ISocialPlatform
    {
        ILocalUser localUser { get; }
        void ReportScore(long score, string board, Action<bool> callback);
    }
}
