// A stand-in for the Unity engine, not the engine: the frame loop, scenes, input, physics and
// vectors that the scripts in src/ call. The start program drives it through Engine. See the README.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    /// <summary>
    /// The engine's part, driven by the start program: scenes registered by name with the code that
    /// builds them, frames of a fixed 1/60 s, and mouse clicks.
    /// </summary>
    public static class Engine
    {
        public const int FramesPerSecond = 60;
        internal static List<GameObject> scene = new List<GameObject>();
        internal static string activeScene, sceneToLoad;
        static int frame;
        static readonly Dictionary<string, Action> builders = new Dictionary<string, Action>();
        static readonly List<(MonoBehaviour owner, IEnumerator routine, int due)> coroutines = new List<(MonoBehaviour, IEnumerator, int)>();
        static readonly List<(GameObject target, int due)> destroys = new List<(GameObject, int)>();
        static HashSet<(GameObject, GameObject)> touching = new HashSet<(GameObject, GameObject)>();
        static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();

        public static void AddScene(string name, Action build) => builders[name] = build;

        /// <summary>An object kept out of the scene, for Instantiate to copy.</summary>
        public static GameObject Prefab(string name)
        {
            var prefab = new GameObject(name);
            scene.Remove(prefab);
            return prefab;
        }

        /// <summary>A mouse click at a screen point, seen by the scripts in the next frame.</summary>
        public static void Click(Vector3 point)
        {
            Input.mousePosition = point;
            Input.down = true;
        }

        /// <summary>The active objects of the loaded scene.</summary>
        public static List<GameObject> Live() => scene.Where(g => g.activeSelf).ToList();

        public static void Frame()
        {
            foreach (var script in Scripts().Where(s => !s.started))
            {
                script.started = true;
                Call(script, "Start");
            }
            Collide();
            foreach (var script in Scripts())
                Call(script, "Update");
            Input.down = false;
            foreach (var c in coroutines.Where(c => c.due <= frame).ToList())
            {
                coroutines.Remove(c);
                if (scene.Contains(c.owner.gameObject))
                    Resume(c.owner, c.routine);
            }
            foreach (var d in destroys.Where(d => d.due <= frame).ToList())
            {
                destroys.Remove(d);
                scene.Remove(d.target);
            }
            if (sceneToLoad != null)
            {
                scene.Clear();
                coroutines.Clear();
                destroys.Clear();
                touching.Clear();
                activeScene = sceneToLoad;
                sceneToLoad = null;
                builders[activeScene]();
            }
            frame++;
        }

        internal static void Destroy(GameObject target, float seconds)
            => destroys.Add((target, frame + (int)Math.Round(seconds * FramesPerSecond)));

        /// <summary>Runs a coroutine to its next yield, and sets when it goes on.</summary>
        internal static void Resume(MonoBehaviour owner, IEnumerator routine)
        {
            if (!Guard(routine.MoveNext))
                return;
            var wait = routine.Current is WaitForSeconds w ? (int)Math.Round(w.seconds * FramesPerSecond) : 1;
            coroutines.Add((owner, routine, frame + wait));
        }

        static IEnumerable<MonoBehaviour> Scripts()
            => Live().SelectMany(g => g.components.OfType<MonoBehaviour>().ToList())
                     .Where(s => s.gameObject.activeSelf && scene.Contains(s.gameObject));

        /// <summary>Each pair of boxes that has come to overlap since the last frame collides.</summary>
        static void Collide()
        {
            var boxes = Live().Where(g => g.GetComponent<BoxCollider2D>() != null).ToList();
            var now = new HashSet<(GameObject, GameObject)>();
            for (int i = 0; i < boxes.Count; i++)
                for (int j = i + 1; j < boxes.Count; j++)
                    if (Overlap(boxes[i].transform.position, boxes[j].transform.position, 1))
                        now.Add((boxes[i], boxes[j]));
            foreach (var (a, b) in now.Where(pair => !touching.Contains(pair)))
            {
                Hit(a, b);
                Hit(b, a);
            }
            touching = now;
        }

        static void Hit(GameObject self, GameObject other)
        {
            foreach (var script in self.components.OfType<MonoBehaviour>().ToList())
                Call(script, "OnCollisionEnter2D", new Collision2D { gameObject = other });
        }

        internal static bool Overlap(Vector3 a, Vector3 b, float size)
            => Math.Abs(a.x - b.x) < size && Math.Abs(a.y - b.y) < size;

        /// <summary>Calls a script's message method, public or private, found by name.</summary>
        static void Call(MonoBehaviour script, string name, params object[] args)
        {
            var key = (script.GetType(), name);
            if (!methods.TryGetValue(key, out var method))
                methods[key] = method = key.Item1.GetMethod(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            if (method != null)
                Guard(() => { method.Invoke(script, args); return true; });
        }

        /// <summary>As in the engine, an exception in a script is printed and the loop goes on.</summary>
        static bool Guard(Func<bool> step)
        {
            try { return step(); }
            catch (Exception e)
            {
                Console.Error.WriteLine(e is TargetInvocationException ? e.InnerException : e);
                return false;
            }
        }
    }

    public static class Input
    {
        internal static bool down;
        public static Vector3 mousePosition { get; internal set; }
        public static bool GetMouseButtonDown(int button) => button == 0 && down;
    }

    /// <summary>The main camera maps screen points to board points one to one.</summary>
    public class Camera : Component
    {
        public static Camera main { get; } = new Camera();
        public Ray ScreenPointToRay(Vector3 pos) => new Ray(new Vector3(pos.x, pos.y, -10), new Vector3(0, 0, 1));
    }

    public struct Ray
    {
        public Vector3 origin, direction;
        public Ray(Vector3 origin, Vector3 direction) { this.origin = origin; this.direction = direction; }
    }

    public static class Physics2D
    {
        /// <summary>The ray points straight into the board: it hits a box that holds its origin.</summary>
        public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction)
            => new RaycastHit2D
            {
                transform = Engine.Live().FirstOrDefault(g => g.GetComponent<BoxCollider2D>() != null
                    && Engine.Overlap(g.transform.position, origin, 0.5f))?.transform
            };
    }

    public struct RaycastHit2D
    {
        public Transform transform;
        public static implicit operator bool(RaycastHit2D hit) => hit.transform != null;
    }

    public class Collision2D
    {
        public GameObject gameObject;
    }

    public struct Vector2
    {
        public float x, y;
        public Vector2(float x, float y) { this.x = x; this.y = y; }
    }

    public struct Vector3
    {
        public float x, y, z;
        public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
        public static bool operator ==(Vector3 a, Vector3 b) => a.x == b.x && a.y == b.y && a.z == b.z;
        public static bool operator !=(Vector3 a, Vector3 b) => !(a == b);
        public static implicit operator Vector2(Vector3 v) => new Vector2(v.x, v.y);
        public static implicit operator Vector3(Vector2 v) => new Vector3(v.x, v.y, 0);
        public override bool Equals(object other) => other is Vector3 v && this == v;
        public override int GetHashCode() => (x, y, z).GetHashCode();
        public override string ToString() => $"({x}, {y}, {z})";
    }

    public struct Quaternion
    {
        public static Quaternion identity => default;
    }

    public struct Color
    {
        public float r, g, b, a;
        public Color(float r, float g, float b, float a) { this.r = r; this.g = g; this.b = b; this.a = a; }
    }
}

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public string name;
    }

    public static class SceneManager
    {
        /// <summary>The scene is loaded at the end of the frame.</summary>
        public static void LoadScene(string sceneName) => Engine.sceneToLoad = sceneName;
        public static Scene GetActiveScene() => new Scene { name = Engine.activeScene };
    }
}
