// A stand-in for the Unity engine: the player loop. The host program (the start or a test) registers
// the scene builders, boots a scene, feeds the devices and runs the frames one at a time.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class Engine
    {
        /// <summary>The scene builders, by scene index.</summary>
        public static readonly List<Action> scenes = new List<Action>();
        /// <summary>Set by Application.Quit: the host stops after this frame.</summary>
        public static bool quit;
        public static IEnumerable<GameObject> roots => objects.Where(o => o.transform.parent is null).ToList();

        internal static readonly List<GameObject> objects = new List<GameObject>();
        static readonly List<Routine> routines = new List<Routine>();
        static readonly Dictionary<(Type, string), MethodInfo> messages = new Dictionary<(Type, string), MethodInfo>();
        static bool building;
        static int frame;
        static int? load;

        class Routine
        {
            public MonoBehaviour owner;
            public IEnumerator steps;
            public int frame;
            public float until;
        }

        /// <summary>Starts afresh with the scene of that index, as the player does at start-up.</summary>
        public static void Boot(int level)
        {
            objects.ForEach(o => o.dying = true);
            Sweep();
            routines.Clear();
            Physics.touching.Clear();
            Time.time = 0;
            Time.timeScale = 1;
            // Every boot reseeds with 1, so runs repeat exactly, unlike Unity's player, whose
            // generator starts from a different seed each run.
            Random.rng = new System.Random(1);
            Input.Reset();
            frame = 0;
            quit = false;
            load = null;
            Load(level, false);
        }

        public static void Frame()
        {
            frame++;
            Time.time += Time.deltaTime;
            Input.Next();
            foreach (MonoBehaviour script in Scripts())
                if (!script.started && script.enabled && Live(script))
                {
                    script.started = true;
                    Send(script, "Start");
                }
            // Physics steps exactly once per frame here, while Unity's player may run several
            // fixed steps, or none, in one frame.
            Physics.Step();
            foreach (MonoBehaviour script in Scripts())
                if (script.started && script.enabled && Live(script)) Send(script, "Update");
            foreach (Routine routine in routines.ToList())
                if (routines.Contains(routine) && Live(routine.owner) && routine.frame < frame && Time.time >= routine.until) Resume(routine);
            Sweep();
            if (load is int level)
            {
                load = null;
                Load(level, true);
            }
        }

        public static void Press(KeyCode key) => Input.nextKeys.Add(key);
        public static void Click() => Input.nextButton = true;
        public static void Point(float x, float y) => Input.mousePosition = new Vector3(x, y, 0);
        public static void Scroll(float value) => Input.nextWheel = value;

        /// <summary>Clicks the UI button on the active object of that name; false when there is none or it is not interactable.</summary>
        public static bool ClickButton(string name)
        {
            UI.Button button = GameObject.Find(name)?.GetComponent<UI.Button>();
            if (button is null || !button.interactable) return false;
            button.onClick.Invoke();
            return true;
        }

        internal static void LoadLevel(int level)
        {
            if (level >= 0 && level < scenes.Count) load = level;
            else Console.Error.WriteLine($"Application.LoadLevel: there is no scene with index {level}");
        }

        static void Load(int level, bool announce)
        {
            objects.Where(o => o.transform.parent is null && !o.kept).ToList().ForEach(Doom);
            Sweep();
            Application.loadedLevel = level;
            int first = objects.Count;
            building = true;
            scenes[level]();
            building = false;
            foreach (GameObject o in objects.Skip(first).Where(o => o.transform.parent is null && o.activeSelf).ToList()) Wake(o);
            if (announce)
                foreach (MonoBehaviour script in Scripts()) Send(script, "OnLevelWasLoaded", level);
            Sweep();
        }

        static List<MonoBehaviour> Scripts() =>
            objects.Where(o => o.activeInHierarchy && !o.dying).SelectMany(o => o.components.OfType<MonoBehaviour>()).ToList();

        internal static bool Live(Component c) => c.gameObject.activeInHierarchy && !c.gameObject.dying;

        internal static void Doom(GameObject o)
        {
            o.dying = true;
            o.transform.children.ForEach(c => Doom(c.gameObject));
        }

        static void Sweep()
        {
            foreach (GameObject o in objects.Where(o => o.dying).ToList())
            {
                o.destroyed = true;
                o.components.ForEach(c => c.destroyed = true);
                o.transform.parent?.children.Remove(o.transform);
                objects.Remove(o);
            }
            routines.RemoveAll(r => r.owner.destroyed);
        }

        /// <summary>Awake (the first time) and OnEnable for an object that became active, and its active children.</summary>
        internal static void Wake(GameObject o)
        {
            o.components.ToList().ForEach(Awaken);
            foreach (Transform child in o.transform.children.ToList())
                if (child.gameObject.activeSelf) Wake(child.gameObject);
        }

        internal static void Awaken(Component c)
        {
            if (building || c.gameObject.dying) return;
            if (!c.awoken)
            {
                c.awoken = true;
                Send(c, "Awake");
            }
            if (c is Behaviour b && b.enabled) Enable(b);
        }

        internal static void Enable(Behaviour b)
        {
            if (b is AudioSource source) { if (source.playOnAwake) source.Play(); }
            else Send(b, "OnEnable");
        }

        internal static void StopCoroutines() => routines.RemoveAll(r => !r.owner.gameObject.activeInHierarchy);

        internal static void StartCoroutine(MonoBehaviour owner, IEnumerator steps)
        {
            var routine = new Routine { owner = owner, steps = steps };
            routines.Add(routine);
            Resume(routine);
        }

        static void Resume(Routine routine)
        {
            bool more;
            try { more = routine.steps.MoveNext(); }
            catch (Exception e) { Report(routine.owner, e); more = false; }
            if (!more)
            {
                routines.Remove(routine);
                return;
            }
            routine.frame = frame;
            // Only WaitForSeconds delays a routine here, and any other yielded value, a nested
            // coroutine included, resumes it next frame. Unity waits for a nested coroutine to
            // finish.
            routine.until = routine.steps.Current is WaitForSeconds wait ? Time.time + wait.seconds : 0;
        }

        /// <summary>Calls a script's message by name, with its argument or none, as Unity does.</summary>
        internal static void Send(Component c, string message, object argument = null)
        {
            if (c.gameObject.dying) return;
            if (!messages.TryGetValue((c.GetType(), message), out MethodInfo method))
                messages[(c.GetType(), message)] = method = c.GetType().GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            if (method is null) return;
            try { method.Invoke(c, method.GetParameters().Length == 0 ? null : new[] { argument }); }
            catch (TargetInvocationException e) { Report(c, e.InnerException); }
        }

        static void Report(Component c, Exception e) => Console.Error.WriteLine($"{c.GetType().Name}: {e.GetType().Name}: {e.Message}");

        /// <summary>Copies an object, its children and their components, unawakened.</summary>
        internal static GameObject Copy(GameObject original, Transform parent)
        {
            var copy = new GameObject(parent is null ? original.name + "(Clone)" : original.name, original.transform.GetType())
            {
                layer = original.layer,
                activeSelf = original.activeSelf,
            };
            copy.transform.parent = parent;
            copy.transform.localPosition = original.transform.localPosition;
            copy.transform.localRotation = original.transform.localRotation;
            copy.transform.localScale = original.transform.localScale;
            foreach (Component c in original.components.Where(c => !(c is Transform)))
            {
                Component clone = c.Clone();
                clone.gameObject = copy;
                clone.awoken = clone.started = false;
                copy.components.Add(clone);
            }
            original.transform.children.ForEach(c => Copy(c.gameObject, copy.transform));
            return copy;
        }
    }
}
