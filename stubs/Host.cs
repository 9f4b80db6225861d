// Stand-in for the parts of the Unity engine that run the scripts: the frame loop (Host, which
// exists only in this stand-in), Time, Input, Debug, LayerMask and Application. Not Unity: written
// from the callers in src/, the example and the tests.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    /// <summary>
    /// Stand-in only: what the engine does between the scripts. The example and the tests build the
    /// objects a scene would hold and call Frame for each frame.
    /// </summary>
    public static class Host
    {
        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<Component> fresh = new List<Component>();
        internal static readonly List<GameObject> toDestroy = new List<GameObject>();
        internal static readonly List<(MonoBehaviour owner, IEnumerator routine)> coroutines = new List<(MonoBehaviour, IEnumerator)>();
        private static readonly List<Component> toStart = new List<Component>();
        private static readonly List<Component> started = new List<Component>();
        private static readonly Dictionary<(Type, string), MethodInfo> messages = new Dictionary<(Type, string), MethodInfo>();

        /// <summary>
        /// Runs one frame: Awake, Start, FixedUpdate and the physics step (while not paused), Update,
        /// the cameras, OnGUI, coroutines, then the frame's destroys.
        /// </summary>
        public static void Frame()
        {
            Time.deltaTime = Time.fixedDeltaTime * Time.timeScale;
            Time.time += Time.deltaTime;
            Input.device.Advance();
            Rewired.ReInput.players.Advance();

            foreach (var component in fresh.Where(c => c.gameObject.activeInHierarchy).ToList())
            {
                fresh.Remove(component);
                toStart.Add(component);
                Call(component, "Awake");
            }
            foreach (var component in toStart.Where(Runs).ToList())
            {
                toStart.Remove(component);
                started.Add(component);
                Call(component, "Start");
            }

            if (Time.timeScale > 0)
            {
                Each("FixedUpdate");
                Physics.Step();
            }
            Each("Update");
            foreach (var camera in Components<Camera>().Where(c => c.enabled).ToList())
            {
                camera.Render();
            }
            GUI.Drawn.Clear();
            Each("OnGUI");

            foreach (var coroutine in coroutines.ToList())
            {
                if (coroutine.owner == null)
                    coroutines.Remove(coroutine);
                else if (coroutine.owner.gameObject.activeInHierarchy && !(coroutine.routine.Current is WaitForSeconds wait && Time.time < wait.until) && !coroutine.routine.MoveNext())
                    coroutines.Remove(coroutine);
            }

            foreach (var gameObject in toDestroy.ToList())
            {
                foreach (var o in gameObject.Tree().ToList())
                {
                    o.destroyed = true;
                    o.components.ForEach(c => c.destroyed = true);
                    objects.Remove(o);
                    started.RemoveAll(o.components.Contains);
                    fresh.RemoveAll(o.components.Contains);
                }
                gameObject.transform.SetParent(null, false);
            }
            toDestroy.Clear();
        }

        /// <summary>
        /// Removes every object and resets Time, Input, Rewired and the physics settings.
        /// </summary>
        public static void Clear()
        {
            objects.Clear();
            fresh.Clear();
            toStart.Clear();
            started.Clear();
            toDestroy.Clear();
            coroutines.Clear();
            Time.timeScale = 1;
            Time.time = 0;
            Time.deltaTime = 0;
            Input.device = new Device<KeyCode>();
            Input.mousePosition = default;
            Rewired.ReInput.players = new Rewired.PlayerManager();
            Physics.Reset();
        }

        /// <summary>
        /// Marks the object and all under it as an asset: out of the scene, sent no messages; its
        /// Instantiate gives a scene object.
        /// </summary>
        public static void Prefab(GameObject gameObject)
        {
            foreach (var o in gameObject.Tree())
            {
                o.asset = true;
                objects.Remove(o);
                fresh.RemoveAll(o.components.Contains);
            }
        }

        internal static IEnumerable<T> Components<T>() => objects.Where(o => o.activeInHierarchy).SelectMany(o => o.components.OfType<T>());

        /// <summary>
        /// Sends a message to every script on the object, as Unity's SendMessage does.
        /// </summary>
        internal static void Send(GameObject gameObject, string message, params object[] args)
        {
            if (!gameObject.asset)
            {
                gameObject.components.OfType<MonoBehaviour>().ToList().ForEach(c => Call(c, message, args));
            }
        }

        private static bool Runs(Component c) => !c.destroyed && c.gameObject.activeInHierarchy && (c as Behaviour).enabled;

        private static void Each(string message)
        {
            foreach (var component in started.Where(Runs).ToList())
            {
                Call(component, message);
            }
        }

        /// <summary>
        /// Finds the message by name on the script's class, then its base classes, private or public.
        /// </summary>
        private static void Call(Component component, string message, params object[] args)
        {
            var key = (component.GetType(), message);
            if (!messages.TryGetValue(key, out MethodInfo method))
            {
                for (Type type = key.Item1; method == null && type != typeof(MonoBehaviour); type = type.BaseType)
                {
                    method = type.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly).FirstOrDefault(m => m.Name == message);
                }
                messages[key] = method;
            }
            method?.Invoke(component, BindingFlags.DoNotWrapExceptions, null, method.GetParameters().Length == 0 ? null : args, null);
        }
    }

    /// <summary>
    /// Buttons pressed by the host are down in the next frame only; an axis holds its value until set
    /// again.
    /// </summary>
    internal class Device<TButton>
    {
        private HashSet<TButton> pressed = new HashSet<TButton>();
        private HashSet<TButton> down = new HashSet<TButton>();
        private readonly Dictionary<string, float> axes = new Dictionary<string, float>();

        internal void Press(TButton button) => pressed.Add(button);
        internal bool IsDown(TButton button) => down.Contains(button);
        internal void SetAxis(string name, float value) => axes[name] = value;
        internal float GetAxis(string name) => axes.TryGetValue(name, out float value) ? value : 0;

        internal void Advance()
        {
            down = pressed;
            pressed = new HashSet<TButton>();
        }
    }

    public enum KeyCode { L, P }

    public static class Input
    {
        internal static Device<KeyCode> device = new Device<KeyCode>();

        public static Vector3 mousePosition { get; set; }

        public static bool GetKeyDown(KeyCode key) => device.IsDown(key);
        public static float GetAxis(string axisName) => device.GetAxis(axisName);
        public static void PressKey(KeyCode key) => device.Press(key);
        public static void SetAxis(string axisName, float value) => device.SetAxis(axisName, value);
    }

    public static class Time
    {
        public static float timeScale { get; set; } = 1;
        public static float fixedDeltaTime => 0.02f;
        public static float deltaTime { get; internal set; }
        public static float time { get; internal set; }
    }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);
        public static void LogError(object message) => Console.Error.WriteLine(message);
    }

    public static class LayerMask
    {
        private static readonly List<string> layers = new List<string> { "Default", "TransparentFX", "Ignore Raycast", "", "Water", "UI", "", "" };

        /// <summary>
        /// Unity's built-in layers, then each project layer from 8 in the order first asked for.
        /// </summary>
        public static int NameToLayer(string layerName)
        {
            if (!layers.Contains(layerName))
            {
                layers.Add(layerName);
            }
            return layers.IndexOf(layerName);
        }
    }

    public static class Application
    {
        public static event Action quitting;

        public static void Quit() => quitting?.Invoke();
        public static void OpenURL(string url) => Console.WriteLine(url);
    }
}
