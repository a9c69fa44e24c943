// Stands in for the Unity engine: the small value types, attributes, Application, GUIUtility (the
// clipboard), Handheld, TouchScreenKeyboard, WWW, the yield instructions, audio, JsonUtility and
// SceneManager.
using System;
using System.Net.Http;
using System.Text.Json;

namespace UnityEngine
{
    /// <summary>
    /// Holds the small value types, attributes and host-facing services. Services that would reach
    /// the device print a line on the console instead. WWW downloads on a worker thread, and a
    /// coroutine polls that download through isDone.
    /// </summary>
    public struct Vector2
    {
        public float x, y;
        public Vector2(float x, float y) { this.x = x; this.y = y; }
    }

    public struct Vector3
    {
        public float x, y, z;
        public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
        public static Vector3 zero { get { return new Vector3(0, 0, 0); } }
        public static Vector3 one { get { return new Vector3(1, 1, 1); } }
        public static Vector3 operator +(Vector3 a, Vector3 b) { return new Vector3(a.x + b.x, a.y + b.y, a.z + b.z); }
        public static Vector3 operator -(Vector3 a, Vector3 b) { return new Vector3(a.x - b.x, a.y - b.y, a.z - b.z); }
        public static Vector3 operator *(Vector3 a, float d) { return new Vector3(a.x * d, a.y * d, a.z * d); }
        public static Vector3 Lerp(Vector3 a, Vector3 b, float t) { return a + (b - a) * t; }
        /// <summary>
        /// Components must match exactly in this stub; Unity's Vector3 == treats vectors that
        /// differ by a tiny amount as equal.
        /// </summary>
        public static bool operator ==(Vector3 a, Vector3 b) { return a.x == b.x && a.y == b.y && a.z == b.z; }
        public static bool operator !=(Vector3 a, Vector3 b) { return !(a == b); }
        public override bool Equals(object o) { return o is Vector3 v && v == this; }
        public override int GetHashCode() { return (x, y, z).GetHashCode(); }
        public override string ToString() { return "(" + x + ", " + y + ", " + z + ")"; }
    }

    public struct Vector4
    {
        public float x, y, z, w;
        public Vector4(float x, float y, float z, float w) { this.x = x; this.y = y; this.z = z; this.w = w; }
    }

    public struct Rect
    {
        public float x, y, width, height;
        public Rect(float x, float y, float width, float height) { this.x = x; this.y = y; this.width = width; this.height = height; }
    }

    public struct Color
    {
        public float r, g, b, a;
        public Color(float r, float g, float b) : this(r, g, b, 1f) { }
        public Color(float r, float g, float b, float a) { this.r = r; this.g = g; this.b = b; this.a = a; }
        public static Color white { get { return new Color(1, 1, 1, 1); } }
        public static Color Lerp(Color x, Color y, float t)
        {
            return new Color(x.r + (y.r - x.r) * t, x.g + (y.g - x.g) * t, x.b + (y.b - x.b) * t, x.a + (y.a - x.a) * t);
        }
        public static bool operator ==(Color x, Color y) { return x.r == y.r && x.g == y.g && x.b == y.b && x.a == y.a; }
        public static bool operator !=(Color x, Color y) { return !(x == y); }
        public override bool Equals(object o) { return o is Color c && c == this; }
        public override int GetHashCode() { return (r, g, b, a).GetHashCode(); }
    }

    public static class Mathf
    {
        public static float Abs(float f) { return Math.Abs(f); }
        public static float Floor(float f) { return (float)Math.Floor(f); }
        public static float Clamp01(float f) { return f < 0 ? 0 : f > 1 ? 1 : f; }
    }

    public class AnimationCurve
    {
        private readonly float t0, v0, t1, v1;
        public AnimationCurve(float timeStart, float valueStart, float timeEnd, float valueEnd) { t0 = timeStart; v0 = valueStart; t1 = timeEnd; v1 = valueEnd; }
        public static AnimationCurve Linear(float timeStart, float valueStart, float timeEnd, float valueEnd) { return new AnimationCurve(timeStart, valueStart, timeEnd, valueEnd); }
        public float Evaluate(float time)
        {
            if (t1 == t0) return v1;
            float k = Mathf.Clamp01((time - t0) / (t1 - t0));
            return v0 + (v1 - v0) * k;
        }
    }

    public enum SystemLanguage { English, ChineseSimplified, ChineseTraditional }

    public enum LogType { Error, Assert, Warning, Log, Exception }

