// Stand-in for the Unity engine (not Unity's code): objects, components, cloning and the frame loop,
// written from what the game's scripts call.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
    /// <summary>
    /// Unity's SerializeField can also be put on properties through a field target, but here only
    /// fields are allowed, and only this attribute decides which non-public fields Instantiate
    /// copies.
    /// </summary>
    [AttributeUsage(AttributeTargets.Field)]
    public class SerializeField : Attribute { }

    public class Object
    {
        public string name;
        internal bool mDestroyed;

        static bool isNull(Object o) { return o is null || o.mDestroyed; }
        public static bool operator ==(Object a, Object b) { return isNull(a) ? isNull(b) : !isNull(b) && ReferenceEquals(a, b); }
        public static bool operator !=(Object a, Object b) { return !(a == b); }
        public override bool Equals(object o) { return o is Object other && this == other; }
        public override int GetHashCode() { return RuntimeHelpers.GetHashCode(this); }

        /// <summary>
        /// Clones the object with its children and components: public and [SerializeField] fields are
        /// copied, and references into the cloned tree point at the clone.
        /// </summary>
        public static GameObject Instantiate(GameObject original, Transform parent = null, bool worldPositionStays = true)
        {
            Dictionary<object, object> map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
            GameObject clone = cloneTree(original, map);
            foreach (KeyValuePair<object, object> pair in map)
            {
                if (pair.Key is Component && !(pair.Key is Transform))
                {
                    copyFields(pair.Key, pair.Value, pair.Key.GetType(), typeof(Component), map);
                }
            }
            clone.name = original.name + "(Clone)";
            Vector3 position = original.transform.position;
            clone.transform.parent = parent;
            if (!worldPositionStays || parent == null)
            {
                clone.transform.localPosition = original.transform.localPosition;
            }
            else
            {
                clone.transform.position = position;
            }
            EngineLoop.wake(clone);
            return clone;
        }

        static GameObject cloneTree(GameObject original, Dictionary<object, object> map)
        {
            GameObject clone = new GameObject(original.name) { tag = original.tag, layer = original.layer };
            clone.mActive = original.mActive;
            map[original] = clone;
            map[original.transform] = clone.transform;
            RectTransform from = original.transform, to = clone.transform;
            to.localPosition = from.localPosition;
            to.localScale = from.localScale;
            to.sizeDelta = from.sizeDelta;
            foreach (Component component in original.mComponents.Skip(1))
            {
                Component copy = (Component)Activator.CreateInstance(component.GetType(), true);
                clone.attach(copy);
                map[component] = copy;
            }
            foreach (Transform child in original.transform.mChildren)
            {
                GameObject childClone = cloneTree(child.gameObject, map);
                childClone.transform.parent = clone.transform;
                childClone.transform.localPosition = child.localPosition;
            }
            return clone;
        }

        static void copyFields(object from, object to, Type type, Type stopAt, Dictionary<object, object> map)
        {
            for (Type t = type; t != stopAt && t != typeof(object); t = t.BaseType)
            {
                foreach (FieldInfo field in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (field.IsPublic || field.IsDefined(typeof(SerializeField)))
                    {
                        field.SetValue(to, cloneValue(field.GetValue(from), map));
                    }
                }
            }
        }

        static object cloneValue(object value, Dictionary<object, object> map)
        {
            if (value == null || value is string || value.GetType().IsValueType)
            {
                return value;
            }
            if (map.TryGetValue(value, out object mapped))
            {
                return mapped;
            }
            if (value is Array array)
            {
                Array copy = (Array)array.Clone();
                for (int i = 0; i < array.Length; i++)
                {
                    copy.SetValue(cloneValue(array.GetValue(i), map), i);
                }
                return copy;
            }
            if (!(value is Object) && value.GetType().IsDefined(typeof(SerializableAttribute), false) && value.GetType().Assembly != typeof(object).Assembly)
            {
                object copy = RuntimeHelpers.GetUninitializedObject(value.GetType());
                copyFields(value, copy, value.GetType(), typeof(object), map);
                return copy;
            }
            // Any other reference, including a List or Dictionary held in a public field, is
            // shared by the original and the clone here, while Unity gives the clone its own copy
            // of a serialized List and leaves unserialized fields at their defaults.
            return value;
        }

        /// <summary>Destroys the object at the end of the frame.</summary>
        public static void Destroy(GameObject obj)
        {
            EngineLoop.sPendingDestroys.Add(obj);
        }

        public static void DestroyImmediate(GameObject obj)
        {
            EngineLoop.destroyNow(obj);
        }

        public static void DontDestroyOnLoad(GameObject obj)
        {
            obj.mScene = -1;
        }
    }

    public class GameObject : Object
    {
        public string tag = "Untagged";
        public int layer;
        internal bool mActive = true;
        internal int mScene;
        internal List<Component> mComponents = new List<Component>();

        public GameObject(string name)
        {
            this.name = name;
            mScene = Math.Max(SceneManagement.SceneManager.sLoadingScene, 0);
            // Every object gets a RectTransform here, while Unity gives a plain Transform to
            // objects that are not UI elements.
            attach(new RectTransform());
            EngineLoop.sObjects.Add(this);
        }

        public RectTransform transform { get { return (RectTransform)mComponents[0]; } }
        public bool activeSelf { get { return mActive; } }
        public bool activeInHierarchy { get { return mActive && !mDestroyed && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); } }
        internal int scene { get { return transform.parent == null ? mScene : transform.parent.gameObject.scene; } }

        internal void attach(Component component)
        {
            component.gameObject = this;
            mComponents.Add(component);
        }

        public T AddComponent<T>() where T : Component, new()
        {
            T component = new T();
            attach(component);
            EngineLoop.wake(this);
            return component;
        }

        public T GetComponent<T>() where T : class
        {
            return mComponents.OfType<T>().FirstOrDefault();
        }

        public void SetActive(bool value)
        {
            mActive = value;
            // Only Awake is sent on activation; unlike Unity, no OnEnable or OnDisable is ever
            // called.
            EngineLoop.wake(this);
        }

        public static GameObject FindGameObjectWithTag(string tag)
        {
            // A tag that is not defined gives null in this stub, unlike Unity, which throws.
            return EngineLoop.sObjects.FirstOrDefault(o => o.tag == tag && o.activeInHierarchy);
        }

        /// <summary>Calls the named method on every behaviour of this object that has it.</summary>
        public void SendMessage(string methodName)
        {
            foreach (MonoBehaviour behaviour in mComponents.OfType<MonoBehaviour>().ToList())
            {
                // A method that no behaviour has is skipped silently, while Unity by default logs
                // an error when there is no receiver; only parameterless methods are found here.
                behaviour.call(methodName);
            }
        }
    }

    public class Component : Object
    {
        public GameObject gameObject;
        internal bool mAwoken, mStarted;

        public RectTransform transform { get { return gameObject.transform; } }
        public T GetComponent<T>() where T : class { return gameObject.GetComponent<T>(); }

        internal T getComponentInParent<T>() where T : class
        {
            return GetComponent<T>() ?? (transform.parent == null ? null : transform.parent.getComponentInParent<T>());
        }
    }

    public class Behaviour : Component { }

    public class MonoBehaviour : Behaviour
    {
        static Dictionary<(Type, string), MethodInfo> sMethods = new Dictionary<(Type, string), MethodInfo>();

        public static void print(object message) { Debug.Log(message); }

        internal void call(string methodName)
        {
            (Type, string) key = (GetType(), methodName);
            if (!sMethods.TryGetValue(key, out MethodInfo method))
            {
                method = GetType().GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, Type.EmptyTypes);
                sMethods[key] = method;
            }
            method?.Invoke(this, null);
        }
    }

    /// <summary>
    /// The stand-in's frame loop: one runFrame call is one frame; resetWorld empties the world for tests.
    /// </summary>
    public static class EngineLoop
    {
        internal static List<GameObject> sObjects = new List<GameObject>();
        internal static List<GameObject> sPendingDestroys = new List<GameObject>();
        public const float frameTime = 0.1f;

        public static bool isPlayingClips { get { return Animator.sPlaying.Count > 0; } }

        public static void runFrame(params Touch[] touches)
        {
            Time.deltaTime = frameTime;
            Time.time += frameTime;
            Input.sTouches = touches;
            List<MonoBehaviour> behaviours = sObjects.SelectMany(o => o.mComponents.OfType<MonoBehaviour>()).ToList();
            foreach (MonoBehaviour behaviour in behaviours.Where(b => !b.mStarted && b.gameObject.activeInHierarchy).ToList())
            {
                behaviour.mStarted = true;
                behaviour.call("Start");
            }
            // Only Start and Update run in this loop, with no FixedUpdate or LateUpdate as Unity
            // has.
            foreach (MonoBehaviour behaviour in behaviours.Where(b => b.mStarted && b.gameObject.activeInHierarchy).ToList())
            {
                behaviour.call("Update");
            }
            Animator.advance(frameTime);
            foreach (GameObject obj in sPendingDestroys.ToList())
            {
                destroyNow(obj);
            }
            sPendingDestroys.Clear();
            SceneManagement.SceneManager.loadPendingScenes();
            Input.sTouches = new Touch[0];
        }

        public static void resetWorld()
        {
            foreach (GameObject obj in sObjects)
            {
                obj.mDestroyed = true;
                obj.mComponents.ForEach(c => c.mDestroyed = true);
            }
            sObjects.Clear();
            sPendingDestroys.Clear();
            Animator.sPlaying.Clear();
            SceneManagement.SceneManager.reset();
            Advertisements.Advertisement.nextResult = Advertisements.ShowResult.Finished;
            Time.time = 0;
        }

        /// <summary>Calls Awake on the behaviours that come alive under this object.</summary>
        internal static void wake(GameObject obj)
        {
            if (SceneManagement.SceneManager.sLoadingScene >= 0 || !obj.activeInHierarchy)
            {
                return;
            }
            foreach (MonoBehaviour behaviour in obj.mComponents.OfType<MonoBehaviour>().Where(b => !b.mAwoken).ToList())
            {
                behaviour.mAwoken = true;
                behaviour.call("Awake");
            }
            foreach (Transform child in obj.transform.mChildren.ToList())
            {
                wake(child.gameObject);
            }
        }

        internal static void destroyNow(GameObject obj)
        {
            if (obj == null)
            {
                return;
            }
            foreach (Transform child in obj.transform.mChildren.ToList())
            {
                destroyNow(child.gameObject);
            }
            foreach (MonoBehaviour behaviour in obj.mComponents.OfType<MonoBehaviour>().Where(b => b.mAwoken))
            {
                behaviour.call("OnDestroy");
            }
            obj.transform.parent = null;
            obj.mDestroyed = true;
            obj.mComponents.ForEach(c => c.mDestroyed = true);
            sObjects.Remove(obj);
        }
    }
}
