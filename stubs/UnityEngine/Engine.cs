// Stand-in for the Unity player loop: the world of objects, messages, frames, coroutines, scenes and the host-facing Engine API.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Threading;
using UnityEngine.UI;

namespace UnityEngine
{
    internal sealed class SceneData
    {
        public string name;
    }

    public static class Engine
    {
        /// <summary>
        /// Each frame counts as a fixed sixtieth of a second, while Unity's frame time follows the
        /// real frame rate and changes from frame to frame.
        /// </summary>
        internal const float FrameTime = 1f / 60;
        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<Component> components = new List<Component>();
        internal static readonly List<Object> pending = new List<Object>();
        internal static readonly List<SceneData> scenes = new List<SceneData>();
        static readonly List<Coroutine> coroutines = new List<Coroutine>();
        static readonly Dictionary<string, Action> builders = new Dictionary<string, Action>();
        static readonly Dictionary<(Type, string), MethodInfo> messages = new Dictionary<(Type, string), MethodInfo>();
        static readonly Queue<bool> touchEvents = new Queue<bool>();
        static SceneData building;
        static bool backPending;
        static EngineContext context = new EngineContext();
        internal static int frame;

        public static bool QuitRequested { get; internal set; }
        public static List<string> OpenedUrls { get; } = new List<string>();

        public static void Reset(string dataPath)
        {
            foreach (var go in objects.ToArray())
                if (!go.destroyed && go.transform.parent == null)
                    DestroyNow(go);
            foreach (var c in components)
                c.destroyed = true;
            foreach (var go in objects)
                go.destroyed = true;
            objects.Clear();
            components.Clear();
            pending.Clear();
            coroutines.Clear();
            scenes.Clear();
            builders.Clear();
            touchEvents.Clear();
            Resources.Clear();
            building = null;
            backPending = false;
            Input.current = new Touch[0];
            Input.back = false;
            frame = 0;
            QuitRequested = false;
            OpenedUrls.Clear();
            Random.InitState(0);
            Directory.CreateDirectory(dataPath);
            Application.persistentDataPath = Path.GetFullPath(dataPath);
            PlayerPrefs.Load();
            context = new EngineContext();
            SynchronizationContext.SetSynchronizationContext(context);
        }

        public static void RegisterScene(string name, Action build)
        {
            builders[name] = build;
        }

        public static void RunFrames(int count)
        {
            for (int i = 0; i < count; i++)
                Frame();
        }

        public static void RunSeconds(float seconds)
        {
            // The small margin keeps float noise (0.1f * 60 = 6.0000002) from adding a frame.
            RunFrames(Mathf.CeilToInt(seconds * 60 - 1e-4f));
        }

        public static void TouchDown()
        {
            touchEvents.Enqueue(true);
        }

        public static void TouchUp()
        {
            touchEvents.Enqueue(false);
        }

        public static void PressBack()
        {
            backPending = true;
        }

        public static bool Click(string name)
        {
            foreach (var c in components.ToArray())
            {
                if (c.destroyed || c.name != name || !c.gameObject.activeInHierarchy || !(c is Selectable s) || !s.enabled || !s.interactable)
                    continue;
                if (s is Button button)
                    Try(() => button.onClick.Invoke());
                else if (s is Toggle toggle)
                    Try(() => toggle.isOn = !toggle.isOn);
                else
                    continue;
                return true;
            }
            return false;
        }

        public static bool SetSlider(string name, float value)
        {
            foreach (var c in components.ToArray())
            {
                if (c is Slider slider && !c.destroyed && c.name == name && c.gameObject.activeInHierarchy)
                {
                    Try(() => slider.value = value);
                    return true;
                }
            }
            return false;
        }

        static void Frame()
        {
            if (SynchronizationContext.Current != context)
                SynchronizationContext.SetSynchronizationContext(context);
            frame++;
            NextInput();
            context.Run();
            var snapshot = components.ToArray();
            foreach (var c in snapshot)
            {
                if (c is MonoBehaviour mb && mb.on && !mb.started && !mb.destroyed)
                    Begin(mb);
            }
            foreach (var c in snapshot)
            {
                if (c is MonoBehaviour mb && mb.on && !mb.destroyed)
                {
                    if (!mb.started)
                        Begin(mb);
                    Send(mb, "Update");
                }
            }
            foreach (var co in coroutines.ToArray())
            {
                if (co.stopped || co.owner.destroyed)
                    continue;
                if (co.wakeTime >= 0 ? Time.time + 1e-4f >= co.wakeTime : co.frame < frame)
                    Step(co);
            }
            coroutines.RemoveAll(co => co.stopped || co.owner.destroyed);
            while (pending.Count > 0)
            {
                var doomed = pending.ToArray();
                pending.Clear();
                foreach (var o in doomed)
                    DestroyNow(o);
            }
            objects.RemoveAll(go => go.destroyed);
            components.RemoveAll(c => c.destroyed);
        }

