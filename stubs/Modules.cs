// Stand-in for the rest of the Unity engine that the scripts call (UnityEngine, UnityEngine.UI):
// vector maths, raycasts against box colliders, input, PlayerPrefs in memory, quality settings,
// cameras, renderers, audio, the Animator's bools and the UI components. Nothing is drawn or
// played: these hold the values the scripts set and read.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;

namespace UnityEngine
{
    public struct Vector2
    {
        public float x, y;

        public Vector2(float x, float y)
        {
            this.x = x;
            this.y = y;
        }

        public override string ToString() => string.Format(CultureInfo.InvariantCulture, "({0:F2}, {1:F2})", x, y);
    }

    public struct Vector3
    {
        public float x, y, z;

        public Vector3(float x, float y, float z)
        {
            this.x = x;
            this.y = y;
            this.z = z;
        }

        public static Vector3 zero => new Vector3(0f, 0f, 0f);
        public static Vector3 forward => new Vector3(0f, 0f, 1f);
        public float magnitude => (float)Math.Sqrt(x * x + y * y + z * z);
        internal float this[int i] => i == 0 ? x : i == 1 ? y : z;

        public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
        public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
        public static Vector3 operator *(Vector3 a, float d) => new Vector3(a.x * d, a.y * d, a.z * d);

        internal static Vector3 Cross(Vector3 a, Vector3 b) => new Vector3(a.y * b.z - a.z * b.y, a.z * b.x - a.x * b.z, a.x * b.y - a.y * b.x);

        public override string ToString() => string.Format(CultureInfo.InvariantCulture, "({0:F2}, {1:F2}, {2:F2})", x, y, z);
    }

    /// <summary>Unity's rotations: Euler(x, y, z) turns about z, then x, then y (degrees).</summary>
    public struct Quaternion
    {
        public float x, y, z, w;

        public Quaternion(float x, float y, float z, float w)
        {
            this.x = x;
            this.y = y;
            this.z = z;
            this.w = w;
        }

        public static Quaternion identity => new Quaternion(0f, 0f, 0f, 1f);

        public static Quaternion Euler(float x, float y, float z)
        {
            static Quaternion Axis(float deg, int axis)
            {
                double h = deg * Math.PI / 360.0;
                float s = (float)Math.Sin(h);
                return new Quaternion(axis == 0 ? s : 0f, axis == 1 ? s : 0f, axis == 2 ? s : 0f, (float)Math.Cos(h));
            }
            return Axis(y, 1) * Axis(x, 0) * Axis(z, 2);
        }

        public static Quaternion Euler(Vector3 euler) => Euler(euler.x, euler.y, euler.z);

        internal static Quaternion Inverse(Quaternion q) => new Quaternion(-q.x, -q.y, -q.z, q.w);

        public static Quaternion operator *(Quaternion a, Quaternion b) => new Quaternion(
            a.w * b.x + a.x * b.w + a.y * b.z - a.z * b.y,
            a.w * b.y - a.x * b.z + a.y * b.w + a.z * b.x,
            a.w * b.z + a.x * b.y - a.y * b.x + a.z * b.w,
            a.w * b.w - a.x * b.x - a.y * b.y - a.z * b.z);

        public static Vector3 operator *(Quaternion q, Vector3 v)
        {
            var u = new Vector3(q.x, q.y, q.z);
            var t = Vector3.Cross(u, v) * 2f;
            return v + t * q.w + Vector3.Cross(u, t);
        }

        public Vector3 eulerAngles
        {
            get
            {
                static float Deg(double rad) => (float)((rad * 180.0 / Math.PI + 360.0) % 360.0);
                double sinX = Math.Clamp(2.0 * (w * x - y * z), -1.0, 1.0);
                return new Vector3(Deg(Math.Asin(sinX)),
                    Deg(Math.Atan2(2.0 * (x * z + w * y), 1.0 - 2.0 * (x * x + y * y))),
                    Deg(Math.Atan2(2.0 * (x * y + w * z), 1.0 - 2.0 * (x * x + z * z))));
            }
        }

