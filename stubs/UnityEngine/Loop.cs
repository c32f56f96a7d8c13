// Stand-in for Unity (UnityEngine): the player loop (frames, messages, coroutines, Invoke, scene
// loading), game time, the console and touch input. The host builds the scenes and runs the frames.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Threading.Tasks;

namespace UnityEngine
{
    /// <summary>What the engine does between the scripts: the host registers scenes and runs frames.</summary>
    public static class EngineLoop
    {
        internal class Routine
        {
            public MonoBehaviour owner;
            public IEnumerator it;
            public int frame;
            public double until;
            public AsyncOperation op;
        }

        internal class Invocation
        {
            public MonoBehaviour owner;
            public string method;
            public double at;
        }

        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<Routine> routines = new List<Routine>();
        internal static readonly List<Invocation> invokes = new List<Invocation>();
        internal static readonly List<Task> web = new List<Task>();
        static readonly Dictionary<int, Action> scenes = new Dictionary<int, Action>();
        static readonly Dictionary<(Type, string), MethodInfo> messages = new Dictionary<(Type, string), MethodInfo>();
        internal static int held, frameCount;
        internal static double time;
        internal static AsyncOperation sceneLoad;
        static int nextScene = -1;

        public static int sceneIndex { get; private set; } = -1;

        public static IEnumerable<GameObject> roots
        {
            get { return objects.Where(o => o.transform.parent == null).ToList(); }
        }

        public static void RegisterScene(int index, Action build)
        {
            scenes[index] = build;
        }

        /// <summary>Destroys the objects of the scene before, then builds this one with messages held.</summary>
        public static void LoadScene(int index)
        {
            foreach (GameObject go in objects.ToList())
                foreach (Component c in go.components)
                {
                    if (c.enabledSent) Send(c, "OnDisable");
                    if (c.awoke) Send(c, "OnDestroy");
                }
            objects.Clear();
            routines.Clear();
            invokes.Clear();
            sceneLoad = null;
            held++;
            try
            {
                scenes[index]();
            }
            finally
            {
                held--;
            }
            sceneIndex = index;
            foreach (GameObject go in objects.ToList())
                foreach (Component c in go.components.ToList())
                    Sync(c);
        }

        /// <summary>One frame: 1/60 s of game time, Start and Update, coroutines, Invokes, the scene load.</summary>
        public static void Frame()
        {
            Task.WaitAll(web.ToArray());
            web.Clear();
            frameCount++;
            Time.deltaTime = 1f / 60f;
            time += Time.deltaTime;
            foreach (GameObject go in objects.ToList())
                foreach (Component c in go.components.ToList())
                {
                    if (!(c is Behaviour b) || !Running(b)) continue;
                    if (!c.started)
                    {
                        c.started = true;
                        Send(c, "Start");
                    }
                    if (Running(b)) Send(c, "Update");
                }
            foreach (Routine r in routines.ToList())
                if (routines.Contains(r) && (r.op != null ? r.op.isDone : r.until > 0 ? time >= r.until - 1e-9 : r.frame < frameCount))
                    Step(r);
            foreach (Invocation i in invokes.ToList())
                if (time >= i.at - 1e-9)
                {
                    invokes.Remove(i);
                    Send(i.owner, i.method);
                }
            if (nextScene >= 0)
            {
                int index = nextScene;
                AsyncOperation op = sceneLoad;
                nextScene = -1;
                LoadScene(index);
                op.progress = 1f;
                op.isDone = true;
            }
            else if (sceneLoad != null)
            {
                if (sceneLoad.allowSceneActivation && sceneLoad.progress >= 0.9f) nextScene = sceneLoad.scene;
                sceneLoad.progress = Math.Min(0.9f, sceneLoad.progress + 0.05f);
            }
        }

        static bool Running(Behaviour b)
        {
            return b.enabled && b.awoke && b.gameObject.activeInHierarchy;
        }

        /// <summary>Sends Awake/OnEnable or OnDisable to each component below go, as its state now asks.</summary>
        internal static void Refresh(GameObject go)
        {
            foreach (Component c in go.components.ToList())
                Sync(c);
            foreach (Transform child in go.transform.children.ToList())
                Refresh(child.gameObject);
        }

