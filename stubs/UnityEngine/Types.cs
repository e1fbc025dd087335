// Stand-in for the Unity engine (not Unity's code): transforms, maths, time, input, saved prefs, cameras,
// animators, audio and 2D touch picking, written from what the game's scripts call.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    public class Transform : Component, IEnumerable
    {
        internal Transform mParent;
        internal List<Transform> mChildren = new List<Transform>();
        public Vector3 localPosition;
        public Vector3 localScale = new Vector3(1, 1, 1);

        /// <summary>Setting the parent keeps the world position.</summary>
        public Transform parent
        {
            get { return mParent; }
            set
            {
                Vector3 world = position;
                mParent?.mChildren.Remove(this);
                mParent = value;
                value?.mChildren.Add(this);
                position = world;
            }
        }
        public Vector3 position
        {
            // Only positions add up here, whereas Unity's world position also applies the parents'
            // rotation and scale.
            get { return mParent is null ? localPosition : mParent.position + localPosition; }
            set { localPosition = mParent is null ? value : value - mParent.position; }
        }
        /// <summary>
        /// There is no rotation here, so this is always the world x axis, while Unity's follows the
        /// object's rotation.
        /// </summary>
        public Vector3 right { get { return Vector3.right; } }
        public int childCount { get { return mChildren.Count; } }
        public Transform GetChild(int index) { return mChildren[index]; }
        public IEnumerator GetEnumerator() { return mChildren.ToList().GetEnumerator(); }
    }

    public class RectTransform : Transform
    {
        public enum Axis { Horizontal, Vertical }
        public Vector2 sizeDelta;
        /// <summary>
        /// The rect always starts at 0, 0 here, while Unity offsets it by the pivot, so a centred
        /// 100 by 40 rect starts at -50, -20 there.
        /// </summary>
        public Rect rect { get { return new Rect(0, 0, sizeDelta.x, sizeDelta.y); } }

        public void SetSizeWithCurrentAnchors(Axis axis, float size)
        {
            if (axis == Axis.Horizontal) sizeDelta.x = size; else sizeDelta.y = size;
        }
    }

    public static class RectTransformUtility
    {
        /// <summary>Without a camera the point is in screen pixels, taken relative to the rect's position.</summary>
        public static bool ScreenPointToLocalPointInRectangle(RectTransform rect, Vector2 screenPoint, Camera cam, out Vector2 localPoint)
        {
            localPoint = new Vector2(screenPoint.x - rect.position.x, screenPoint.y - rect.position.y);
            return true;
        }
    }

    public struct Rect
    {
        public float x, y, width, height;
        public Rect(float x, float y, float width, float height) { this.x = x; this.y = y; this.width = width; this.height = height; }
    }

    public struct Vector2
    {
        public float x, y;
        public Vector2(float x, float y) { this.x = x; this.y = y; }
        public override string ToString() { return "(" + x.ToString("F1") + ", " + y.ToString("F1") + ")"; }
    }

    public struct Vector3
    {
        public float x, y, z;
        public Vector3(float x, float y, float z = 0) { this.x = x; this.y = y; this.z = z; }
        public static Vector3 zero { get { return new Vector3(0, 0, 0); } }
        public static Vector3 up { get { return new Vector3(0, 1, 0); } }
        public static Vector3 down { get { return new Vector3(0, -1, 0); } }
        public static Vector3 left { get { return new Vector3(-1, 0, 0); } }
        public static Vector3 right { get { return new Vector3(1, 0, 0); } }
        public static Vector3 back { get { return new Vector3(0, 0, -1); } }
        public static Vector3 operator +(Vector3 a, Vector3 b) { return new Vector3(a.x + b.x, a.y + b.y, a.z + b.z); }
        public static Vector3 operator -(Vector3 a, Vector3 b) { return new Vector3(a.x - b.x, a.y - b.y, a.z - b.z); }
        public static Vector3 operator *(Vector3 a, float d) { return new Vector3(a.x * d, a.y * d, a.z * d); }
        public static implicit operator Vector2(Vector3 v) { return new Vector2(v.x, v.y); }
        public static implicit operator Vector3(Vector2 v) { return new Vector3(v.x, v.y, 0); }
        public override string ToString() { return "(" + x.ToString("F1") + ", " + y.ToString("F1") + ", " + z.ToString("F1") + ")"; }
    }

    public struct Color
    {
        public float r, g, b, a;
        public Color(float r, float g, float b, float a = 1) { this.r = r; this.g = g; this.b = b; this.a = a; }
        public static Color black { get { return new Color(0, 0, 0); } }
        public static Color white { get { return new Color(1, 1, 1); } }
        public override string ToString() { return "RGBA(" + string.Join(", ", new[] { r, g, b, a }.Select(c => c.ToString("F3"))) + ")"; }
    }

    public static class Mathf
    {
        public static float Lerp(float a, float b, float t) { return a + (b - a) * Math.Clamp(t, 0f, 1f); }
        public static int FloorToInt(float f) { return (int)Math.Floor(f); }
        public static int Min(int a, int b) { return Math.Min(a, b); }
    }

    public static class Time
    {
        public static float time, deltaTime;
    }

    public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

    public struct Touch
    {
        public Vector2 position;
        public TouchPhase phase;
    }

    /// <summary>Only touches: the frame loop hands in the touches of each frame; there is no mouse.</summary>
    public static class Input
    {
        internal static Touch[] sTouches = new Touch[0];
        public static int touchCount { get { return sTouches.Length; } }
        public static Touch GetTouch(int index) { return sTouches[index]; }
        /// <summary>
        /// The mouse position is always zero here and no button is ever released, while Unity
        /// reports the real pointer.
        /// </summary>
        public static Vector3 mousePosition { get { return Vector3.zero; } }
        public static bool GetMouseButtonUp(int button) { return false; }
    }

    /// <summary>The engine's log goes to standard error, apart from what the screen shows.</summary>
    public static class Debug
    {
        public static void Log(object message) { Console.Error.WriteLine(message); }
        public static void LogError(object message) { Console.Error.WriteLine("Error: " + message); }
    }

    /// <summary>Kept in a file beside the program, so progress survives a restart.</summary>
    public static class PlayerPrefs
    {
        static readonly string sPath = Path.Combine(AppContext.BaseDirectory, "playerprefs.txt");

        static Dictionary<string, int> load()
        {
            return File.Exists(sPath) ? File.ReadAllLines(sPath).Select(l => l.Split('=')).ToDictionary(p => p[0], p => int.Parse(p[1])) : new Dictionary<string, int>();
        }
        static void save(Dictionary<string, int> values) { File.WriteAllLines(sPath, values.Select(p => p.Key + "=" + p.Value)); }

        public static int GetInt(string key, int defaultValue = 0) { return load().TryGetValue(key, out int value) ? value : defaultValue; }
        /// <summary>
        /// Each call reads and rewrites the whole file here, whereas Unity keeps changes in memory
        /// until Save is called or the game quits.
        /// </summary>
        public static void SetInt(string key, int value)
        {
            Dictionary<string, int> values = load();
            values[key] = value;
            save(values);
        }
        public static void DeleteAll() { save(new Dictionary<string, int>()); }
    }

    /// <summary>An orthographic camera: screen pixels map onto its view around its position.</summary>
    public class Camera : Behaviour
    {
        public float orthographicSize = 5;
        /// <summary>
        /// These are fixed, settable values here, while Unity reads them from the screen or render
        /// target and does not let them be set.
        /// </summary>
        public int pixelWidth = 1080, pixelHeight = 1920;
        public Color backgroundColor;
        public float aspect { get { return (float)pixelWidth / pixelHeight; } }
        public static Camera main { get { GameObject obj = GameObject.FindGameObjectWithTag("MainCamera"); return obj == null ? null : obj.GetComponent<Camera>(); } }

        public Vector3 ScreenToWorldPoint(Vector3 p)
        {
            Vector3 c = transform.position;
            return new Vector3(c.x + (p.x / pixelWidth - 0.5f) * orthographicSize * 2 * aspect, c.y + (p.y / pixelHeight - 0.5f) * orthographicSize * 2, c.z + p.z);
        }
        public Vector3 WorldToScreenPoint(Vector3 p)
        {
            Vector3 c = transform.position;
            return new Vector3(((p.x - c.x) / (orthographicSize * 2 * aspect) + 0.5f) * pixelWidth, ((p.y - c.y) / (orthographicSize * 2) + 0.5f) * pixelHeight, p.z - c.z);
        }
    }

    public class Canvas : Behaviour
    {
        public float scaleFactor = 1;
    }

    public class AnimationEvent
    {
        public float time;
        public string functionName;
    }

    /// <summary>
    /// Plays named clips: as the frames pass each event's time, its method is called through
    /// SendMessage; a clip ends with its last event. Bools are only kept.
    /// </summary>
    public class Animator : Behaviour
    {
        internal static List<Animator> sPlaying = new List<Animator>();
        public Dictionary<string, AnimationEvent[]> clips = new Dictionary<string, AnimationEvent[]>();
        private Dictionary<string, bool> mBools = new Dictionary<string, bool>();
        private string mClip;
        private float mClipTime;
        private int mNextEvent;

        /// <summary>
        /// An unknown state is ignored silently here and leaves any running clip playing.
        /// </summary>
        public void Play(string stateName)
        {
            if (!clips.ContainsKey(stateName)) return;
            mClip = stateName;
            mClipTime = 0;
            mNextEvent = 0;
            if (!sPlaying.Contains(this)) sPlaying.Add(this);
        }
        public void SetBool(string name, bool value) { mBools[name] = value; }
        public bool GetBool(string name) { return mBools.TryGetValue(name, out bool value) && value; }

        internal static void advance(float deltaTime)
        {
            foreach (Animator animator in sPlaying.ToList())
            {
                string clip = animator.mClip;
                AnimationEvent[] events = animator.clips[clip];
                if (animator.gameObject.activeInHierarchy) animator.mClipTime += deltaTime;
                while (animator.mClip == clip && animator.mNextEvent < events.Length && events[animator.mNextEvent].time <= animator.mClipTime)
                {
                    animator.gameObject.SendMessage(events[animator.mNextEvent++].functionName);
                }
                if (animator == null || animator.mClip == clip && animator.mNextEvent >= events.Length) sPlaying.Remove(animator);
            }
        }
    }

    public class AudioClip : Object
    {
        /// <summary>A blank clip that only has its name.</summary>
        public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream)
        {
            return new AudioClip { name = name };
        }
    }

    /// <summary>Playing logs the clip's name.</summary>
    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public bool loop;
        public void Play() { Debug.Log("Audio play " + clip.name + (loop ? " (loop)" : "")); }
        public void Stop() { Debug.Log("Audio stop " + clip?.name); }
        public void PlayOneShot(AudioClip oneShot) { Debug.Log("Audio play " + oneShot.name); }
    }

    public class Collider2D : Behaviour { }

    public class BoxCollider2D : Collider2D
    {
        public Vector2 size = new Vector2(1, 1);
    }

    public struct RaycastHit2D
    {
        public Collider2D collider;
    }

    public static class Physics2D
    {
        /// <summary>Finds the newest active box on a masked layer under the origin; direction and distance are not needed in 2D.</summary>
        public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction, float distance, int layerMask)
        {
            foreach (GameObject obj in Enumerable.Reverse(EngineLoop.sObjects))
            {
                BoxCollider2D box = obj.GetComponent<BoxCollider2D>();
                Vector3 c = obj.transform.position;
                // The box size is not multiplied by the transform's scale here, unlike Unity,
                // whose collider bounds follow the scale.
                if (box != null && obj.activeInHierarchy && (layerMask & (1 << obj.layer)) != 0
                    && Math.Abs(origin.x - c.x) <= box.size.x / 2 && Math.Abs(origin.y - c.y) <= box.size.y / 2)
                {
                    return new RaycastHit2D { collider = box };
                }
            }
            return new RaycastHit2D();
        }
    }

    public struct LayerMask
    {
        static Dictionary<string, int> sLayers = new Dictionary<string, int>();

        /// <summary>Each name gets its own user layer.</summary>
        public static int NameToLayer(string layerName)
        {
            // An unknown name gets a new layer counting up from 8 in this stub, whereas Unity
            // returns -1 for a name that is not defined.
            if (!sLayers.ContainsKey(layerName)) sLayers[layerName] = 8 + sLayers.Count;
            return sLayers[layerName];
        }
        public static int GetMask(params string[] layerNames) { return layerNames.Aggregate(0, (mask, n) => mask | 1 << NameToLayer(n)); }
    }
}