    [AttributeUsage(AttributeTargets.Field)] public class SerializeField : Attribute { }
    [AttributeUsage(AttributeTargets.Field)] public class HideInInspector : Attribute { }
    [AttributeUsage(AttributeTargets.Field)] public class HeaderAttribute : Attribute { public HeaderAttribute(string header) { } }
    [AttributeUsage(AttributeTargets.Field, AllowMultiple = true)] public class SpaceAttribute : Attribute { public SpaceAttribute(float height) { } }
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)] public class RequireComponent : Attribute { public RequireComponent(Type type) { } }
    [AttributeUsage(AttributeTargets.Class)] public class AddComponentMenu : Attribute { public AddComponentMenu(string menuName, int order) { } }

    public static class Application
    {
        public delegate void LogCallback(string condition, string stackTrace, LogType type);

        public static event LogCallback logMessageReceived;

        /// <summary>Prints the log on the host's error output and hands it to the listeners.</summary>
        internal static void Log(string condition, string stackTrace, LogType type)
        {
            Console.Error.WriteLine("[" + type + "] " + condition + (type == LogType.Exception ? Environment.NewLine + stackTrace : string.Empty));
            var listeners = logMessageReceived;
            if (listeners == null) return;
            try { listeners(condition, stackTrace, type); }
            catch (Exception e) { Console.Error.WriteLine("[Exception] in a log listener: " + e); }
        }

        /// <summary>
        /// Prints a line instead of ending the player as Unity does.
        /// </summary>
        public static void Quit() { Console.WriteLine("Application.Quit"); }

        /// <summary>
        /// Prints the link instead of opening it as Unity does.
        /// </summary>
        public static void OpenURL(string url) { Console.WriteLine("Application.OpenURL " + url); }
    }

    public static class GUIUtility
    {
        private static string copied = string.Empty;

        /// <summary>The clipboard: keeps the text and prints a line when it is set.</summary>
        public static string systemCopyBuffer
        {
            get { return copied; }
            // The text stays in this process and never reaches the system clipboard as it does in
            // Unity.
            set { copied = value; Console.WriteLine("GUIUtility.systemCopyBuffer " + value); }
        }
    }

    public static class Handheld
    {
        public static void Vibrate() { Console.WriteLine("Handheld.Vibrate"); }
    }

    public enum TouchScreenKeyboardType { Default, ASCIICapable, NumbersAndPunctuation, URL, NumberPad, PhonePad }

    /// <summary>An on-screen keyboard: the host's TypeText fills the newest open one and closes it.</summary>
    public class TouchScreenKeyboard
    {
        private static TouchScreenKeyboard open;

        public string text { get; set; }
        public bool done { get; private set; }
        public TouchScreenKeyboardType type { get; private set; }

        public static TouchScreenKeyboard Open(string text, TouchScreenKeyboardType keyboardType, bool autocorrection, bool multiline, bool secure, bool alert, string textPlaceholder)
        {
            open = new TouchScreenKeyboard { text = text ?? string.Empty, type = keyboardType };
            return open;
        }

        /// <summary>Fills the open keyboard with the text and closes it; false when none is open.</summary>
        public static bool TypeText(string text)
        {
            if (open == null || open.done) return false;
            open.text = text;
            open.done = true;
            open = null;
            return true;
        }

        internal static void Clear() { open = null; }
    }

    public class YieldInstruction { }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float seconds;
        internal float until;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public sealed class WaitForEndOfFrame : YieldInstruction { }

    /// <summary>A download, handed on to HttpClient; a coroutine that yields it resumes when it is done.</summary>
    public class WWW
    {
        private static readonly HttpClient http = new HttpClient { Timeout = TimeSpan.FromSeconds(10) };
        private byte[] data;
        private volatile bool finished;

        public string url { get; }
        public string error { get; private set; }
        public bool isDone { get { return finished; } }
        public byte[] bytes { get { return data; } }

        public WWW(string url)
        {
            this.url = url;
            System.Threading.Tasks.Task.Run(async () =>
            {
                try { data = await http.GetByteArrayAsync(url); }
                catch (Exception e) { error = e.Message; }
                finished = true;
            });
        }

        /// <summary>The downloaded picture as a texture; its pixels stay blank (no image decoder).</summary>
        public Texture2D texture { get { return new Texture2D(2, 2) { name = url }; } }
    }

    public class AudioClip : Object { }

    public class AudioSource : Behaviour
    {
        public float volume { get; set; } = 1f;
        public AudioClip clip { get; set; }
        /// <summary>
        /// Play, Stop and PlayOneShot do nothing in this stub; Unity plays the clip.
        /// </summary>
        public void Play() { }
        public void Stop() { }
        public void PlayOneShot(AudioClip clip) { }
    }

    public class BoxCollider : Behaviour { }

    public class Camera : Behaviour { }

    public static class JsonUtility
    {
        /// <summary>
        /// System.Text.Json also writes public properties and skips private [SerializeField]
        /// fields, whereas Unity's JsonUtility ignores properties and includes those fields.
        /// </summary>
        private static readonly JsonSerializerOptions options = new JsonSerializerOptions { IncludeFields = true };

        public static T FromJson<T>(string json) { return JsonSerializer.Deserialize<T>(json, options); }

        public static string ToJson(object obj) { return JsonSerializer.Serialize(obj, obj.GetType(), options); }
    }
}

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public string name { get; internal set; }
    }

    public static class SceneManager
    {
        /// <summary>
        /// Always returns the name Main, unlike Unity, which returns the scene that is actually
        /// loaded.
        /// </summary>
        public static Scene GetActiveScene() { return new Scene { name = "Main" }; }
    }
}