        public static Quaternion LookRotation(Vector3 forward)
        {
            double flat = Math.Sqrt(forward.x * forward.x + forward.z * forward.z);
            return Euler((float)(Math.Atan2(-forward.y, flat) * 180.0 / Math.PI), (float)(Math.Atan2(forward.x, forward.z) * 180.0 / Math.PI), 0f);
        }

        public static Quaternion Slerp(Quaternion a, Quaternion b, float t)
        {
            t = Mathf.Clamp(t, 0f, 1f);
            double dot = a.x * b.x + a.y * b.y + a.z * b.z + a.w * b.w;
            if (dot < 0)
            {
                b = new Quaternion(-b.x, -b.y, -b.z, -b.w);
                dot = -dot;
            }
            double wa = 1 - t, wb = t;
            if (dot < 0.9995)
            {
                double theta = Math.Acos(dot);
                wa = Math.Sin((1 - t) * theta) / Math.Sin(theta);
                wb = Math.Sin(t * theta) / Math.Sin(theta);
            }
            var q = new Quaternion((float)(wa * a.x + wb * b.x), (float)(wa * a.y + wb * b.y), (float)(wa * a.z + wb * b.z), (float)(wa * a.w + wb * b.w));
            float n = (float)Math.Sqrt(q.x * q.x + q.y * q.y + q.z * q.z + q.w * q.w);
            return new Quaternion(q.x / n, q.y / n, q.z / n, q.w / n);
        }
    }

    public struct Color
    {
        public float r, g, b, a;

        public Color(float r, float g, float b, float a = 1f)
        {
            this.r = r;
            this.g = g;
            this.b = b;
            this.a = a;
        }

        public static Color red => new Color(1f, 0f, 0f);
        public static Color green => new Color(0f, 1f, 0f);
        public static Color yellow => new Color(1f, 0.92156863f, 0.015686275f);

        public static Color Lerp(Color a, Color b, float t)
        {
            t = Mathf.Clamp(t, 0f, 1f);
            return new Color(a.r + (b.r - a.r) * t, a.g + (b.g - a.g) * t, a.b + (b.b - a.b) * t, a.a + (b.a - a.a) * t);
        }

        public static implicit operator Color(Color32 c) => new Color(c.r / 255f, c.g / 255f, c.b / 255f, c.a / 255f);

        public override string ToString() => string.Format(CultureInfo.InvariantCulture, "RGBA({0:F3}, {1:F3}, {2:F3}, {3:F3})", r, g, b, a);
    }

    public struct Color32
    {
        public byte r, g, b, a;

        public Color32(byte r, byte g, byte b, byte a)
        {
            this.r = r;
            this.g = g;
            this.b = b;
            this.a = a;
        }
    }

    public struct GradientColorKey
    {
        public Color color;
        public float time;

        public GradientColorKey(Color col, float time)
        {
            color = col;
            this.time = time;
        }
    }

    public class Gradient
    {
        /// <summary>Set by the scene, in order of time.</summary>
        public GradientColorKey[] colorKeys = { new GradientColorKey(new Color(1f, 1f, 1f), 0f) };

        public Color Evaluate(float time)
        {
            for (int i = 1; i < colorKeys.Length; i++)
            {
                if (time <= colorKeys[i].time)
                {
                    var (from, to) = (colorKeys[i - 1], colorKeys[i]);
                    return Color.Lerp(from.color, to.color, (time - from.time) / (to.time - from.time));
                }
            }
            return colorKeys[colorKeys.Length - 1].color;
        }
    }

    public static class Mathf
    {
        public static float Clamp(float value, float min, float max) => value < min ? min : value > max ? max : value;
        public static float Max(float a, float b) => a > b ? a : b;
        public static float Min(float a, float b) => a < b ? a : b;
        public static int RoundToInt(float f) => (int)Math.Round(f);
    }

