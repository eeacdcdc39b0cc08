// Stand-in for the Unity player loop and its services: frames, Input, Time, Application, SceneManager and JsonUtility.
using System;
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    // Host-facing: the example and the tests run the game through it.
    public static class Engine
    {
        internal static List<GameObject> objects = new List<GameObject>();
        internal static List<Coroutine> coroutines = new List<Coroutine>();
        internal static List<Object> toDestroy = new List<Object>();
        internal static string sceneToLoad;
        internal static int frame;
        internal static double time;

        // Starts afresh with a scene, as launching the game does.
        public static void Start(string scene)
        {
            Input.Clear();
            Time.timeScale = 1;
            Application.quitRequested = false;
            toDestroy.Clear();
            sceneToLoad = null;
            Load(scene);
        }

        // One frame, 1/60 s of game time: input, Start, physics, Update, coroutines, then destruction and scene loading.
        public static void Frame()
        {
            frame++;
            // Game time advances a fixed 1/60 s times timeScale per frame, whereas Unity measures
            // the real frame time.
            time += Time.timeScale / 60.0;
            Input.NextFrame();
            List<MonoBehaviour> behaviours = objects.Where(o => o.activeInHierarchy).SelectMany(o => o.components.OfType<MonoBehaviour>()).ToList();
            foreach (MonoBehaviour b in behaviours.Where(behaviour => !behaviour.started))
            {
                b.started = true;
                b.Send("Start", null);
            }
            // Physics moves once per frame here, whereas Unity steps it on a fixed timestep, 0.02
            // s by default, zero or more times per frame.
            Physics2D.Step();
            foreach (MonoBehaviour b in behaviours)
                if (b.gameObject.activeInHierarchy) b.Send("Update", null);
            foreach (Coroutine c in coroutines.ToList())
                if (c.Step()) coroutines.Remove(c);
            foreach (GameObject o in toDestroy.OfType<GameObject>()) Remove(o);
            toDestroy.Clear();
            if (sceneToLoad == null) return;
            string scene = sceneToLoad;
            sceneToLoad = null;
            Load(scene);
        }

        static void Remove(GameObject o)
        {
            o.destroyed = true;
            o.transform.SetParent(null);
            foreach (Transform child in o.transform.children.ToList()) Remove(child.gameObject);
            objects.Remove(o);
        }

        static void Load(string scene)
        {
            foreach (GameObject o in objects) o.destroyed = true;
            objects.Clear();
            coroutines.Clear();
            Physics2D.contacts.Clear();
            SceneManager.builders[scene]();
        }
    }

    public enum KeyCode
    {
        S, W, A, D, UpArrow, DownArrow, LeftArrow, RightArrow, Mouse0,
        Joystick1Button4, Joystick1Button5, Joystick2Button4, Joystick2Button5
    }

    // No Input Manager mapping: the host presses keys (KeyCode names) and buttons, and sets axes, by name.
    public static class Input
    {
        static HashSet<string> held = new HashSet<string>(), last = new HashSet<string>(), down = new HashSet<string>(), up = new HashSet<string>();
        static readonly Dictionary<string, float> axes = new Dictionary<string, float>();

        public static void Press(string name) => held.Add(name);
        public static void Release(string name) => held.Remove(name);
        public static void SetAxis(string name, float value) => axes[name] = value;

        internal static void Clear()
        {
            held.Clear();
            axes.Clear();
            NextFrame();
        }

        internal static void NextFrame()
        {
            down = held.Except(last).ToHashSet();
            up = last.Except(held).ToHashSet();
            last = held.ToHashSet();
        }

        public static bool anyKey => held.Count > 0;
        public static bool anyKeyDown => down.Count > 0;
        public static bool GetKey(KeyCode key) => held.Contains(key.ToString());
        public static bool GetKeyDown(KeyCode key) => down.Contains(key.ToString());
        public static bool GetButtonDown(string name) => down.Contains(name);
        public static bool GetButtonUp(string name) => up.Contains(name);
        public static float GetAxis(string name) => axes.TryGetValue(name, out float value) ? value : 0;
        /// <summary>
        /// Returns the same value as GetAxis; in Unity, GetAxis is smoothed for keyboard and
        /// joystick input and GetAxisRaw is not.
        /// </summary>
        public static float GetAxisRaw(string name) => GetAxis(name);
    }

    public static class Time
    {
        public static float timeScale = 1;
    }

    public static class Application
    {
        public static bool quitRequested;

        /// <summary>
        /// Only sets the flag the host polls, whereas the Unity player shuts down.
        /// </summary>
        public static void Quit() => quitRequested = true;
    }

    public static class JsonUtility
    {
        /// <summary>
        /// Newtonsoft also writes public properties and dictionaries, which Unity's JsonUtility
        /// leaves out.
        /// </summary>
        public static string ToJson(object obj) => JsonConvert.SerializeObject(obj);
        public static T FromJson<T>(string json) => JsonConvert.DeserializeObject<T>(json);
    }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        // Host-facing: the builder of each scene, by name.
        public static Dictionary<string, Action> builders = new Dictionary<string, Action>();

        // The scene loads at the end of the frame; statics keep their values.
        public static void LoadScene(string name) => Engine.sceneToLoad = name;
    }
}
