// Stand-in for the Unity engine, not Unity itself: the host's part, which Unity does unseen. It loads a
// scene, runs the frame loop at a fixed step, sends the messages found by name, and sets serialized
// fields by name as the Inspector does.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class Host
    {
        // 64 frames a second: a power of two keeps summed time exact.
        public const float Step = 1f / 64f;

        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
        internal static int frame;
        private static bool _loading;
        private static readonly Dictionary<(Type, string), MethodInfo> Messages = new Dictionary<(Type, string), MethodInfo>();

        public static bool HasQuit { get; internal set; }

        /// <summary>
        /// Destroys the scene before (kept objects too), builds the new one, then wakes it once it all stands.
        /// </summary>
        public static void LoadScene(Action build)
        {
            foreach (GameObject go in Roots()) Destroy(go);
            objects.Clear();
            coroutines.Clear();
            Time.timeScale = 1f;
            HasQuit = false;
            _loading = true;
            try
            {
                build();
            }
            finally
            {
                _loading = false;
            }
            foreach (GameObject go in Roots()) Activate(go);
        }

        public static void Run(float seconds)
        {
            for (int i = 0; i < Math.Round(seconds / Step) && !HasQuit; i++) Frame();
        }

        // One frame: Start for new behaviours, Update, then the coroutines that are due.
        public static void Frame()
        {
            frame++;
            Time.deltaTime = Step * Time.timeScale;
            Time.time += Time.deltaTime;
            List<MonoBehaviour> live = Object.FindObjectsByType<MonoBehaviour>(FindObjectsInactive.Exclude, FindObjectsSortMode.None)
                .Where(b => b.onEnableCalled).ToList();
            foreach (MonoBehaviour b in live)
            {
                if (b.onEnableCalled && !b.started)
                {
                    b.started = true;
                    Send(b, "Start");
                }
            }
            foreach (MonoBehaviour b in live)
            {
                if (b.onEnableCalled) Send(b, "Update");
            }
            foreach (Coroutine c in coroutines.ToList())
            {
                if (!c.stopped && c.frame < frame && Time.time >= c.resumeAt) c.Step();
            }
            coroutines.RemoveAll(c => c.stopped);
        }

        /// <summary>
        /// Sets a public or [SerializeField] field by name, private ones of base classes included.
        /// </summary>
        public static void Set(object target, string field, object value)
        {
            FieldInfo info = Fields(target.GetType()).FirstOrDefault(f => f.Name == field)
                ?? throw new MissingFieldException(target.GetType().Name, field);
            info.SetValue(target, value);
        }

        private static IEnumerable<FieldInfo> Fields(Type type)
        {
            for (Type t = type; t != null; t = t.BaseType)
            {
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (f.IsPublic || f.IsDefined(typeof(SerializeField))) yield return f;
                }
            }
        }

        private static List<GameObject> Roots() => objects.Where(g => g.transform.parent is null).ToList();

        internal static void Send(MonoBehaviour b, string message)
        {
            if (!Messages.TryGetValue((b.GetType(), message), out MethodInfo method))
            {
                for (Type t = b.GetType(); method == null && t != typeof(MonoBehaviour); t = t.BaseType)
                    method = t.GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null);
                Messages[(b.GetType(), message)] = method;
            }
            method?.Invoke(b, BindingFlags.DoNotWrapExceptions, null, null, null);
        }

        // Awake once, on the first activation; OnEnable unless Awake hid or destroyed the object.
        internal static void Wake(MonoBehaviour b)
        {
            if (_loading) return;
            if (!b.awoken)
            {
                b.awoken = true;
                Send(b, "Awake");
            }
            if (b.gameObject.activeInHierarchy && b.enabled && !b.onEnableCalled)
            {
                b.onEnableCalled = true;
                Send(b, "OnEnable");
            }
        }

        internal static void Activate(GameObject go)
        {
            foreach (MonoBehaviour b in go.components.OfType<MonoBehaviour>().ToList())
            {
                if (!go.activeInHierarchy) return;
                Wake(b);
            }
            foreach (Transform child in go.transform.children.ToList())
            {
                if (child.gameObject.activeInHierarchy) Activate(child.gameObject);
            }
        }

        internal static void Deactivate(GameObject go)
        {
            foreach (MonoBehaviour b in go.components.OfType<MonoBehaviour>().ToList())
            {
                StopCoroutines(b);
                if (!b.onEnableCalled) continue;
                b.onEnableCalled = false;
                Send(b, "OnDisable");
            }
            foreach (Transform child in go.transform.children.ToList())
            {
                if (child.gameObject.activeSelf) Deactivate(child.gameObject);
            }
        }

        internal static void StopCoroutines(MonoBehaviour owner)
        {
            foreach (Coroutine c in coroutines)
            {
                if (ReferenceEquals(c.owner, owner)) c.stopped = true;
            }
        }

        internal static void Destroy(GameObject go)
        {
            if (go.activeInHierarchy) Deactivate(go);
            go.transform.parent = null;
            MarkDestroyed(go);
        }

        private static void MarkDestroyed(GameObject go)
        {
            go.destroyed = true;
            objects.Remove(go);
            foreach (Component c in go.components) c.destroyed = true;
            foreach (Transform child in go.transform.children) MarkDestroyed(child.gameObject);
        }

        /// <summary>
        /// Instantiate: copies the object with its children and components, points fields that lead
        /// into the original's hierarchy at the copy's, then activates the copy.
        /// </summary>
        internal static T Copy<T>(T original, Transform parent, Vector3? position) where T : Object
        {
            var map = new Dictionary<Object, Object>();
            GameObject source = original as GameObject ?? (original as Component).gameObject;
            GameObject root = CloneTree(source, map);
            foreach (KeyValuePair<Object, Object> pair in map)
            {
                if (pair.Key is Transform || pair.Key is GameObject) continue;
                foreach (FieldInfo f in Fields(pair.Key.GetType()))
                {
                    object value = f.GetValue(pair.Key);
                    f.SetValue(pair.Value, value is Object o && map.TryGetValue(o, out Object mapped) ? mapped : value);
                }
            }
            root.transform.parent = parent;
            if (position.HasValue) root.transform.position = position.Value;
            // The copy is always made active here, even from an inactive original, whereas Unity's
            // Instantiate gives the copy the original's own active state.
            root.SetActive(true);
            return (T)map[original];
        }

        private static GameObject CloneTree(GameObject source, Dictionary<Object, Object> map)
        {
            var go = new GameObject(source.name) { layer = source.layer, activeSelf = false };
            map[source] = go;
            map[source.transform] = go.transform;
            go.transform.localPosition = source.transform.localPosition;
            go.transform.localScale = source.transform.localScale;
            foreach (Component c in source.components.Where(c => c is not Transform))
                map[c] = go.Attach((Component)Activator.CreateInstance(c.GetType(), true));
            foreach (Transform child in source.transform.children)
            {
                GameObject copy = CloneTree(child.gameObject, map);
                copy.activeSelf = child.gameObject.activeSelf;
                copy.transform.parent = go.transform;
            }
            return go;
        }
    }
}