    public static class Random
    {
        static readonly System.Random random = new System.Random();

        /// <summary>
        /// System.Random.Next throws when min is greater than max, whereas Unity's
        /// Random.Range(int, int) returns a value for that case without throwing.
        /// </summary>
        public static int Range(int min, int max) => random.Next(min, max);
    }

    public class Collider : Behaviour
    {
        internal virtual Vector3 Center => Vector3.zero;
        /// <summary>
        /// Any collider that is not a BoxCollider, such as a CapsuleCollider, is raycast here as a
        /// 1×2×1 box about the object's position. Unity uses the collider's own shape and size
        /// instead.
        /// </summary>
        internal virtual Vector3 Size => new Vector3(1f, 2f, 1f);
    }

    public class BoxCollider : Collider
    {
        public Vector3 center;
        public Vector3 size = new Vector3(1f, 1f, 1f);
        internal override Vector3 Center => center;
        internal override Vector3 Size => size;
    }

    public class CapsuleCollider : Collider
    {
    }

    public class Rigidbody : Component
    {
        public Vector3 velocity;
        public float drag;
        public bool isKinematic;
    }

    public class Collision
    {
        public Collision(GameObject gameObject, Vector3 relativeVelocity)
        {
            this.gameObject = gameObject;
            this.relativeVelocity = relativeVelocity;
        }

        public GameObject gameObject { get; }
        public Vector3 relativeVelocity { get; }
    }

    public struct RaycastHit
    {
        public Collider collider { get; internal set; }
    }