        internal static void Sync(Component c)
        {
            GameObject go = c.gameObject;
            if (held > 0 || !go.inScene) return;
            bool active = go.activeInHierarchy;
            if (active && !c.awoke)
            {
                c.awoke = true;
                Send(c, "Awake");
            }
            bool on = active && (!(c is Behaviour b) || b.enabled);
            if (on && !c.enabledSent)
            {
                c.enabledSent = true;
                Send(c, "OnEnable");
            }
            else if (!on && c.enabledSent)
            {
                c.enabledSent = false;
                Send(c, "OnDisable");
                if (!active) routines.RemoveAll(r => r.owner == c);
            }
        }

        /// <summary>Calls the parameterless method of that name on the class or its bases, public or not.</summary>
        static void Send(Component c, string message)
        {
            Type type = c.GetType();
            if (!messages.TryGetValue((type, message), out MethodInfo method))
            {
                for (Type t = type; method == null && t != typeof(Component); t = t.BaseType)
                    method = t.GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null);
                messages[(type, message)] = method;
            }
            if (method != null) Guard(() => method.Invoke(c, null));
        }

        /// <summary>Prints an exception as Unity's console would and goes on.</summary>
        internal static bool Guard(Action action)
        {
            try
            {
                action();
                return true;
            }
            catch (Exception e)
            {
                if (e is TargetInvocationException && e.InnerException != null) e = e.InnerException;
                string at = e.StackTrace?.Split('\n').FirstOrDefault()?.Trim();
                Debug.Log(e.GetType().Name + ": " + e.Message + (at == null ? "" : "\n  " + at));
                return false;
            }
        }

        internal static Coroutine Start(MonoBehaviour owner, IEnumerator it)
        {
            Routine r = new Routine { owner = owner, it = it };
            routines.Add(r);
            Step(r);
            return new Coroutine();
        }

        static void Step(Routine r)
        {
            bool more = false;
            if (!Guard(() => more = r.it.MoveNext()) || !more)
            {
                routines.Remove(r);
                return;
            }
            object current = r.it.Current;
            r.op = current as AsyncOperation;
            r.until = current is WaitForSeconds w ? time + w.seconds : 0;
            r.frame = frameCount;
        }
    }

    /// <summary>
    /// Carries nothing: yielding one resumes its coroutine on the next frame, while Unity waits
    /// there until that coroutine has finished.
    /// </summary>
    public class Coroutine { }

    public class WaitForSeconds
    {
        internal readonly float seconds;

        public WaitForSeconds(float seconds)
        {
            this.seconds = seconds;
        }
    }

    public class AsyncOperation
    {
        internal int scene;

        public float progress { get; internal set; }
        public bool isDone { get; internal set; }
        public bool allowSceneActivation { get; set; } = true;
    }

    public static class Time
    {
        /// <summary>
        /// Frame sets this to 1/60 every frame however long the frame really took, unlike Unity,
        /// which measures it.
        /// </summary>
        public static float deltaTime { get; internal set; }
    }

    public static class Debug
    {
        public static void Log(object message)
        {
            // Writes to standard output, where Unity writes to its console and log file.
            Console.WriteLine(message);
        }
    }

    public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

    /// <summary>
    /// Only phase and position exist; Unity's Touch also carries fingerId, deltaPosition and more.
    /// </summary>
    public struct Touch
    {
        public TouchPhase phase;
        public Vector2 position;
    }

    public static class Input
    {
        static Touch[] touches = new Touch[0];
        static float mouseX, mouseY;

        public static int touchCount { get { return touches.Length; } }

        public static Touch GetTouch(int index)
        {
            if (index < 0 || index >= touches.Length) throw new ArgumentException("Index out of bounds.");
            return touches[index];
        }

        /// <summary>
        /// Only Mouse X and Mouse Y have values, set by the host; any other name gives 0 here,
        /// while Unity throws for an axis not set up in its input settings.
        /// </summary>
        public static float GetAxis(string axisName)
        {
            return axisName == "Mouse X" ? mouseX : axisName == "Mouse Y" ? mouseY : 0f;
        }

        /// <summary>The host sets the touches and mouse axes of the frames to come.</summary>
        public static void Set(float x, float y, params Touch[] now)
        {
            mouseX = x;
            mouseY = y;
            touches = now;
        }
    }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        /// <summary>Progress rises to 0.9 and holds there until allowSceneActivation is set.</summary>
        public static AsyncOperation LoadSceneAsync(int sceneBuildIndex)
        {
            // Progress climbs 0.05 each frame, not with real loading; with activation allowed, the
            // first frame that begins at 0.9 picks the scene and the next frame loads it and sets
            // isDone.
            EngineLoop.sceneLoad = new AsyncOperation { scene = sceneBuildIndex };
            return EngineLoop.sceneLoad;
        }
    }
}
