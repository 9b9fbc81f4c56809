// Stand-in for Unity's engine: the player loop behind the scripts. It keeps the scene's objects,
// clones hierarchies for Instantiate, calls Awake, Start, Update and OnDestroy by method name,
// steps coroutines once a frame and keeps simulated time. Host is its control for tests and the
// example.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    internal static class Engine
    {
        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static bool buildingAsset;
        internal static string activeSceneName = string.Empty;

        private static readonly List<Routine> routines = new List<Routine>();
        private static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();
        private static readonly Dictionary<Type, FieldInfo[]> serializedFields = new Dictionary<Type, FieldInfo[]>();

        private class Routine
        {
            public MonoBehaviour owner;
            public IEnumerator body;
            public Coroutine handle;
            public int resumeFrame;
            public double resumeTime;
            public Coroutine waitFor;
        }

        internal static GameObject GameObjectOf(Object o)
        {
            if (o is GameObject go)
            {
                return go;
            }
            return o is Component c ? c.owner : null;
        }

        internal static T Instantiate<T>(T original, Transform parent, bool worldPositionStays) where T : Object
        {
            if (ReferenceEquals(original, null) || original.destroyed)
            {
                throw new ArgumentException("The Object you want to instantiate is null.");
            }
            GameObject source = GameObjectOf(original);
            // Unity also clones other Objects, such as ScriptableObjects and materials; this stub
            // throws NotSupportedException for anything that is neither a GameObject nor a
            // Component.
            if (source == null)
            {
                throw new NotSupportedException("Only GameObjects and Components are cloned here.");
            }

            bool wasBuilding = buildingAsset;
            buildingAsset = false;
            var map = new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance);
            GameObject root = CloneTree(source, map);
            buildingAsset = wasBuilding;
            root.name = source.name + "(Clone)";
            foreach (KeyValuePair<Object, Object> pair in map)
            {
                if (pair.Key is Component)
                {
                    CopySerialized(pair.Key, pair.Value, map);
                }
            }
            if (parent != null)
            {
                Transform t = root.transform;
                Vector3 world = t.position;
                t.parentTransform = parent;
                parent.children.Add(t);
                if (worldPositionStays)
                {
                    t.position = world;
                }
            }
            Awaken(root);
            return (T)map[original];
        }

        private static GameObject CloneTree(GameObject source, Dictionary<Object, Object> map)
        {
            GameObject copy = new GameObject(source.name, false);
            copy.isActive = source.isActive;
            map[source] = copy;
            foreach (Component c in source.components)
            {
                map[c] = copy.AddComponentInternal(c.GetType());
            }
            foreach (Transform child in source.transform.children)
            {
                GameObject childCopy = CloneTree(child.gameObject, map);
                childCopy.transform.parentTransform = copy.transform;
                copy.transform.children.Add(childCopy.transform);
            }
            return copy;
        }

        private static void CopySerialized(Object source, Object target, Dictionary<Object, Object> map)
        {
            foreach (FieldInfo field in SerializedFields(source.GetType()))
            {
                field.SetValue(target, MapValue(field.GetValue(source), map));
            }
        }

        /// <summary>
        /// References into the cloned hierarchy point at the clones; lists and arrays are new;
        /// UnityEvents keep no runtime listeners.
        /// </summary>
        private static object MapValue(object value, Dictionary<Object, Object> map)
        {
            if (value == null)
            {
                return null;
            }
            if (value is Object o)
            {
                return map.TryGetValue(o, out Object mapped) ? mapped : o;
            }
            // The clone gets a new, empty event, so persistent listeners set in the inspector are
            // lost as well; Unity's Instantiate copies those persistent listeners to the clone.
            if (value is Events.UnityEventBase)
            {
                return Activator.CreateInstance(value.GetType(), true);
            }
            if (value is Array array)
            {
                Array copy = Array.CreateInstance(array.GetType().GetElementType(), array.Length);
                for (int i = 0; i < array.Length; i++)
                {
                    copy.SetValue(MapValue(array.GetValue(i), map), i);
                }
                return copy;
            }
            if (value is IList list && value.GetType().IsGenericType)
            {
                IList copy = (IList)Activator.CreateInstance(value.GetType());
                foreach (object item in list)
                {
                    copy.Add(MapValue(item, map));
                }
                return copy;
            }
            // Any other class instance ends up shared by the original and the clone; Unity gives
            // the clone its own copy of a serializable class's fields.
            return value;
        }

        /// <summary>
        /// The fields Unity would serialize: public or [SerializeField], not static, readonly,
        /// [NonSerialized] or a delegate.
        /// </summary>
        internal static FieldInfo[] SerializedFields(Type type)
        {
            FieldInfo[] fields;
            if (serializedFields.TryGetValue(type, out fields))
            {
                return fields;
            }
            var list = new List<FieldInfo>();
            for (Type t = type; t != null && t != typeof(Component) && t != typeof(Object); t = t.BaseType)
            {
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    bool marked = f.IsPublic || f.IsDefined(typeof(SerializeField), false);
                    if (marked && !f.IsInitOnly && !f.IsNotSerialized && !typeof(Delegate).IsAssignableFrom(f.FieldType))
                    {
                        list.Add(f);
                    }
                }
            }
            fields = list.ToArray();
            serializedFields[type] = fields;
            return fields;
        }

        internal static void Awaken(GameObject go)
        {
            if (!go.activeInHierarchy)
            {
                return;
            }
            foreach (Component c in go.components.ToArray())
            {
                if (!c.awoken && !c.destroyed)
                {
                    c.awoken = true;
                    Call(c, "Awake");
                    if (go.destroyed || !go.activeInHierarchy)
                    {
                        return;
                    }
                }
            }
            foreach (Transform child in go.transform.children.ToArray())
            {
                Awaken(child.gameObject);
            }
        }

        internal static void Destroy(Object obj)
        {
            if (ReferenceEquals(obj, null) || obj.destroyed)
            {
                return;
            }
            // Destruction happens at once, as with DestroyImmediate; Unity's Destroy waits until
            // the end of the current frame.
            if (obj is GameObject go)
            {
                foreach (Transform child in go.transform.children.ToArray())
                {
                    Destroy(child.gameObject);
                }
                foreach (Component c in go.components.ToArray())
                {
                    DestroyComponent(c);
                }
                go.destroyed = true;
                Transform parent = go.transform.parentTransform;
                if (parent != null)
                {
                    parent.children.Remove(go.transform);
                }
                objects.Remove(go);
            }
            else if (obj is Component component)
            {
                DestroyComponent(component);
                component.owner.components.Remove(component);
            }
            else
            {
                obj.destroyed = true;
            }
        }

        private static void DestroyComponent(Component c)
        {
            if (c.awoken)
            {
                Call(c, "OnDestroy");
            }
            c.destroyed = true;
            routines.RemoveAll(r => ReferenceEquals(r.owner, c));
        }

        internal static T FindObjectOfType<T>() where T : Object
        {
            foreach (GameObject go in objects)
            {
                if (go.activeInHierarchy)
                {
                    foreach (Component c in go.components)
                    {
                        if (c is T found)
                        {
                            return found;
                        }
                    }
                }
            }
            return null;
        }

        internal static void LoadScene(string sceneName)
        {
            // Old roots are destroyed at once and no objects of the new scene are built; Unity's
            // LoadScene completes in the next frame.
            foreach (GameObject go in objects.ToArray())
            {
                if (!go.destroyed && go.transform.parentTransform == null && !go.keepOnLoad)
                {
                    Destroy(go);
                }
            }
            activeSceneName = sceneName;
        }

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator body)
        {
            if (!owner.gameObject.activeInHierarchy)
            {
                Debug.LogError(string.Format("Coroutine couldn't be started because the the game object '{0}' is inactive!", owner.name));
                return null;
            }
            var routine = new Routine { owner = owner, body = body, handle = new Coroutine() };
            if (Step(routine))
            {
                routines.Add(routine);
            }
            return routine.handle;
        }

        internal static void StopInactiveCoroutines()
        {
            routines.RemoveAll(r => !r.owner.gameObject.activeInHierarchy);
        }

        /// <summary>
        /// Moves the routine to its next yield; false once it has ended.
        /// </summary>
        private static bool Step(Routine routine)
        {
            bool more;
            try
            {
                more = routine.body.MoveNext();
            }
            catch (Exception e)
            {
                Debug.LogError(e.ToString());
                more = false;
            }
            if (!more)
            {
                routine.handle.done = true;
                return false;
            }
            object current = routine.body.Current;
            routine.resumeFrame = Time.frameCount + 1;
            routine.resumeTime = 0;
            routine.waitFor = null;
            // Any other yielded value, including a bare IEnumerator, waits one frame; Unity runs a
            // yielded IEnumerator as a nested coroutine.
            if (current is WaitForSeconds wait)
            {
                routine.resumeTime = Time.currentTime + wait.seconds;
            }
            else if (current is Coroutine other)
            {
                routine.waitFor = other;
            }
            return true;
        }

        /// <summary>
        /// Only Start and Update run here; OnEnable, OnDisable, FixedUpdate and LateUpdate are
        /// never called, unlike in Unity.
        /// </summary>
        internal static void RunFrame()
        {
            Time.Advance();
            Input.BeginFrame();
            foreach (Component c in LiveBehaviours())
            {
                if (!c.started && !c.destroyed && c.gameObject.activeInHierarchy)
                {
                    c.started = true;
                    Call(c, "Start");
                }
            }
            foreach (Component c in LiveBehaviours())
            {
                if (c.started && !c.destroyed && c.gameObject.activeInHierarchy)
                {
                    Call(c, "Update");
                }
            }
            foreach (Routine routine in routines.ToArray())
            {
                if (!routines.Contains(routine) || routine.resumeFrame > Time.frameCount
                    || Time.currentTime + 1e-6 < routine.resumeTime || (routine.waitFor != null && !routine.waitFor.done))
                {
                    continue;
                }
                if (!Step(routine))
                {
                    routines.Remove(routine);
                }
            }
            Input.EndFrame();
        }

        private static List<Component> LiveBehaviours()
        {
            var list = new List<Component>();
            foreach (GameObject go in objects)
            {
                if (go.activeInHierarchy)
                {
                    foreach (Component c in go.components)
                    {
                        if (c is MonoBehaviour && c.awoken)
                        {
                            list.Add(c);
                        }
                    }
                }
            }
            return list;
        }

        /// <summary>
        /// Calls a life-cycle method by name, of any access, as Unity does; an exception is logged
        /// and the loop goes on.
        /// </summary>
        private static void Call(Component c, string methodName)
        {
            MethodInfo method = FindMethod(c.GetType(), methodName);
            if (method == null)
            {
                return;
            }
            try
            {
                // The return value is dropped, so a Start that returns IEnumerator never runs its
                // body; Unity starts such a Start as a coroutine.
                method.Invoke(c, null);
            }
            catch (TargetInvocationException e)
            {
                Debug.LogError(e.InnerException.ToString());
            }
        }

        private static MethodInfo FindMethod(Type type, string methodName)
        {
            MethodInfo method;
            if (methods.TryGetValue((type, methodName), out method))
            {
                return method;
            }
            for (Type t = type; t != null && method == null; t = t.BaseType)
            {
                method = t.GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null);
            }
            methods[(type, methodName)] = method;
            return method;
        }

        internal static void Reset()
        {
            foreach (GameObject go in objects)
            {
                go.destroyed = true;
                foreach (Component c in go.components)
                {
                    c.destroyed = true;
                }
            }
            objects.Clear();
            routines.Clear();
            activeSceneName = string.Empty;
            Time.Reset();
            Input.Reset();
        }
    }

    public class YieldInstruction
    {
    }

    public sealed class Coroutine : YieldInstruction
    {
        internal bool done;
    }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float seconds;

        public WaitForSeconds(float seconds)
        {
            this.seconds = seconds;
        }
    }

    public static class Time
    {
        /// <summary>
        /// The fixed simulated frame step.
        /// </summary>
        public const float FrameStep = 1f / 60f;

        internal static double currentTime;
        private static int frames;

        public static float time
        {
            get { return (float)currentTime; }
        }

        public static float deltaTime
        {
            get { return FrameStep; }
        }

        public static float unscaledDeltaTime
        {
            get { return FrameStep; }
        }

        /// <summary>
        /// This is simulated time, stepped by the stub's own frames; Unity reports wall-clock time
        /// here.
        /// </summary>
        public static float realtimeSinceStartup
        {
            get { return (float)currentTime; }
        }

        public static int frameCount
        {
            get { return frames; }
        }

        internal static void Advance()
        {
            frames++;
            currentTime += FrameStep;
        }

        internal static void Reset()
        {
            frames = 0;
            currentTime = 0;
        }
    }

    public enum KeyCode
    {
        None = 0,
        Escape = 27
    }

    public static class Input
    {
        private static readonly HashSet<KeyCode> pending = new HashSet<KeyCode>();
        private static readonly HashSet<KeyCode> down = new HashSet<KeyCode>();

        public static bool GetKeyDown(KeyCode key)
        {
            return down.Contains(key);
        }

        internal static void Press(KeyCode key)
        {
            pending.Add(key);
        }

        internal static void BeginFrame()
        {
            down.Clear();
            down.UnionWith(pending);
            pending.Clear();
        }

        internal static void EndFrame()
        {
            down.Clear();
        }

        internal static void Reset()
        {
            pending.Clear();
            down.Clear();
        }
    }
}