        static void NextInput()
        {
            var phase = Input.current.Length > 0 ? Input.current[0].phase : TouchPhase.Canceled;
            bool down = Input.current.Length > 0 && phase != TouchPhase.Ended && phase != TouchPhase.Canceled;
            bool nowDown = touchEvents.Count > 0 ? touchEvents.Dequeue() : down;
            if (nowDown)
                Input.current = new[] { new Touch { fingerId = 0, phase = down ? TouchPhase.Stationary : TouchPhase.Began } };
            else
                Input.current = down ? new[] { new Touch { fingerId = 0, phase = TouchPhase.Ended } } : new Touch[0];
            Input.back = backPending;
            backPending = false;
        }

        static void Begin(MonoBehaviour mb)
        {
            mb.started = true;
            if (Send(mb, "Start") is IEnumerator routine)
                StartCoroutine(mb, routine);
        }

        internal static void Try(Action action)
        {
            try
            {
                action();
            }
            catch (Exception e)
            {
                Console.WriteLine("[exception] " + e);
            }
        }

        // Sends a message found on the class or its bases (the most derived one wins), private ones included.
        internal static object Send(MonoBehaviour mb, string name)
        {
            var type = mb.GetType();
            if (!messages.TryGetValue((type, name), out var method))
            {
                for (var t = type; method == null && t != typeof(MonoBehaviour); t = t.BaseType)
                    method = t.GetMethod(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null);
                messages[(type, name)] = method;
            }
            if (method == null)
                return null;
            try
            {
                return method.Invoke(mb, null);
            }
            catch (TargetInvocationException e)
            {
                Console.WriteLine("[exception] " + e.InnerException);
                return null;
            }
        }

        internal static void Register(GameObject go)
        {
            go.sceneData = building ?? (scenes.Count > 0 ? scenes[0] : null);
            objects.Add(go);
            components.AddRange(go.components);
        }

        // Brings each behaviour of the subtree in line with its object's state: Awake, OnEnable, OnDisable.
        internal static void Refresh(GameObject go)
        {
            if (go.asset)
                return;
            foreach (var c in go.components.ToArray())
                if (c is MonoBehaviour mb)
                    UpdateState(mb);
            foreach (var child in go.transform.children.ToArray())
                Refresh(child.gameObject);
        }

        internal static void UpdateState(MonoBehaviour mb)
        {
            var go = mb.gameObject;
            if (mb.destroyed || go.asset)
                return;
            bool active = go.activeInHierarchy && !go.dying && !mb.dying;
            if (active && !mb.awoken)
            {
                mb.awoken = true;
                Send(mb, "Awake");
                active = go.activeInHierarchy && !go.dying && !mb.dying;
            }
            if (!active)
                foreach (var co in coroutines)
                    if (co.owner == mb)
                        co.stopped = true;
            bool on = active && mb.enabled;
            if (on == mb.on)
                return;
            mb.on = on;
            Send(mb, on ? "OnEnable" : "OnDisable");
        }

        internal static void DestroyNow(Object o)
        {
            if (o.destroyed || o.dying)
                return;
            if (o is GameObject go)
            {
                var all = new List<GameObject>();
                Collect(go, all);
                foreach (var g in all)
                    g.dying = true;
                Refresh(go);
                foreach (var g in all)
                    foreach (var c in g.components.ToArray())
                        if (c is MonoBehaviour mb && mb.awoken && !mb.destroyed)
                            Send(mb, "OnDestroy");
                foreach (var g in all)
                {
                    g.destroyed = true;
                    g.components.ForEach(c => c.destroyed = true);
                }
                go.transform.Attach(null);
            }
            else if (o is Component c && c.gameObject != null)
            {
                // Destroying a Transform returns here without any message. Unity refuses it as
                // well, but logs an error saying the game object should be destroyed instead.
                if (c is Transform)
                    return;
                c.dying = true;
                if (c is MonoBehaviour mb)
                {
                    UpdateState(mb);
                    if (mb.awoken)
                        Send(mb, "OnDestroy");
                }
                c.destroyed = true;
                c.gameObject.components.Remove(c);
            }
            else
                o.destroyed = true;
        }

