// Stand-in for the Unity engine's player loop, headless: the host registers resources and scenes and runs
// frames at a fixed 30 a second. Time, Input, Screen, Resources, Physics and SceneManager are served here.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public static class Engine
    {
        internal class Invocation
        {
            public MonoBehaviour owner;
            public string method;
            public float due;
            public float rate;
        }

        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<MonoBehaviour> starting = new List<MonoBehaviour>();
        internal static readonly List<MonoBehaviour> started = new List<MonoBehaviour>();
        internal static readonly List<Invocation> invokes = new List<Invocation>();
        internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
        internal static readonly List<Tuple<Object, float>> destroys = new List<Tuple<Object, float>>();
        internal static readonly Dictionary<string, Object> resources = new Dictionary<string, Object>();
        internal static readonly List<Tuple<string, Action>> scenes = new List<Tuple<string, Action>>();
        internal static readonly HashSet<string> buttonsDown = new HashSet<string>();
        static HashSet<Tuple<Collider, Collider>> touching = new HashSet<Tuple<Collider, Collider>>();
        internal static int activeScene = -1;
        internal static int pendingScene = -1;

        public static readonly List<string> Events = new List<string>();
        public static readonly List<string> ScreenText = new List<string>();
        public static readonly List<Texture> DrawnTextures = new List<Texture>();

        public static void AddResource(string path, Object resource)
        {
            resources[path] = resource;
        }

        public static void AddScene(string name, Action build)
        {
            scenes.Add(Tuple.Create(name, build));
        }

        public static GameObject Prefab(string name, Func<GameObject> build)
        {
            return new GameObject(name, false) { build = build };
        }

        public static void Press(string button)
        {
            buttonsDown.Add(button);
        }

        public static void Frame()
        {
            Time.deltaTime = Time.unscaledDeltaTime * Time.timeScale;
            Time.time += Time.deltaTime;

            var starts = starting.ToList();
            starting.Clear();
            foreach (var behaviour in starts.Where(Alive))
            {
                started.Add(behaviour);
                Call(behaviour, "Start");
            }
            foreach (var behaviour in started.ToList().Where(Alive))
                Call(behaviour, "Update");

            foreach (var invoke in invokes.ToList().Where(i => Time.time >= i.due))
            {
                if (invoke.rate > 0f)
                    invoke.due += invoke.rate;
                else
                    invokes.Remove(invoke);
                if (Alive(invoke.owner))
                    Call(invoke.owner, invoke.method);
            }
            foreach (var coroutine in coroutines.ToList().Where(c => !c.done && Time.time >= c.due && Alive(c.owner)))
                coroutine.Step();

            // Trigger enter calls come after Update, invokes and coroutines here, whereas Unity
            // raises them in its physics step before Update.
            Triggers();

            ScreenText.Clear();
            DrawnTextures.Clear();
            var dying = destroys.Where(d => d.Item2 <= Time.time).Select(d => d.Item1).ToList();
            foreach (var behaviour in started.ToList().Where(b => Alive(b) && !dying.Contains(b) && !dying.Contains(b.gameObject)))
                Call(behaviour, "OnGUI");

            destroys.RemoveAll(d => dying.Contains(d.Item1));
            dying.ForEach(Remove);
            if (pendingScene >= 0)
                LoadPendingScene();
            Cleanup();
            buttonsDown.Clear();
        }

        static bool Alive(Component component)
        {
            return !component.destroyed && !component.gameObject.destroyed;
        }

        static void Call(MonoBehaviour behaviour, string name, params object[] args)
        {
            var method = behaviour.GetType().GetMethod(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            if (method != null && method.GetParameters().Length == args.Length)
                method.Invoke(behaviour, args);
        }

        static void Triggers()
        {
            var colliders = objects.Where(o => !o.destroyed).SelectMany(o => o.components).OfType<Collider>().Where(c => c.enabled).ToList();
            var now = new HashSet<Tuple<Collider, Collider>>();
            foreach (var trigger in colliders.Where(c => c.isTrigger))
                foreach (var other in colliders)
                    if (other.gameObject != trigger.gameObject && (!other.isTrigger || other.id > trigger.id) && trigger.bounds.Intersects(other.bounds))
                        now.Add(Tuple.Create(trigger, other));
            foreach (var pair in now.Where(p => !touching.Contains(p)).ToList())
            {
                foreach (var behaviour in pair.Item1.gameObject.components.OfType<MonoBehaviour>().ToList())
                    Call(behaviour, "OnTriggerEnter", pair.Item2);
                foreach (var behaviour in pair.Item2.gameObject.components.OfType<MonoBehaviour>().ToList())
                    Call(behaviour, "OnTriggerEnter", pair.Item1);
            }
            touching = now;
        }

        static void Remove(Object obj)
        {
            var component = obj as Component;
            if (component != null && !(component is Transform))
            {
                component.destroyed = true;
                component.gameObject.components.Remove(component);
                return;
            }
            var gameObject = obj as GameObject;
            if (gameObject == null || gameObject.destroyed)
                return;
            foreach (Transform child in gameObject.transform)
                Remove(child.gameObject);
            gameObject.destroyed = true;
            gameObject.components.ForEach(c => c.destroyed = true);
            gameObject.transform.parent = null;
        }

        static void LoadPendingScene()
        {
            foreach (var gameObject in objects.Where(o => !o.dontDestroyOnLoad && o.transform.parent == null).ToList())
                Remove(gameObject);
            activeScene = pendingScene;
            pendingScene = -1;
            Events.Add("scene: " + scenes[activeScene].Item1);
            scenes[activeScene].Item2();
        }

        static void Cleanup()
        {
            objects.RemoveAll(o => o.destroyed);
            started.RemoveAll(b => !Alive(b));
            invokes.RemoveAll(i => !Alive(i.owner));
            coroutines.RemoveAll(c => c.done || !Alive(c.owner));
        }
    }

    public static class Time
    {
        public static float time;
        public static float deltaTime;
        public static float timeScale = 1f;
        /// <summary>
        /// Fixed at 1/30 s, where Unity's value varies from frame to frame.
        /// </summary>
        public static readonly float unscaledDeltaTime = 1f / 30f;
    }

    public static class Input
    {
        public static bool anyKeyDown { get { return Engine.buttonsDown.Count > 0; } }

        public static bool GetButtonDown(string buttonName)
        {
            return Engine.buttonsDown.Contains(buttonName);
        }
    }

    public static class Screen
    {
        public static int width = 1280;
        public static int height = 720;

        public static void SetResolution(int width, int height, bool fullscreen)
        {
            // Applies at once and ignores the fullscreen flag; Unity changes the resolution only
            // when the current frame finishes.
            Screen.width = width;
            Screen.height = height;
        }
    }

    public static class Resources
    {
        public static T Load<T>(string path) where T : Object
        {
            Object resource;
            Engine.resources.TryGetValue(path, out resource);
            return resource as T;
        }
    }

    public struct RaycastHit
    {
        public Vector3 point;
        public float distance;
        public Collider collider;
        public Transform transform { get { return collider.transform; } }
    }

    public static class Physics
    {
        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance)
        {
            hitInfo = new RaycastHit { distance = float.MaxValue };
            // Hits are tested against each collider's axis-aligned bounds rather than its real
            // shape, unlike Unity.
            foreach (var collider in Object.FindObjectsOfType<Collider>().Where(c => c.enabled && !c.bounds.Contains(ray.origin)))
            {
                float distance;
                if (collider.bounds.IntersectRay(ray, out distance) && distance <= maxDistance && distance < hitInfo.distance)
                    hitInfo = new RaycastHit { point = ray.origin + ray.direction * distance, distance = distance, collider = collider };
            }
            return hitInfo.collider != null;
        }
    }
}

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public int buildIndex;
    }

    public static class SceneManager
    {
        public static Scene GetActiveScene()
        {
            return new Scene { buildIndex = Engine.activeScene };
        }

        public static void LoadScene(int sceneBuildIndex)
        {
            Engine.pendingScene = sceneBuildIndex;
        }

        public static void LoadScene(string sceneName)
        {
            // An unknown name gives index -1, which clears any pending load and silently loads
            // nothing; Unity logs an error instead.
            LoadScene(Engine.scenes.FindIndex(s => s.Item1 == sceneName));
        }
    }
}
