// Stand-in for the part of Unity's player that the game never calls: frames, the input of the
// next frame, the code that builds each scene, emptying the scene. Messages are found by name.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public static class Host
    {
        // The code that builds each scene, by name, for SceneManager.LoadScene
        public static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<Object> destroying = new List<Object>();
        internal static readonly List<(string name, LoadSceneMode mode)> loading = new List<(string, LoadSceneMode)>();
        internal static string activeScene = "";
        private static readonly List<Routine> _routines = new List<Routine>();
        private static readonly Dictionary<(Type, string), MethodInfo> _methods = new Dictionary<(Type, string), MethodInfo>();
        private static int _frame;

        private class Routine
        {
            public MonoBehaviour owner;
            public IEnumerator body;
            public int frame;
            public float until;
        }

        // The input of the next frame: the mouse at a screen point, its button held or not, keys down
        public static void SetInput(Vector3 mouse, bool button, params KeyCode[] keys)
        {
            Input.mousePosition = mouse;
            Input.held = button;
            Input.keys = keys;
        }

        public static void Step(int frames = 1)
        {
            for (int i = 0; i < frames; i++)
            {
                foreach (MonoBehaviour behaviour in Behaviours().Where(b => !b.started))
                {
                    behaviour.started = true;
                    if (Call(behaviour, "Start", null) is IEnumerator routine) Run(behaviour, routine);
                }
                // FixedUpdate and the physics step run exactly once per frame here, unlike Unity,
                // where they follow a fixed timestep and may run zero or several times in one
                // frame.
                Each("FixedUpdate");
                Physics.Step();
                Each("Update");
                foreach (Routine routine in _routines.ToList())
                    if (!routine.owner || !routine.owner.gameObject.activeInHierarchy || routine.frame < _frame && Time.time >= routine.until && !Advance(routine))
                        _routines.Remove(routine);
                Each("LateUpdate");

                foreach (Object o in destroying.ToList()) Kill(o);
                destroying.Clear();
                var loads = loading.ToList();
                loading.Clear();
                foreach (var (name, mode) in loads)
                {
                    if (mode == LoadSceneMode.Single)
                    {
                        Clear();
                        activeScene = name;
                    }
                    if (scenes.TryGetValue(name, out Action build)) build();
                    else Debug.LogError("Scene '" + name + "' couldn't be loaded");
                }

                Time.time += Time.deltaTime;
                Input.wasHeld = Input.held;
                Input.held = false;
                Input.keys = new KeyCode[0];
                _frame++;
            }
        }

        public static void Clear()
        {
            foreach (GameObject root in objects.Where(g => g.transform.parent == null).ToList()) Kill(root);
            destroying.Clear();
            loading.Clear();
            _routines.Clear();
            Physics.touching.Clear();
            Input.held = Input.wasHeld = false;
            Input.keys = new KeyCode[0];
            Time.deltaTime = 0.02f;
        }

        internal static List<Component> Active() => objects.Where(g => g.activeInHierarchy).SelectMany(g => g.components).ToList();

        private static IEnumerable<MonoBehaviour> Behaviours() => Active().OfType<MonoBehaviour>().Where(b => b.isActiveAndEnabled);

        private static void Each(string message)
        {
            foreach (MonoBehaviour behaviour in Behaviours())
                if (behaviour.started && behaviour.isActiveAndEnabled) Call(behaviour, message, null);
        }

        private static void Kill(Object o)
        {
            if (o.destroyed) return;
            if (o is Component component)
            {
                component.gameObject.components.Remove(component);
                component.destroyed = true;
                return;
            }
            GameObject root = (GameObject)o;
            // Destroying a root object writes a line to the console here, which Unity doesn't do.
            Debug.Log(root.name + " destroyed");
            root.transform.parent = null;
            foreach (Component c in root.Tree(true).ToList())
            {
                if (c is MonoBehaviour behaviour && behaviour.awoken) Call(behaviour, "OnDestroy", null);
                c.destroyed = c.gameObject.destroyed = true;
                objects.Remove(c.gameObject);
            }
        }

        internal static void Wake(MonoBehaviour behaviour)
        {
            if (behaviour.awoken || !behaviour.gameObject.activeInHierarchy) return;
            behaviour.awoken = true;
            Call(behaviour, "Awake", null);
        }

        internal static void Run(MonoBehaviour owner, IEnumerator body)
        {
            var routine = new Routine { owner = owner, body = body };
            if (Advance(routine)) _routines.Add(routine);
        }

        // null waits a frame, WaitForSeconds its seconds
        private static bool Advance(Routine routine)
        {
            if (!routine.body.MoveNext()) return false;
            routine.frame = _frame;
            // Any other yielded value, a nested routine included, waits only one frame here,
            // whereas Unity waits for a yielded routine to finish.
            routine.until = Time.time + ((routine.body.Current as WaitForSeconds)?.seconds ?? 0);
            return true;
        }

        // Any visibility, base classes included; an exception is written out and the frame goes on
        internal static object Call(MonoBehaviour target, string name, object value)
        {
            var key = (target.GetType(), name);
            if (!_methods.TryGetValue(key, out MethodInfo method))
            {
                for (Type type = key.Item1; method == null && type != null; type = type.BaseType)
                    method = type.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                        .FirstOrDefault(m => m.Name == name && m.GetParameters().Length <= 1);
                _methods[key] = method;
            }
            try
            {
                return method?.Invoke(target, method.GetParameters().Length == 0 ? null : new[] { value });
            }
            catch (TargetInvocationException e)
            {
                Debug.LogError(e.InnerException);
                return null;
            }
        }
    }
}