        static void Collect(GameObject go, List<GameObject> all)
        {
            all.Add(go);
            foreach (var child in go.transform.children)
                Collect(child.gameObject, all);
        }

        // Instantiate: copies a ScriptableObject's fields, or a whole GameObject hierarchy with its references remapped.
        internal static Object Clone(Object original, Transform parent)
        {
            if (original is ScriptableObject so)
            {
                var copy = (ScriptableObject)Activator.CreateInstance(so.GetType(), true);
                Serializer.CopyFields(so, copy, null);
                copy.name = so.name + "(Clone)";
                return copy;
            }
            var source = original as GameObject ?? ((Component)original).gameObject;
            var map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
            var root = CopyTree(source, map);
            foreach (var pair in map)
                if (pair.Key is Component c && !(c is Transform))
                    Serializer.CopyFields(c, pair.Value, map);
            root.name = source.name + "(Clone)";
            var all = new List<GameObject>();
            Collect(root, all);
            foreach (var g in all)
            {
                g.asset = false;
                Register(g);
            }
            if (parent != null)
                root.transform.Attach(parent);
            Refresh(root);
            return (Object)map[original];
        }

        static GameObject CopyTree(GameObject source, Dictionary<object, object> map)
        {
            var go = new GameObject(source.name, true) { layer = source.layer, hideFlags = source.hideFlags };
            go.SetActiveRaw(source.activeSelf);
            map[source] = go;
            map[source.transform] = go.transform;
            go.transform.CopyLocal(source.transform);
            foreach (var c in source.components)
            {
                if (c is Transform)
                    continue;
                var copy = (Component)Activator.CreateInstance(c.GetType(), true);
                go.Attach(copy);
                map[c] = copy;
            }
            foreach (var child in source.transform.children)
                CopyTree(child.gameObject, map).transform.Attach(go.transform);
            return go;
        }

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            if (owner.gameObject == null || !owner.gameObject.activeInHierarchy || owner.gameObject.asset)
            {
                Debug.LogError("Coroutine couldn't be started because the game object '" + owner.name + "' is inactive!");
                return null;
            }
            var co = new Coroutine(owner, routine);
            coroutines.Add(co);
            Step(co);
            return co;
        }

        static void Step(Coroutine co)
        {
            bool more = false;
            Try(() => more = co.routine.MoveNext());
            if (!more)
            {
                co.stopped = true;
                return;
            }
            co.frame = frame;
            // Only WaitForSeconds delays a coroutine here, and any other yielded value resumes it
            // on the next frame. That includes a yielded Coroutine or IEnumerator, which Unity
            // would instead wait on until it finishes.
            co.wakeTime = co.routine.Current is WaitForSeconds wait ? Time.time + wait.seconds : -1;
        }

        internal static void LoadScene(string name)
        {
            if (!builders.TryGetValue(name, out var build))
            {
                Debug.LogError("Scene '" + name + "' couldn't be loaded because it has not been registered.");
                return;
            }
            // The registered builder runs at once, inside this call, and nothing here unloads the
            // scenes already loaded. Unity's SceneManager.LoadScene finishes loading only in the
            // following frame.
            var scene = new SceneData { name = name };
            scenes.Add(scene);
            var outer = building;
            building = scene;
            try
            {
                build();
            }
            finally
            {
                building = outer;
            }
        }

        internal static void UnloadScene(SceneData scene)
        {
            if (scene == null || !scenes.Remove(scene))
                return;
            foreach (var root in Roots(scene))
                DestroyNow(root);
        }

        internal static GameObject[] Roots(SceneData scene)
        {
            return objects.FindAll(go => !go.destroyed && go.transform.parent == null && go.sceneData == scene).ToArray();
        }

        // Callbacks posted from any thread run at the start of the next frame.
        sealed class EngineContext : SynchronizationContext
        {
            readonly Queue<(SendOrPostCallback, object)> queue = new Queue<(SendOrPostCallback, object)>();

            public override void Post(SendOrPostCallback d, object state)
            {
                lock (queue)
                    queue.Enqueue((d, state));
            }

            internal void Run()
            {
                int count;
                lock (queue)
                    count = queue.Count;
                for (int i = 0; i < count; i++)
                {
                    (SendOrPostCallback d, object state) item;
                    lock (queue)
                        item = queue.Dequeue();
                    Try(() => item.d(item.state));
                }
            }
        }
    }
}
