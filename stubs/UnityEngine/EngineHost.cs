// Stands in for the Unity engine's player loop. This is the one entry beyond Unity's API: the host
// program runs frames, presses keys, taps and clicks through it, and reads what OnGUI drew.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    /// <summary>
    /// Runs a simulated player loop. Frame moves keys, taps and GUI clicks queued since the last
    /// frame into the current one, then runs Start, FixedUpdate and Update on behaviours of active
    /// objects, advances coroutines and collects what OnGUI draws. It ends the frame by destroying
    /// queued objects and carrying out any requested scene load. Scene objects, pending destroys
    /// and coroutines live in static lists that Reset empties. Engine messages are found by
    /// reflection and cached by type and name.
    /// </summary>
    public static class EngineHost
    {
        static readonly List<GameObject> all = new List<GameObject>();
        static readonly List<Object> toDestroy = new List<Object>();
        static readonly List<Coroutine> coroutines = new List<Coroutine>();
        static List<GameObject> building;
        static string sceneToLoad;
        static int frame;

        internal static readonly HashSet<KeyCode> keysDown = new HashSet<KeyCode>();
        static readonly HashSet<KeyCode> keysPressed = new HashSet<KeyCode>();
        internal static bool mouseDown;
        static Vector3? tapped;
        internal static string guiClicked;
        static string guiClick;

        /// <summary>What OnGUI drew in the last frame: labels, and buttons as [label].</summary>
        public static readonly List<string> Gui = new List<string>();

        /// <summary>Set by Application.Quit.</summary>
        public static bool QuitRequested { get; internal set; }

        /// <summary>Destroys every object at once and starts the clock again, for a new run.</summary>
        public static void Reset()
        {
            foreach (GameObject go in all) go.destroyed = true;
            all.Clear(); toDestroy.Clear(); coroutines.Clear(); keysPressed.Clear(); Gui.Clear();
            building = null; sceneToLoad = null; tapped = null; guiClick = null; QuitRequested = false;
            Time.timeScale = 1; Time.time = 0;
            SceneManager.Reset();
        }

        public static void SetScreen(int width, int height) { Screen.width = width; Screen.height = height; }

        public static void PressKey(KeyCode key) { keysPressed.Add(key); }

        /// <summary>A touch at a screen pixel, seen by Input in the next frame.</summary>
        public static void Tap(Vector3 pixel) { tapped = pixel; }

        /// <summary>GUILayout.Button with this label answers true in the next frame.</summary>
        public static void ClickGui(string label) { guiClick = label; }

        /// <summary>An object of that name in the scene, the active one first.</summary>
        public static GameObject FindAny(string name)
        {
            return GameObject.Find(name) ?? all.FirstOrDefault(go => go.name == name);
        }

        /// <summary>The scene's objects that have no parent.</summary>
        public static GameObject[] Roots() { return all.Where(go => go.transform.parent == null).ToArray(); }

        /// <summary>Takes an object out of the scene: an asset that Instantiate copies.</summary>
        public static void MakeAsset(GameObject go)
        {
            go.asset = true;
            Unregister(go.transform);
        }

        static void Unregister(Transform t)
        {
            all.Remove(t.gameObject);
            foreach (Transform child in t.children) Unregister(child);
        }

        /// <summary>Runs one frame of the given length in seconds.</summary>
        public static void Frame(float seconds)
        {
            frame++;
            Time.deltaTime = seconds * Time.timeScale;
            Time.time += Time.deltaTime;
            keysDown.Clear(); keysDown.UnionWith(keysPressed); keysPressed.Clear();
            mouseDown = tapped.HasValue;
            if (tapped.HasValue) Input.mousePosition = tapped.Value;
            tapped = null;
            guiClicked = guiClick; guiClick = null;

            List<Behaviour> running = Running();
            foreach (Behaviour b in running)
                if (!b.started && Runs(b)) { b.started = true; Invoke(b, "Start"); }
            // FixedUpdate runs exactly once per frame, just before Update, whatever the frame
            // length, while Unity runs it zero or more times per frame on a fixed timestep.
            foreach (Behaviour b in running) if (b.started && Runs(b)) Invoke(b, "FixedUpdate");
            foreach (Behaviour b in running) if (b.started && Runs(b)) Invoke(b, "Update");
            foreach (Coroutine c in coroutines.ToArray()) Advance(c);
            Gui.Clear();
            // OnGUI is called once per frame here, while Unity calls it once per GUI event,
            // usually several times a frame.
            foreach (Behaviour b in Running()) if (b.started) Invoke(b, "OnGUI");
            EndOfFrame();
        }

        static List<Behaviour> Running()
        {
            return all.Where(go => go.activeInHierarchy).SelectMany(go => go.components.OfType<Behaviour>()).Where(Runs).ToList();
        }

        static bool Runs(Behaviour b) { return !b.destroyed && b.enabled && b.gameObject.activeInHierarchy; }

        static void EndOfFrame()
        {
            while (toDestroy.Count > 0)
            {
                Object[] batch = toDestroy.ToArray();
                toDestroy.Clear();
                foreach (Object o in batch) DestroyNow(o);
            }
            if (sceneToLoad == null) return;
            string scene = sceneToLoad;
            sceneToLoad = null;
            foreach (GameObject go in all.Where(g => g.transform.parent == null && !g.kept).ToArray()) DestroyNow(go);
            List<GameObject> kept = all.ToList();
            building = new List<GameObject>();
            SceneManager.Loaded(scene);
            List<GameObject> built = building;
            building = null;
            // Objects created by sceneLoaded handlers get Awake and OnEnable only after every
            // handler has returned, whereas Unity runs a loaded scene's Awake and OnEnable before
            // sceneLoaded fires.
            Awaken(built.SelectMany(go => go.components));
            foreach (GameObject go in kept)
                if (go.activeInHierarchy)
                    foreach (Component c in go.components.ToArray()) Invoke(c, "OnLevelWasLoaded");
        }

        internal static void LoadScene(string name) { sceneToLoad = name; }

        internal static IEnumerable<GameObject> Live() { return all.ToArray(); }

        internal static void Register(GameObject go)
        {
            all.Add(go);
            building?.Add(go);
        }

        /// <summary>Awake for the new components, then OnEnable, on active objects only.</summary>
        internal static void Awaken(IEnumerable<Component> components)
        {
            if (building != null) return;
            Component[] ready = components.Where(c => c.gameObject.activeInHierarchy).ToArray();
            foreach (Component c in ready) if (!c.awoken) { c.awoken = true; Invoke(c, "Awake"); }
            foreach (Component c in ready) if (!(c is Behaviour b) || b.enabled) Invoke(c, "OnEnable");
        }

        internal static void ActivationChanged(GameObject go, bool was)
        {
            bool now = go.activeInHierarchy;
            if (was == now || building != null) return;
            var components = new List<Component>();
            Gather(go.transform, components);
            if (now)
            {
                Awaken(components);
                return;
            }
            foreach (Component c in components)
                if (c.awoken && !(c is Behaviour b && !b.enabled)) Invoke(c, "OnDisable");
            coroutines.RemoveAll(co => !co.owner.gameObject.activeInHierarchy);
        }

        static void Gather(Transform t, List<Component> into)
        {
            if (!t.gameObject.active) return;
            into.AddRange(t.gameObject.components);
            foreach (Transform child in t.children) Gather(child, into);
        }

        internal static void Destroy(Object obj)
        {
            if (obj != null && !toDestroy.Contains(obj)) toDestroy.Add(obj);
        }

        static void DestroyNow(Object obj)
        {
            if (obj.destroyed) return;
            if (obj is Component c && !(c is Transform))
            {
                Retire(c);
                c.gameObject.components.Remove(c);
                return;
            }
            GameObject go = obj as GameObject ?? ((Component)obj).gameObject;
            go.transform.parentTransform?.children.Remove(go.transform);
            go.transform.parentTransform = null;
            DestroyTree(go);
        }

        static void DestroyTree(GameObject go)
        {
            foreach (Transform child in go.transform.children.ToArray()) DestroyTree(child.gameObject);
            foreach (Component c in go.components.ToArray()) Retire(c);
            go.destroyed = true;
            all.Remove(go);
        }

        static void Retire(Component c)
        {
            if (c.awoken && c.gameObject.activeInHierarchy && !(c is Behaviour b && !b.enabled)) Invoke(c, "OnDisable");
            if (c.awoken) Invoke(c, "OnDestroy");
            c.destroyed = true;
            coroutines.RemoveAll(co => co.owner == c);
        }

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            var coroutine = new Coroutine(owner, routine);
            coroutines.Add(coroutine);
            Step(coroutine);
            return coroutine;
        }

        static void Advance(Coroutine c)
        {
            if (!coroutines.Contains(c) || c.frame == frame) return;
            if (c.owner.destroyed || !c.owner.gameObject.activeInHierarchy) { coroutines.Remove(c); return; }
            c.waitLeft -= Time.deltaTime;
            if (c.waitLeft > 0) return;
            Step(c);
        }

        static void Step(Coroutine c)
        {
            c.frame = frame;
            while (c.stack.Count > 0)
            {
                IEnumerator top = c.stack.Peek();
                bool more;
                try { more = top.MoveNext(); }
                catch (Exception e) { Report(e); coroutines.Remove(c); return; }
                if (!more) { c.stack.Pop(); continue; }
                if (top.Current is IEnumerator inner) { c.stack.Push(inner); continue; }
                c.waitLeft = top.Current is WaitForSeconds wait ? wait.seconds : 0;
                return;
            }
            coroutines.Remove(c);
        }

        static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();

        internal static MethodInfo FindMethod(Type type, string name)
        {
            if (methods.TryGetValue((type, name), out MethodInfo found)) return found;
            for (Type t = type; t != null && found == null; t = t.BaseType)
                found = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                    .FirstOrDefault(m => m.Name == name && m.GetParameters().Length <= 1);
            return methods[(type, name)] = found;
        }

        internal static void Invoke(Component c, string name)
        {
            MethodInfo method = FindMethod(c.GetType(), name);
            if (method != null) Call(c, method, null);
        }

        internal static void Call(Component c, MethodInfo method, object value)
        {
            ParameterInfo[] ps = method.GetParameters();
            object[] args = ps.Length == 0 ? null : new[] { value ?? (ps[0].ParameterType.IsValueType ? Activator.CreateInstance(ps[0].ParameterType) : null) };
            try { method.Invoke(c, args); }
            catch (TargetInvocationException e) { Report(e.InnerException); }
        }

        static void Report(Exception e)
        {
            // Exceptions from messages and coroutines go to the console as type, message and at
            // most four stack lines, not to Unity's log, and a coroutine that throws is stopped.
            Console.WriteLine("Exception: " + e.GetType().Name + ": " + e.Message);
            Console.WriteLine(string.Join(Environment.NewLine, e.StackTrace?.Split('\n').Take(4) ?? new string[0]));
        }
    }
}
