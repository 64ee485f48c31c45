// Stand-in for the Unity engine, which is not rebuilt here: time, input, saved prefs, the
// application, the plain components and the value types, with only the members that src/ and host/
// call. The host sets each frame's input; nothing is rendered or simulated.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine {
    public static class Time {
        public static float deltaTime { get; internal set; }
        public static float timeScale = 1f;
    }

    public enum KeyCode { Escape, Space, UpArrow, DownArrow, LeftArrow, RightArrow }

    public enum TouchPhase { Began, Moved, Ended }

    public struct Touch {
        public TouchPhase phase;
    }

    /// <summary>One frame's input, as the host sets it; the player loop clears it after the frame.</summary>
    public static class Input {
        public static KeyCode? keyDown, keyUp;
        public static bool mouseDown, mouseUp;
        public static Vector3 mousePosition;
        public static Touch[] touches = new Touch[0];

        /// <summary>
        /// Only one key a frame is held here, unlike Unity, which reports each key pressed that
        /// frame.
        /// </summary>
        public static bool GetKeyDown(KeyCode key) => keyDown == key;
        public static bool GetKeyUp(KeyCode key) => keyUp == key;
        /// <summary>
        /// Only button 0 ever reports, unlike Unity, where right and middle buttons report too.
        /// </summary>
        public static bool GetMouseButtonDown(int button) => button == 0 && mouseDown;
        public static bool GetMouseButtonUp(int button) => button == 0 && mouseUp;
        public static int touchCount => touches.Length;
        public static Touch GetTouch(int index) => touches[index];

        internal static void Clear() {
            keyDown = keyUp = null;
            mouseDown = mouseUp = false;
            touches = new Touch[0];
        }
    }

    /// <summary>Saved values, kept as key=value lines in the file that the host or a test opens.</summary>
    public static class PlayerPrefs {
        static string file;
        static Dictionary<string, int> values = new Dictionary<string, int>();

        public static void Open(string path) {
            file = path;
            values = File.Exists(path) ? File.ReadAllLines(path).Select(l => l.Split('=')).ToDictionary(p => p[0], p => int.Parse(p[1])) : new Dictionary<string, int>();
        }

        public static int GetInt(string key) => values.TryGetValue(key, out int value) ? value : 0;

        public static void SetInt(string key, int value) {
            values[key] = value;
            // Every SetInt rewrites the file at once, unlike Unity, which writes prefs on Save or
            // on quitting.
            if (file != null) File.WriteAllLines(file, values.Select(p => p.Key + "=" + p.Value));
        }
    }

    public static class Application {
        public static int loadedLevel { get; internal set; }

        /// <summary>The scene is loaded at the end of the frame.</summary>
        public static void LoadLevel(int index) => PlayerLoop.next = index;
        /// <summary>
        /// This loads just as LoadLevel does, at the end of the frame, unlike Unity's, which loads
        /// in the background over frames.
        /// </summary>
        public static void LoadLevelAsync(int index) => LoadLevel(index);
        public static void Quit() => PlayerLoop.quit = true;
        public static void OpenURL(string url) => Console.WriteLine("open URL: " + url);
    }

    public static class Debug {
        public static void Log(object message) => Console.WriteLine(message);
        /// <summary>
        /// This prints the ray and ignores the color, unlike Unity, which draws a line in the Scene
        /// view.
        /// </summary>
        public static void DrawRay(Vector3 start, Vector3 dir, Color color) => Console.WriteLine($"ray from {start} along {dir}");
    }

    public class WaitForSeconds {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public class Camera : Behaviour {
        public static Camera main => GameObject.FindGameObjectWithTag("MainCamera")?.GetComponent<Camera>();
    }

    public static class AudioListener {
        public static bool pause;
    }

    public class AudioSource : Behaviour { }

    public class Rigidbody : Component {
        public bool isKinematic;
    }

    public class Collider : Component { }

    public class MeshRenderer : Component {
        public Material material;
    }

    public class Material : Object { }

    public class Sprite : Object { }

    public class Collision {
        public GameObject gameObject;
        public ContactPoint[] contacts;
    }

    public struct ContactPoint {
        public Collider thisCollider, otherCollider;
        public Vector3 point, normal;
    }

    public struct Color {
        public float r, g, b, a;
        public Color(float r, float g, float b, float a) { this.r = r; this.g = g; this.b = b; this.a = a; }
        public static Color white => new Color(1, 1, 1, 1);
        public override string ToString() => $"RGBA({r:F2}, {g:F2}, {b:F2}, {a:F2})";
    }

    public struct Vector2 {
        public float x, y;
        public static implicit operator Vector2(Vector3 v) => new Vector2 { x = v.x, y = v.y };
        public static float Distance(Vector2 a, Vector2 b) => MathF.Sqrt((a.x - b.x) * (a.x - b.x) + (a.y - b.y) * (a.y - b.y));
    }

    public struct Vector3 {
        public float x, y, z;
        public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
        public static Vector3 up => new Vector3(0, 1, 0);
        public static Vector3 down => new Vector3(0, -1, 0);
        public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
        public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
        public static Vector3 operator *(Vector3 a, float d) => new Vector3(a.x * d, a.y * d, a.z * d);
        public float magnitude => MathF.Sqrt(x * x + y * y + z * z);
        public Vector3 normalized => magnitude > 1e-5f ? this * (1 / magnitude) : new Vector3();
        public static Vector3 Lerp(Vector3 a, Vector3 b, float t) => a + (b - a) * Math.Clamp(t, 0, 1);
        public override string ToString() => $"({x:F2}, {y:F2}, {z:F2})";
    }

    public struct Quaternion {
        public float x, y, z, w;
        public Quaternion(float x, float y, float z, float w) { this.x = x; this.y = y; this.z = z; this.w = w; }
        public static Quaternion identity => new Quaternion(0, 0, 0, 1);

        internal static Quaternion AngleAxis(float degrees, Vector3 axis) {
            float half = degrees * MathF.PI / 360, sin = MathF.Sin(half);
            axis = axis.normalized;
            return new Quaternion(axis.x * sin, axis.y * sin, axis.z * sin, MathF.Cos(half));
        }

        /// <summary>Turns about z, then x, then y, in Unity's order.</summary>
        public static Quaternion Euler(float x, float y, float z) => AngleAxis(y, Vector3.up) * AngleAxis(x, new Vector3(1, 0, 0)) * AngleAxis(z, new Vector3(0, 0, 1));

        public static Quaternion operator *(Quaternion a, Quaternion b) => new Quaternion(
            a.w * b.x + a.x * b.w + a.y * b.z - a.z * b.y,
            a.w * b.y - a.x * b.z + a.y * b.w + a.z * b.x,
            a.w * b.z + a.x * b.y - a.y * b.x + a.z * b.w,
            a.w * b.w - a.x * b.x - a.y * b.y - a.z * b.z);

        /// <summary>Interpolates along the shorter way, then normalizes.</summary>
        public static Quaternion Lerp(Quaternion a, Quaternion b, float t) {
            t = Math.Clamp(t, 0, 1);
            float sign = a.x * b.x + a.y * b.y + a.z * b.z + a.w * b.w < 0 ? -1 : 1, s = 1 - t;
            Quaternion q = new Quaternion(a.x * s + b.x * t * sign, a.y * s + b.y * t * sign, a.z * s + b.z * t * sign, a.w * s + b.w * t * sign);
            float length = MathF.Sqrt(q.x * q.x + q.y * q.y + q.z * q.z + q.w * q.w);
            return new Quaternion(q.x / length, q.y / length, q.z / length, q.w / length);
        }

        public override string ToString() => $"({x:F2}, {y:F2}, {z:F2}, {w:F2})";
    }
}

namespace UnityEngine.UI {
    public class Text : Component {
        public string text = "";
        public Color color = Color.white;
    }

    public class Image : Component {
        public Sprite sprite;
        public float fillAmount = 1;
    }

    /// <summary>A button; the scene wires onClick and the host fires it.</summary>
    public class Button : Component {
        public bool interactable = true;
        public Action onClick;
    }
}

namespace UnityEngine.Advertisements { }