    public static class Physics
    {
        /// <summary>The nearest enabled collider on an active object whose box the ray crosses
        /// within maxDistance; a collider that holds the origin is passed over.</summary>
        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance)
        {
            hitInfo = default;
            var dir = direction * (1f / direction.magnitude);
            float best = maxDistance;
            foreach (var go in Engine.objects.Where(g => g.activeInHierarchy))
            {
                foreach (var col in go.GetComponents<Collider>().Where(c => c.enabled))
                {
                    var back = Quaternion.Inverse(go.transform.rotation);
                    var o = back * (origin - go.transform.position) - col.Center;
                    var d = back * dir;
                    var half = col.Size * 0.5f;
                    float near = 0f, far = best;
                    bool inside = true;
                    for (int a = 0; a < 3; a++)
                    {
                        inside &= Math.Abs(o[a]) <= half[a];
                        if (Math.Abs(d[a]) < 1e-6f)
                        {
                            far = Math.Abs(o[a]) > half[a] ? -1f : far;
                            continue;
                        }
                        float t1 = (-half[a] - o[a]) / d[a], t2 = (half[a] - o[a]) / d[a];
                        near = Math.Max(near, Math.Min(t1, t2));
                        far = Math.Min(far, Math.Max(t1, t2));
                    }
                    if (!inside && near <= far)
                    {
                        best = near;
                        hitInfo.collider = col;
                    }
                }
            }
            return hitInfo.collider != null;
        }
    }

    public enum KeyCode
    {
        Escape = 27
    }

    public static class Input
    {
        public static bool GetKeyDown(KeyCode key) => Engine.keysDown.Contains(key);
        public static float GetAxis(string axisName) => Engine.axes.TryGetValue(axisName, out var v) ? v : 0f;
        public static Vector3 acceleration => Engine.tilt;
    }

    public static class PlayerPrefs
    {
        /// <summary>
        /// Values are held only in this dictionary while the process runs and are never written to
        /// disk. Unity's PlayerPrefs, by contrast, persist between runs.
        /// </summary>
        internal static readonly Dictionary<string, object> values = new Dictionary<string, object>();

        public static int GetInt(string key) => values.TryGetValue(key, out var v) && v is int i ? i : 0;
        public static float GetFloat(string key) => values.TryGetValue(key, out var v) && v is float f ? f : 0f;
        public static string GetString(string key) => values.TryGetValue(key, out var v) && v is string s ? s : "";
        public static void SetInt(string key, int value) => values[key] = value;
        public static void SetFloat(string key, float value) => values[key] = value;
        public static void SetString(string key, string value) => values[key] = value;
        public static void DeleteKey(string key) => values.Remove(key);
    }

    public static class QualitySettings
    {
        static QualitySettings() => Defaults();

        public static float shadowDistance { get; set; }
        public static bool softVegetation { get; set; }
        public static int masterTextureLimit { get; set; }
        public static int pixelLightCount { get; set; }

        /// <summary>
        /// These are fixed start values. In Unity they come from the project's active quality
        /// level.
        /// </summary>
        internal static void Defaults()
        {
            shadowDistance = 150f;
            softVegetation = true;
            masterTextureLimit = 0;
            pixelLightCount = 4;
        }
    }

    public static class Screen
    {
        /// <summary>
        /// This starts at 0 here, while Unity starts at SleepTimeout.SystemSetting (-2).
        /// </summary>
        public static int sleepTimeout { get; set; }
    }

    public static class Handheld
    {
        /// <summary>
        /// It prints a line instead of vibrating the device, and GameTests looks for that text in
        /// the captured output.
        /// </summary>
        public static void Vibrate() => Console.WriteLine("Handheld.Vibrate");
    }

    public class Camera : Behaviour
    {
        public float farClipPlane = 1000f;

        public static Camera main => Engine.objects.Where(g => g.activeInHierarchy && g.tag == "MainCamera")
            .Select(g => g.GetComponent<Camera>()).FirstOrDefault(c => c != null && c.enabled);
    }

    public class Terrain : Behaviour
    {
        public float detailObjectDistance = 80f;
    }

    public class Texture : Object
    {
    }

    public class Sprite : Object
    {
    }

    public class Material : Object
    {
        public Color color = new Color(1f, 1f, 1f);
        public Texture mainTexture;
        public Vector2 mainTextureOffset;

        internal Material Copy() => (Material)MemberwiseClone();
    }

    /// <summary>Each renderer has a material of its own, as Renderer.material gives in Unity.</summary>
    public class Renderer : Behaviour
    {
        internal Material mat;
        public Material material => mat ??= new Material();
    }

    public class Canvas : Behaviour
    {
    }

    public class AudioClip : Object
    {
    }

    public enum AudioRolloffMode
    {
        Logarithmic,
        Linear,
        Custom
    }

    public class AudioSource : Behaviour
    {
        public float volume = 1f;
        public AudioClip clip;
        public bool loop;
        public AudioRolloffMode rolloffMode;
    }

    public static class AudioListener
    {
        public static bool pause { get; set; }
    }

    public class Animator : Behaviour
    {
        readonly Dictionary<string, bool> bools = new Dictionary<string, bool>();

        /// <summary>
        /// Any name is stored here. Unity's SetBool only changes a parameter the controller defines
        /// and logs a warning for an unknown name.
        /// </summary>
        public void SetBool(string name, bool value) => bools[name] = value;
    }

    public enum HorizontalWrapMode
    {
        Wrap,
        Overflow
    }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class RangeAttribute : Attribute
    {
        /// <summary>
        /// The bounds are dropped here, while Unity's RangeAttribute keeps them in its min and max
        /// fields.
        /// </summary>
        public RangeAttribute(float min, float max)
        {
        }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class SerializeField : Attribute
    {
    }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class HideInInspector : Attribute
    {
    }
}

namespace UnityEngine.UI
{
    public class Text : Behaviour
    {
        public string text = "";
        public Color color;
        public int fontSize = 14;
        public int resizeTextMaxSize = 40;
        public bool resizeTextForBestFit;
        public HorizontalWrapMode horizontalOverflow;
    }

    public class Image : Behaviour
    {
        public Sprite overrideSprite;
    }

    public class Slider : Behaviour
    {
        public float value;
    }
}
