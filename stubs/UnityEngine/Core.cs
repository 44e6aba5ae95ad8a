// Stand-in for UnityEngine's object model (Unity is not available here): Object, GameObject,
// Component, Behaviour, MonoBehaviour, Transform and RectTransform, run by EngineHost's frame loop in
// Unity's order (Awake+OnEnable, Start before the first Update, Update, coroutines, LateUpdate, then
// destruction at the end of the frame).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    /// <summary>
    /// Object identity rests on a per-instance id, and a destroyed object compares equal to null
    /// and tests false. GameObjects register with EngineHost when constructed, and each added
    /// component is tracked there and woken at once, except inside BuildPrefab or while suspend is
    /// above zero, as during cloning and scene building. Instantiate goes through Cloner, which
    /// copies the hierarchy, remaps references between the copied objects and only then wakes the
    /// copy. EngineHost.Frame advances Time, runs the per-frame messages, then DOTween, SteamAPI
    /// callbacks and FramePumps, then queued destruction, and finally any scene load asked for
    /// during the frame.
    /// </summary>
    public class Object
    {
        static int nextId = 1;
        readonly int instanceId = nextId++;
        internal bool destroyed;
        string objectName;

        public virtual string name { get => objectName; set => objectName = value; }

        /// <summary>
        /// Gives the bare name, or the type name when there is none; Unity's ToString also adds the
        /// type in parentheses, as in "Cube (UnityEngine.GameObject)".
        /// </summary>
        public override string ToString() => name ?? GetType().Name;
        public override int GetHashCode() => instanceId;
        public override bool Equals(object other) => other is Object o && o.instanceId == instanceId;

        internal static bool IsAlive(Object o) => !ReferenceEquals(o, null) && !o.destroyed;

        public static bool operator ==(Object a, Object b)
        {
            bool aNull = !IsAlive(a), bNull = !IsAlive(b);
            if (aNull || bNull) return aNull && bNull;
            return ReferenceEquals(a, b);
        }
        public static bool operator !=(Object a, Object b) => !(a == b);
        public static implicit operator bool(Object o) => IsAlive(o);

        /// <summary>
        /// Outside a frame (not inside Frame or Act) a zero delay destroys at once, unlike Unity,
        /// which always waits for the end of the current frame; the queued entry is then skipped at
        /// frame end because the object is already dead.
        /// </summary>
        public static void Destroy(Object obj, float t = 0f) => EngineHost.ScheduleDestroy(obj, t);
        public static void DestroyImmediate(Object obj) => EngineHost.DestroyNow(obj);
        public static void DontDestroyOnLoad(Object obj)
        {
            GameObject go = obj as GameObject ?? (obj as Component)?.gameObject;
            if (go != null) go.transform.root.gameObject.dontDestroy = true;
        }

        public static T Instantiate<T>(T original) where T : Object => (T)Cloner.Clone(original, null);
        public static T Instantiate<T>(T original, Transform parent) where T : Object => (T)Cloner.Clone(original, parent);
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
            => (T)Cloner.Clone(original, null, go => { go.transform.position = position; go.transform.rotation = rotation; });

        public static T FindObjectOfType<T>(bool includeInactive = false) where T : Object
            => FindObjectsOfType<T>(includeInactive).FirstOrDefault();
        public static T FindFirstObjectByType<T>() where T : Object => FindObjectOfType<T>();
        public static T[] FindObjectsOfType<T>(bool includeInactive = false) where T : Object
            => EngineHost.FindObjects(typeof(T), includeInactive).Cast<T>().ToArray();
    }

    public struct Scene
    {
        public string name { get; internal set; }
    }

    public class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool activeSelfValue = true;
        internal bool dontDestroy;
        internal bool isPrefab;
        internal Transform transformValue;

        /// <summary>
        /// Any string is taken as a tag in this stub, unlike Unity, which throws when a tag that is
        /// not defined in the project is set.
        /// </summary>
        public string tag = "Untagged";

        public GameObject() : this("New Game Object") { }
        public GameObject(string name, params Type[] types)
        {
            this.name = name;
            isPrefab = EngineHost.buildingPrefab;
            transformValue = new Transform();
            Attach(transformValue);
            EngineHost.Register(this);
            foreach (Type t in types) AddComponent(t);
        }

        public Transform transform => transformValue;
        public GameObject gameObject => this;
        public bool activeSelf => activeSelfValue;
        public bool activeInHierarchy => activeSelfValue && (transformValue.parent == null || transformValue.parent.gameObject.activeInHierarchy);
        public Scene scene => new Scene { name = dontDestroy ? "DontDestroyOnLoad" : EngineHost.activeSceneName };

        void Attach(Component c)
        {
            c.gameObjectValue = this;
            c.name = name;
            components.Add(c);
        }

        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));
        public Component AddComponent(Type type)
        {
            if (typeof(Transform).IsAssignableFrom(type))
            {
                if (type == transformValue.GetType()) return transformValue;
                var rt = (Transform)Activator.CreateInstance(type, true);
                rt.CopyFrom(transformValue);
                components[components.IndexOf(transformValue)] = rt;
                rt.gameObjectValue = this;
                rt.name = name;
                transformValue = rt;
                return rt;
            }
            var c = (Component)Activator.CreateInstance(type, true);
            Attach(c);
            foreach (RequireComponent req in type.GetCustomAttributes(typeof(RequireComponent), true))
                foreach (Type r in req.types)
                    if (r != null && GetComponent(r) == null) AddComponent(r);
            EngineHost.ComponentAdded(c);
            return c;
        }

        public T GetComponent<T>() => components.Where(Object.IsAlive).OfType<T>().FirstOrDefault();
        public Component GetComponent(Type type) => components.Where(Object.IsAlive).FirstOrDefault(type.IsInstanceOfType);
        public T[] GetComponents<T>() => components.Where(Object.IsAlive).OfType<T>().ToArray();
        public bool TryGetComponent<T>(out T component) { component = GetComponent<T>(); return component != null; }
        public T GetComponentInChildren<T>(bool includeInactive = false) => GetComponentsInChildren<T>(includeInactive).FirstOrDefault();
        public T[] GetComponentsInChildren<T>(bool includeInactive = false)
        {
            var result = new List<T>();
            CollectChildren(this, includeInactive, result);
            return result.ToArray();
        }
        static void CollectChildren<T>(GameObject go, bool includeInactive, List<T> result)
        {
            if (!includeInactive && !go.activeInHierarchy) return;
            result.AddRange(go.GetComponents<T>());
            foreach (Transform child in go.transform.children.ToList())
                CollectChildren(child.gameObject, includeInactive, result);
        }

        public void SetActive(bool value)
        {
            if (activeSelfValue == value) return;
            var before = EngineHost.ActiveStates(this);
            activeSelfValue = value;
            EngineHost.ActiveChanged(before);
        }

        public static GameObject Find(string path)
        {
            if (path.Contains('/'))
            {
                bool rooted = path.StartsWith("/");
                string[] parts = path.Trim('/').Split('/');
                foreach (GameObject root in EngineHost.SceneObjects().Where(g => g.transform.parent == null && g.activeInHierarchy))
                {
                    if (root.name != parts[0]) continue;
                    Transform found = parts.Length == 1 ? root.transform : root.transform.Find(string.Join("/", parts.Skip(1)));
                    if (found != null && found.gameObject.activeInHierarchy) return found.gameObject;
                }
                if (rooted) return null;
                return EngineHost.SceneObjects().FirstOrDefault(g => g.activeInHierarchy && g.Path().EndsWith("/" + path));
            }
            return EngineHost.SceneObjects().FirstOrDefault(g => g.activeInHierarchy && g.name == path);
        }

        internal string Path() => transform.parent == null ? "/" + name : transform.parent.gameObject.Path() + "/" + name;
    }

    public class Component : Object
    {
        internal GameObject gameObjectValue;
        public GameObject gameObject => gameObjectValue;
        public Transform transform => gameObjectValue?.transform;
        public override string name { get => gameObjectValue != null ? gameObjectValue.name : base.name; set { if (gameObjectValue != null) gameObjectValue.name = value; else base.name = value; } }
        public string tag { get => gameObject.tag; set => gameObject.tag = value; }
        public bool CompareTag(string t) => gameObject.tag == t;

        public T GetComponent<T>() => gameObject.GetComponent<T>();
        public Component GetComponent(Type type) => gameObject.GetComponent(type);
        public T[] GetComponents<T>() => gameObject.GetComponents<T>();
        public bool TryGetComponent<T>(out T component) => gameObject.TryGetComponent(out component);
        public T GetComponentInChildren<T>(bool includeInactive = false) => gameObject.GetComponentInChildren<T>(includeInactive);
        public T[] GetComponentsInChildren<T>(bool includeInactive = false) => gameObject.GetComponentsInChildren<T>(includeInactive);
    }

    public class Behaviour : Component
    {
        [SerializeField] internal bool enabledValue = true;
        internal bool awoken, started, onEnableCalled;

        public virtual bool enabled
        {
            get => enabledValue;
            set
            {
                if (enabledValue == value) return;
                enabledValue = value;
                EngineHost.EnabledChanged(this);
            }
        }
        public bool isActiveAndEnabled => enabledValue && gameObject != null && gameObject.activeInHierarchy && !destroyed;
    }

    public class Coroutine
    {
        internal readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
        internal MonoBehaviour owner;
        internal object waiting;
        internal float waitUntil;
        internal bool done;
    }

    public class WaitForSeconds { internal float seconds; public WaitForSeconds(float seconds) { this.seconds = seconds; } }

    public class MonoBehaviour : Behaviour
    {
        /// <summary>
        /// Unlike Unity, this does not refuse an inactive GameObject. Unity logs an error and
        /// starts nothing, while this runs the routine up to its first yield. RunCoroutines then
        /// ends it on the next frame if the object is still inactive.
        /// </summary>
        public Coroutine StartCoroutine(IEnumerator routine) => EngineHost.StartCoroutine(this, routine);
    }

    public class Transform : Component, IEnumerable
    {
        internal Transform parentValue;
        internal readonly List<Transform> children = new List<Transform>();
        public Vector3 localPosition;
        public Quaternion localRotation = Quaternion.identity;
        public Vector3 localScale = Vector3.one;

        internal void CopyFrom(Transform other)
        {
            localPosition = other.localPosition; localRotation = other.localRotation; localScale = other.localScale;
            parentValue = other.parentValue;
            if (parentValue != null) parentValue.children[parentValue.children.IndexOf(other)] = this;
            children.AddRange(other.children);
            foreach (Transform c in children) c.parentValue = this;
        }

        /// <summary>
        /// Read only in this stub; in Unity parent can also be set, which acts like SetParent with
        /// worldPositionStays true.
        /// </summary>
        public Transform parent => parentValue;
        public Transform root => parentValue == null ? this : parentValue.root;
        public int childCount => children.Count;
        public Transform GetChild(int index) => children[index];
        public IEnumerator GetEnumerator() => children.ToList().GetEnumerator();

        public void SetParent(Transform newParent, bool worldPositionStays)
        {
            if (newParent == parentValue) return;
            Vector3 pos = position; Quaternion rot = rotation; Vector3 scale = lossyScale;
            var before = EngineHost.ActiveStates(gameObject);
            parentValue?.children.Remove(this);
            parentValue = newParent;
            newParent?.children.Add(this);
            if (worldPositionStays)
            {
                position = pos; rotation = rot;
                Vector3 ps = newParent == null ? Vector3.one : newParent.lossyScale;
                localScale = new Vector3(Div(scale.x, ps.x), Div(scale.y, ps.y), Div(scale.z, ps.z));
            }
            if (newParent != null && newParent.gameObject.dontDestroy) gameObject.dontDestroy = false;
            EngineHost.ActiveChanged(before);
        }
        static float Div(float a, float b) => b == 0 ? 0 : a / b;

        public Vector3 position
        {
            get => parentValue == null ? localPosition : parentValue.TransformPoint(localPosition);
            set => localPosition = parentValue == null ? value : parentValue.InverseTransformPoint(value);
        }
        public Quaternion rotation
        {
            get => parentValue == null ? localRotation : parentValue.rotation * localRotation;
            set => localRotation = parentValue == null ? value : Quaternion.Inverse(parentValue.rotation) * value;
        }
        public Vector3 eulerAngles { get => rotation.eulerAngles; set => rotation = Quaternion.Euler(value); }
        public Vector3 lossyScale => parentValue == null ? localScale : Vector3.Scale(parentValue.lossyScale, localScale);

        public Vector3 TransformPoint(Vector3 p) => position + rotation * Vector3.Scale(lossyScale, p);
        public Vector3 InverseTransformPoint(Vector3 p)
        {
            Vector3 local = Quaternion.Inverse(rotation) * (p - position);
            Vector3 s = lossyScale;
            return new Vector3(Div(local.x, s.x), Div(local.y, s.y), Div(local.z, s.z));
        }

        public void LookAt(Vector3 worldPosition)
        {
            Vector3 f = worldPosition - position;
            if (f.magnitude == 0) return;
            f = f.normalized;
            // Yaw about y, then pitch about x, so that the local +z axis points at the target.
            float yaw = Mathf.Atan2(f.x, f.z) * Mathf.Rad2Deg;
            float pitch = -Mathf.Asin(Mathf.Clamp(f.y, -1f, 1f)) * Mathf.Rad2Deg;
            rotation = Quaternion.Euler(pitch, yaw, 0);
        }

        public Transform Find(string path)
        {
            Transform current = this;
            foreach (string part in path.Split('/'))
            {
                current = current.children.FirstOrDefault(c => c.gameObject.name == part);
                if (current == null) return null;
            }
            return current;
        }
        /// <summary>
        /// A root object gives 0 here, whereas Unity gives its index among the scene's root
        /// objects.
        /// </summary>
        public int GetSiblingIndex() => parentValue == null ? 0 : parentValue.children.IndexOf(this);
    }

    public class RectTransform : Transform
    {
        public Vector2 sizeDelta = new Vector2(100, 100);
        public Vector2 pivot = new Vector2(0.5f, 0.5f);

        public Vector2 anchoredPosition
        {
            get => new Vector2(localPosition.x, localPosition.y);
            set => localPosition = new Vector3(value.x, value.y, localPosition.z);
        }
        /// <summary>
        /// There are no anchors in this stub, so rect comes from sizeDelta and pivot alone and
        /// anchoredPosition is just localPosition's x and y. In Unity the rect also follows the
        /// parent's size when the anchors are apart. With the default sizeDelta (100, 100) and
        /// pivot (0.5, 0.5) this gives x = -50, y = -50, width 100, height 100.
        /// </summary>
        public Rect rect => new Rect(-pivot.x * sizeDelta.x, -pivot.y * sizeDelta.y, sizeDelta.x, sizeDelta.y);
    }

    /// <summary>Instantiate: clones a hierarchy the way Unity's serializer would and remaps inner references.</summary>
    static class Cloner
    {
        public static Object Clone(Object original, Transform parent, Action<GameObject> place = null)
        {
            GameObject source = original as GameObject ?? ((Component)original).gameObject;
            var map = new Dictionary<Object, Object>();
            bool wasPrefab = EngineHost.buildingPrefab;
            EngineHost.buildingPrefab = false;
            EngineHost.suspend++;
            GameObject copy;
            try
            {
                copy = CopyObjects(source, map);
                foreach (var pair in map.ToList())
                    if (pair.Key is Component from && !(from is Transform))
                        CopyFields(from, (Component)pair.Value, map);
                foreach (var pair in map.ToList())
                    if (pair.Key is Transform ft)
                    {
                        var tt = (Transform)pair.Value;
                        tt.localPosition = ft.localPosition; tt.localRotation = ft.localRotation; tt.localScale = ft.localScale;
                        if (tt is RectTransform rt && ft is RectTransform rf) { rt.sizeDelta = rf.sizeDelta; rt.pivot = rf.pivot; }
                    }
                copy.name = source.name + "(Clone)";
                if (parent != null) copy.transform.SetParent(parent, false);
                place?.Invoke(copy);
            }
            finally
            {
                EngineHost.suspend--;
                EngineHost.buildingPrefab = wasPrefab;
            }
            EngineHost.Wake(copy);
            return original is GameObject ? copy : map[original];
        }

        static GameObject CopyObjects(GameObject source, Dictionary<Object, Object> map)
        {
            var copy = new GameObject(source.name);
            copy.activeSelfValue = source.activeSelfValue;
            copy.tag = source.tag;
            map[source] = copy;
            if (source.transform.GetType() != typeof(Transform)) copy.AddComponent(source.transform.GetType());
            map[source.transform] = copy.transform;
            foreach (Component c in source.components)
            {
                if (c is Transform || !Object.IsAlive(c)) continue;
                var nc = (Component)Activator.CreateInstance(c.GetType(), true);
                nc.gameObjectValue = copy;
                copy.components.Add(nc);
                EngineHost.ComponentAdded(nc);
                map[c] = nc;
            }
            foreach (Transform child in source.transform.children)
            {
                GameObject cc = CopyObjects(child.gameObject, map);
                cc.transform.parentValue = copy.transform;
                copy.transform.children.Add(cc.transform);
            }
            return copy;
        }

        internal static bool IsSerialized(FieldInfo f)
            => !f.IsStatic && !f.IsInitOnly && !f.IsDefined(typeof(NonSerializedAttribute)) && !typeof(Delegate).IsAssignableFrom(f.FieldType)
               && (f.IsPublic || f.IsDefined(typeof(SerializeField), true));

        static void CopyFields(object from, object to, Dictionary<Object, Object> map)
        {
            for (Type t = from.GetType(); t != null && t != typeof(Object); t = t.BaseType)
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if (IsSerialized(f))
                        f.SetValue(to, CopyValue(f.GetValue(from), map, 0));
        }

        static object CopyValue(object value, Dictionary<Object, Object> map, int depth)
        {
            if (value == null || value is string || value.GetType().IsValueType || depth > 8) return value;
            if (value is Object o) return map.TryGetValue(o, out Object mapped) ? mapped : o;
            if (value is Array arr)
            {
                var na = Array.CreateInstance(arr.GetType().GetElementType(), arr.Length);
                for (int i = 0; i < arr.Length; i++) na.SetValue(CopyValue(arr.GetValue(i), map, depth + 1), i);
                return na;
            }
            Type type = value.GetType();
            if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
            {
                var list = (IList)Activator.CreateInstance(type);
                foreach (object item in (IList)value) list.Add(item is Delegate ? item : CopyValue(item, map, depth + 1));
                return list;
            }
            if (type.IsDefined(typeof(SerializableAttribute), false) && !(value is Delegate))
            {
                object copy = System.Runtime.CompilerServices.RuntimeHelpers.GetUninitializedObject(type);
                for (Type t = type; t != null && t != typeof(object); t = t.BaseType)
                    foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                        if (!f.IsDefined(typeof(NonSerializedAttribute)))
                            f.SetValue(copy, typeof(Delegate).IsAssignableFrom(f.FieldType) ? f.GetValue(value) : CopyValue(f.GetValue(value), map, depth + 1));
                return copy;
            }
            // A field holding any other class, such as a Dictionary, ends up shared between
            // original and copy here. Unity does not serialize such fields, so its copy keeps
            // whatever value the new component was constructed with.
            return value;
        }
    }

    /// <summary>
    /// The frame loop that Unity's player would run. The host (the example program, or a test) builds scenes
    /// through SceneBuilder and calls Frame().
    /// </summary>
    public static class EngineHost
    {
        internal const BindingFlags AnyInstance = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;

        static readonly List<GameObject> objects = new List<GameObject>();
        static readonly List<Component> behaviours = new List<Component>();
        static readonly List<Coroutine> coroutines = new List<Coroutine>();
        static readonly List<(Object obj, float time)> destroyQueue = new List<(Object, float)>();
        internal static int suspend;
        internal static bool buildingPrefab;
        internal static string activeSceneName = "";
        static string pendingScene;
        static bool inFrame;

        /// <summary>Builds the named scene's objects (set by the host). Returns the name the scene is known by.</summary>
        public static Func<string, string> SceneBuilder;
        /// <summary>Runs after LateUpdate each frame, before destruction (stand-ins that need pumping hook in here).</summary>
        public static event Action FramePumps;
        public static bool QuitRequested { get; internal set; }

        /// <summary>Objects made inside this call are prefab assets: no lifecycle, not found by Find.</summary>
        public static T BuildPrefab<T>(Func<T> build)
        {
            bool was = buildingPrefab;
            buildingPrefab = true;
            try { return build(); } finally { buildingPrefab = was; }
        }

        internal static void Register(GameObject go)
        {
            objects.Add(go);
        }

        internal static IEnumerable<GameObject> SceneObjects() => objects.Where(g => !g.destroyed && !g.isPrefab).ToList();
        public static IEnumerable<GameObject> RootObjects() => SceneObjects().Where(g => g.transform.parent == null);

        internal static IEnumerable<Object> FindObjects(Type type, bool includeInactive)
        {
            foreach (GameObject go in SceneObjects())
            {
                if (!includeInactive && !go.activeInHierarchy) continue;
                foreach (Component c in go.components.ToList())
                {
                    if (!Object.IsAlive(c) || !type.IsInstanceOfType(c)) continue;
                    if (!includeInactive && c is Behaviour b && !b.enabled) continue;
                    yield return c;
                }
            }
        }

        internal static void ComponentAdded(Component c)
        {
            behaviours.Add(c);
            if (c.gameObject.isPrefab || suspend > 0) return;
            if (c is Behaviour b && c.gameObject.activeInHierarchy) WakeOne(b);
        }

        /// <summary>Awake and OnEnable for everything under go that is active (Unity's order: per component).</summary>
        internal static void Wake(GameObject go)
        {
            if (suspend > 0 || go.isPrefab || !go.activeInHierarchy) return;
            foreach (Behaviour b in go.GetComponentsInChildren<Behaviour>(false).ToList())
                if (b.gameObject.activeInHierarchy) WakeOne(b);
        }

        static void WakeOne(Behaviour b)
        {
            if (!Object.IsAlive(b)) return;
            if (!b.awoken)
            {
                b.awoken = true;
                Call(b, "Awake");
            }
            if (b.enabledValue && !b.onEnableCalled && b.gameObject.activeInHierarchy && Object.IsAlive(b))
            {
                b.onEnableCalled = true;
                Call(b, "OnEnable");
            }
        }

        static void Sleep(Behaviour b)
        {
            if (!b.onEnableCalled) return;
            b.onEnableCalled = false;
            Call(b, "OnDisable");
        }

        internal static Dictionary<GameObject, bool> ActiveStates(GameObject go)
        {
            var d = new Dictionary<GameObject, bool>();
            foreach (Transform t in go.GetComponentsInChildren<Transform>(true)) d[t.gameObject] = t.gameObject.activeInHierarchy;
            return d;
        }

        internal static void ActiveChanged(Dictionary<GameObject, bool> before)
        {
            if (suspend > 0) return;
            foreach (var pair in before)
            {
                GameObject go = pair.Key;
                if (go.isPrefab || go.destroyed) continue;
                bool now = go.activeInHierarchy;
                if (now == pair.Value) continue;
                foreach (Component c in go.components.ToList())
                {
                    if (!(c is Behaviour b)) continue;
                    if (now) WakeOne(b); else Sleep(b);
                }
                if (!now) foreach (Coroutine co in coroutines.Where(co => co.owner != null && co.owner.gameObject == go)) co.done = true;
            }
        }

        internal static void EnabledChanged(Behaviour b)
        {
            if (suspend > 0 || b.gameObject == null || b.gameObject.isPrefab || !b.gameObject.activeInHierarchy) return;
            if (b.enabledValue) WakeOne(b); else Sleep(b);
        }

        internal static void Call(object target, string method)
        {
            for (Type t = target.GetType(); t != null && t != typeof(MonoBehaviour); t = t.BaseType)
            {
                MethodInfo m = t.GetMethod(method, AnyInstance | BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null);
                if (m == null) continue;
                object result;
                // Unity logs an exception thrown by a script's message and carries on with the frame.
                try { result = m.Invoke(target, null); }
                catch (TargetInvocationException e) { Debug.LogException(e.InnerException); return; }
                if (result is IEnumerator routine && target is MonoBehaviour mb) StartCoroutine(mb, routine);
                return;
            }
        }

        // ----- destruction -----
        internal static void ScheduleDestroy(Object obj, float delay)
        {
            if (!Object.IsAlive(obj)) return;
            destroyQueue.Add((obj, Time.time + delay));
            if (!inFrame && delay <= 0) DestroyNow(obj);
        }

        internal static void DestroyNow(Object obj)
        {
            if (!Object.IsAlive(obj)) return;
            if (obj is GameObject go)
            {
                foreach (Transform child in go.transform.children.ToList()) DestroyNow(child.gameObject);
                foreach (Component c in go.components.ToList()) DestroyComponent(c, go.activeInHierarchy);
                go.transform.parentValue?.children.Remove(go.transform);
                go.destroyed = true;
                objects.Remove(go);
            }
            else if (obj is Component c && !(c is Transform)) { DestroyComponent(c, c.gameObject.activeInHierarchy); c.gameObject.components.Remove(c); }
            else obj.destroyed = true;
        }

        static void DestroyComponent(Component c, bool active)
        {
            if (c is Behaviour b && !b.gameObject.isPrefab)
            {
                if (active) Sleep(b);
                if (b.awoken) Call(b, "OnDestroy");
            }
            foreach (Coroutine co in coroutines.Where(co => co.owner == c)) co.done = true;
            c.destroyed = true;
            behaviours.Remove(c);
        }

        // ----- coroutines -----
        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            var co = new Coroutine { owner = owner };
            co.stack.Push(routine);
            coroutines.Add(co);
            Step(co);
            return co;
        }

        static void Step(Coroutine co)
        {
            while (!co.done && co.stack.Count > 0)
            {
                IEnumerator top = co.stack.Peek();
                bool more;
                try { more = top.MoveNext(); }
                catch (Exception e) { Debug.LogException(e); co.done = true; return; }
                if (!more) { co.stack.Pop(); continue; }
                object y = top.Current;
                if (y is IEnumerator nested) { co.stack.Push(nested); continue; }
                co.waiting = y;
                if (y is WaitForSeconds ws) co.waitUntil = Time.time + ws.seconds;
                return;
            }
            co.done = true;
        }

        static void RunCoroutines()
        {
            foreach (Coroutine co in coroutines.ToList())
            {
                // A WaitForSeconds waits for its time; anything else yielded waits one frame.
                if (co.done || co.waiting is WaitForSeconds && Time.time < co.waitUntil) continue;
                if (!Object.IsAlive(co.owner) || !co.owner.gameObject.activeInHierarchy) { co.done = true; continue; }
                co.waiting = null;
                Step(co);
            }
            coroutines.RemoveAll(c => c.done);
        }

        // ----- the frame -----
        static IEnumerable<Behaviour> Live() => behaviours.OfType<Behaviour>().Where(b => b.isActiveAndEnabled && !b.gameObject.isPrefab && b.awoken).ToList();

        /// <summary>Runs one frame of deltaTime seconds (unscaled).</summary>
        public static void Frame(float deltaTime = 1f / 60f)
        {
            // A frame rate cap (Application.targetFrameRate) makes a short frame wait for its turn.
            if (Application.targetFrameRate > 0) deltaTime = Math.Max(deltaTime, 1f / Application.targetFrameRate);
            inFrame = true;
            try
            {
                Time.unscaledDeltaTime = deltaTime;
                Time.deltaTime = deltaTime * Time.timeScale;
                Time.time += Time.deltaTime;
                Time.frameCount++;

                foreach (Behaviour b in Live())
                    if (!b.started && b.isActiveAndEnabled) { b.started = true; Call(b, "Start"); }
                foreach (Behaviour b in Live())
                    if (b.started && b.isActiveAndEnabled) Call(b, "Update");
                RunCoroutines();
                foreach (Behaviour b in Live())
                    if (b.started && b.isActiveAndEnabled) Call(b, "LateUpdate");
                DG.Tweening.DOTween.ManualUpdate(Time.deltaTime, Time.unscaledDeltaTime);
                Steamworks.SteamAPI.RunCallbacks();
                FramePumps?.Invoke();
                foreach (var d in destroyQueue.ToList())
                    if (d.time <= Time.time) { destroyQueue.Remove(d); DestroyNow(d.obj); }
                Input.EndFrame();
            }
            finally { inFrame = false; }
            if (pendingScene != null) { string s = pendingScene; pendingScene = null; LoadNow(s); }
        }

        /// <summary>Runs a user action as Unity's event handling does, inside the frame: destruction and
        /// scene loads it asks for wait for the end of the next frame.</summary>
        public static void Act(Action action)
        {
            bool was = inFrame;
            inFrame = true;
            try { action(); } finally { inFrame = was; }
        }

        // ----- scenes -----
        internal static void LoadScene(string name)
        {
            // Outside a frame the scene is swapped at once in this stub; Unity's
            // SceneManager.LoadScene always completes on the next frame.
            if (inFrame) pendingScene = name; else LoadNow(name);
        }

        static void LoadNow(string name)
        {
            // Unloading disables the whole scene first, then destroys it.
            var unloading = SceneObjects().Where(g => g.transform.root.gameObject.dontDestroy == false).ToList();
            foreach (GameObject go in unloading) foreach (Behaviour b in go.components.OfType<Behaviour>().ToList()) Sleep(b);
            foreach (GameObject go in unloading.Where(g => g.transform.parent == null)) DestroyNow(go);
            destroyQueue.RemoveAll(d => !Object.IsAlive(d.obj));
            activeSceneName = name;
            suspend++;
            try { activeSceneName = SceneBuilder?.Invoke(name) ?? name; }
            finally { suspend--; }
            foreach (GameObject root in SceneObjects().Where(g => g.transform.parent == null).ToList()) Wake(root);
        }

        /// <summary>Unloads everything, persistent objects included, and resets the clock (for a fresh start).</summary>
        public static void Reset()
        {
            foreach (GameObject go in SceneObjects().Where(g => g.transform.parent == null)) DestroyNow(go);
            objects.Clear(); behaviours.Clear(); coroutines.Clear(); destroyQueue.Clear();
            activeSceneName = ""; pendingScene = null; QuitRequested = false;
            Time.time = 0; Time.timeScale = 1; Time.frameCount = 0;
            Application.targetFrameRate = -1;
            Input.Reset();
        }

        internal static void Quit()
        {
            QuitRequested = true;
        }
    }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        public static Scene GetActiveScene() => new Scene { name = EngineHost.activeSceneName };
        public static void LoadScene(string sceneName) => EngineHost.LoadScene(sceneName);
    }
}
