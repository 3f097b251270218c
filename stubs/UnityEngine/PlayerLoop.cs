// Stand-in for the game engine: the player loop that the host drives one frame at a time, with
// scenes registered by the host, per-frame keys, coroutines, time, quitting and scene loading.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class PlayerLoop
    {
        internal class Routine
        {
            public MonoBehaviour owner;
            public IEnumerator steps;
            public double resumeAt;
        }

        public static readonly Dictionary<int, Action> scenes = new Dictionary<int, Action>();
        public static bool quit;
        public static RenderTexture screen;
        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<GameObject> destroyed = new List<GameObject>();
        internal static readonly List<Routine> routines = new List<Routine>();
        internal static bool loading;
        internal static int? sceneToLoad;
        internal static double now;
        private static readonly HashSet<(Collider2D, Collider2D)> contacts = new HashSet<(Collider2D, Collider2D)>();

        /// <summary>A prefab: an object outside the scene that never runs, only copied.</summary>
        public static GameObject Prefab(string name)
        {
            GameObject prefab = new GameObject(name);
            objects.Remove(prefab);
            return prefab;
        }

        /// <summary>Unloads the old scene, builds the new one, then wakes its active objects.</summary>
        public static void Load(int index)
        {
            objects.Clear();
            routines.Clear();
            contacts.Clear();
            loading = true;
            scenes[index]();
            loading = false;
            Console.WriteLine("Loaded scene " + index);
            foreach (GameObject root in objects.Where(o => o.transform.parent == null && o.activeSelf).ToList()) root.Activate(true);
        }

        /// <summary>Plays that much game time with the given keys held.</summary>
        public static void Run(float seconds, params KeyCode[] held)
        {
            for (int frame = 0; frame < Math.Round(seconds / Time.deltaTime) && !quit; frame++) Frame(held);
        }

        public static void Frame(params KeyCode[] held)
        {
            now += Time.deltaTime;
            Input.previous = Input.held;
            Input.held = new HashSet<KeyCode>(held);
            foreach (Behaviour behaviour in Running(false))
            {
                behaviour.started = true;
                Call(behaviour, "Start");
            }
            // FixedUpdate runs exactly once per frame here; Unity may run it zero or more times
            // per frame, depending on the elapsed time.
            foreach (Behaviour behaviour in Running(true)) Call(behaviour, "FixedUpdate");
            Physics();
            foreach (Behaviour behaviour in Running(true)) Call(behaviour, "Update");
            foreach (Routine routine in routines.Where(r => r.resumeAt <= now + 1e-6).ToList())
            {
                if (routines.Remove(routine)) Resume(routine);
            }
            Render();
            foreach (GameObject gone in destroyed)
            {
                if (gone.activeInHierarchy) gone.Activate(false);
                gone.transform.parent?.children.Remove(gone.transform);
                objects.Remove(gone);
            }
            destroyed.Clear();
            if (sceneToLoad is int index)
            {
                sceneToLoad = null;
                Load(index);
            }
        }

        internal static void Resume(Routine routine)
        {
            if (!routine.steps.MoveNext()) return;
            routine.resumeAt = now + (routine.steps.Current is WaitForSeconds wait ? wait.seconds : Time.deltaTime / 2);
            routines.Add(routine);
        }

        internal static IEnumerable<T> Components<T>() => objects.Where(o => o.activeInHierarchy).SelectMany(o => o.components).OfType<T>();

        private static List<T> Active<T>() where T : Behaviour => Components<T>().Where(c => c.enabled).ToList();

        private static List<Behaviour> Running(bool started) => Active<Behaviour>().Where(b => b.started == started).ToList();

        private static MethodInfo Message(Component component, string message) =>
            component.GetType().GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);

        /// <summary>Calls an engine message by name, private methods included.</summary>
        internal static void Call(Component component, string message, params object[] arguments) =>
            Message(component, message)?.Invoke(component, arguments);

        private static void Physics()
        {
            List<Collider2D> colliders = Active<Collider2D>();
            foreach (Rigidbody2D body in Components<Rigidbody2D>()) body.Step();
            HashSet<(Collider2D, Collider2D)> touching = new HashSet<(Collider2D, Collider2D)>(
                from body in colliders.Where(c => !c.isTrigger && c.GetComponent<Rigidbody2D>() != null)
                from trigger in colliders.Where(c => c.isTrigger && c.Overlaps(body))
                select (body, trigger));
            foreach ((Collider2D body, Collider2D trigger) in touching.Except(contacts).ToList())
            {
                // Only the moving body's scripts get OnTriggerEnter2D here; Unity also sends it to
                // the trigger's object, and sends stay and exit messages, which this loop never
                // does.
                foreach (Component script in body.gameObject.components.ToList()) Call(script, "OnTriggerEnter2D", trigger);
            }
            contacts.Clear();
            contacts.UnionWith(touching);
        }

        // The camera's image goes through each OnRenderImage in turn; the last writes to the screen.
        private static void Render()
        {
            RenderTexture image = new RenderTexture(1920, 1080) { content = "camera" };
            foreach (Behaviour effect in Active<Behaviour>().Where(b => Message(b, "OnRenderImage") != null))
            {
                RenderTexture output = new RenderTexture(image.width, image.height);
                Call(effect, "OnRenderImage", image, output);
                image = output;
            }
            screen = image;
        }
    }

    public static class Time
    {
        /// <summary>
        /// The step is fixed and writable here, while Unity's deltaTime is read-only and measured
        /// each frame.
        /// </summary>
        public static float deltaTime = 0.02f;
    }

    public enum KeyCode { Space, Escape }

    public static class Input
    {
        internal static HashSet<KeyCode> held = new HashSet<KeyCode>(), previous = new HashSet<KeyCode>();
        public static bool GetKey(KeyCode key) => held.Contains(key);
        public static bool GetKeyDown(KeyCode key) => held.Contains(key) && !previous.Contains(key);
        public static bool GetKeyUp(KeyCode key) => !held.Contains(key) && previous.Contains(key);
    }

    public static class Application
    {
        public static void Quit()
        {
            Console.WriteLine("Quit");
            PlayerLoop.quit = true;
        }
    }

    public class WaitForSeconds
    {
        public readonly float seconds;
        public WaitForSeconds(float seconds) => this.seconds = seconds;
    }

    public class SerializeField : Attribute { }
    public class ImageEffectAllowedInSceneView : Attribute { }
    public class ExecuteInEditMode : Attribute { }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        /// <summary>The scene loads at the end of the frame.</summary>
        public static void LoadScene(int sceneBuildIndex) => PlayerLoop.sceneToLoad = sceneBuildIndex;
    }
}
