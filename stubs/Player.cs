// Stand-in for the Unity engine's player loop: not the engine itself. Player holds the host calls
// that only the example and the tests make: run a frame, press a key, register scenes and
// Resources assets, add a persistent listener, set the safe area, quit, reset.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.Events;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public static class Player
    {
        internal class Invocation
        {
            public MonoBehaviour owner;
            public string method;
            public float due, rate;
            public int frame;
        }

        internal static List<Object> objects = new List<Object>();
        internal static List<GameObject> gameObjects = new List<GameObject>();
        internal static List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
        internal static List<Object> pendingDestroy = new List<Object>();
        internal static List<Coroutine> coroutines = new List<Coroutine>();
        internal static List<Invocation> invokes = new List<Invocation>();
        internal static List<KeyCode> pressed = new List<KeyCode>(), keysDown = new List<KeyCode>();
        internal static Dictionary<string, Action> scenes = new Dictionary<string, Action>();
        internal static Dictionary<string, Object> resources = new Dictionary<string, Object>();
        internal static string activeScene = "", buildingScene;
        internal static int frameCount;
        internal static bool endOfFrame;

        /// <summary>What the Android vibrator stand-in was asked to do, in order.</summary>
        public static readonly List<string> VibratorCalls = new List<string>();

        public static void RegisterScene(string name, Action build) => scenes[name] = build;

        public static void RegisterResource(string path, Object asset) => resources[path] = asset;

        public static void PressKey(KeyCode key) => pressed.Add(key);

        public static void AddPersistentListener(UnityEventBase unityEvent, UnityAction call) => unityEvent.persistent.Add(call);

        public static void SetSafeArea(Rect area) => Screen.safeArea_ = area;

        /// <summary>Runs one frame of deltaTime seconds.</summary>
        public static void Frame(float deltaTime)
        {
            frameCount++;
            // deltaTime is whatever the host passes; Unity measures it from the real clock.
            Time.deltaTime = deltaTime;
            Time.time += deltaTime;
            keysDown = pressed;
            pressed = new List<KeyCode>();

            SceneManager.Process();
            foreach (MonoBehaviour mb in Live())
                if (!mb.started) { mb.started = true; mb.Send("Start"); }
            foreach (MonoBehaviour mb in Live())
                if (mb.started && !mb.destroyed) mb.Send("Update");
            Resume(c => !c.endOfFrame && c.frame <= frameCount && Time.time >= c.resumeTime);
            foreach (Invocation i in invokes.Where(i => i.frame < frameCount && Time.time >= i.due).ToList())
            {
                if (!invokes.Contains(i)) continue;
                if (i.rate < 0 || i.owner == null) invokes.Remove(i); else i.due += i.rate;
                if (i.owner != null) i.owner.Send(i.method);
            }
            foreach (KeyCode key in keysDown) Gui(new Event { type = EventType.KeyDown, keyCode = key });
            // OnGUI gets only a KeyDown per pressed key and one Repaint here; Unity also sends a
            // Layout event before each of these, so OnGUI runs fewer times per frame than in the
            // engine.
            Gui(new Event { type = EventType.Repaint });
            endOfFrame = true;
            Resume(c => c.endOfFrame && c.frame <= frameCount);
            endOfFrame = false;
            DestroyPending();
        }

        /// <summary>Runs frames of deltaTime seconds until that much game time has passed.</summary>
        public static void Run(float seconds, float deltaTime = 1 / 60f)
        {
            for (float t = 0; t < seconds - deltaTime / 2; t += deltaTime) Frame(deltaTime);
        }

        public static void Quit()
        {
            foreach (MonoBehaviour mb in behaviours.ToList()) mb.Send("OnApplicationQuit");
            foreach (GameObject go in gameObjects.Where(g => g.transform.parent == null).ToList()) DestroyNow(go);
        }

        public static void Reset()
        {
            foreach (Object o in objects) o.destroyed = true;
            objects.Clear(); gameObjects.Clear(); behaviours.Clear(); pendingDestroy.Clear();
            coroutines.Clear(); invokes.Clear(); pressed.Clear(); keysDown.Clear();
            scenes.Clear(); resources.Clear(); VibratorCalls.Clear();
            activeScene = ""; buildingScene = null; frameCount = 0;
            Time.time = Time.deltaTime = 0;
            PlayerPrefs.values.Clear();
            Screen.Reset();
            SceneManager.Reset();
        }

        static List<MonoBehaviour> Live() =>
            behaviours.Where(mb => !mb.destroyed && mb.gameObject.activeInHierarchy).ToList();

        static void Gui(Event e)
        {
            foreach (MonoBehaviour mb in Live().Where(m => MonoBehaviour.Message(m.GetType(), "OnGUI") != null))
            {
                Event.current = e;
                mb.Send("OnGUI");
            }
            Event.current = null;
        }

        static void Resume(Func<Coroutine, bool> ready)
        {
            foreach (Coroutine c in coroutines.Where(ready).ToList())
            {
                coroutines.Remove(c);
                if (c.owner != null) c.Step();
            }
        }

        static void DestroyPending()
        {
            while (pendingDestroy.Count > 0)
            {
                List<Object> list = pendingDestroy;
                pendingDestroy = new List<Object>();
                foreach (Object o in list) DestroyNow(o);
            }
        }

        internal static void DestroyNow(Object o)
        {
            if (o.destroyed) return;
            if (o is GameObject go)
            {
                List<GameObject> tree = go.Tree().ToList();
                foreach (GameObject g in tree)
                    foreach (MonoBehaviour mb in g.components.OfType<MonoBehaviour>().Where(m => m.awoken && g.activeInHierarchy).ToList()) mb.Send("OnDisable");
                foreach (GameObject g in tree)
                {
                    foreach (MonoBehaviour mb in g.components.OfType<MonoBehaviour>().Where(m => m.awoken).ToList()) mb.Send("OnDestroy");
                    foreach (Component c in g.components) c.destroyed = true;
                    g.destroyed = true;
                    gameObjects.Remove(g);
                }
                go.transform.SetParent(null);
            }
            else if (o is MonoBehaviour mb)
            {
                if (mb.awoken && mb.gameObject.activeInHierarchy) mb.Send("OnDisable");
                if (mb.awoken) mb.Send("OnDestroy");
                mb.destroyed = true;
                mb.gameObject.components.Remove(mb);
            }
            else o.destroyed = true;
            behaviours.RemoveAll(b => b.destroyed);
        }
    }

    public class YieldInstruction { }

    public sealed class WaitForEndOfFrame : YieldInstruction { }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public sealed class Coroutine : YieldInstruction
    {
        internal MonoBehaviour owner;
        internal IEnumerator routine;
        internal bool endOfFrame;
        internal int frame;
        internal float resumeTime;

        internal void Step()
        {
            if (!routine.MoveNext()) return;
            endOfFrame = routine.Current is WaitForEndOfFrame;
            frame = endOfFrame && !Player.endOfFrame ? Player.frameCount : Player.frameCount + 1;
            resumeTime = routine.Current is WaitForSeconds w ? Time.time + w.seconds : 0;
            Player.coroutines.Add(this);
        }
    }

    public static class Time
    {
        public static float deltaTime { get; internal set; }
        public static float time { get; internal set; }
    }

    public static class Input
    {
        /// <summary>
        /// True only during the one Frame that follows Player.PressKey for that key; Unity reads
        /// the real keyboard instead.
        /// </summary>
        public static bool GetKeyDown(KeyCode key) => Player.keysDown.Contains(key);
    }

    /// <summary>
    /// A subset of Unity's EventType, which also has mouse move, drag and scroll wheel members, so
    /// the numeric values here differ from the engine's.
    /// </summary>
    public enum EventType { MouseDown, MouseUp, KeyDown, KeyUp, Repaint, Layout, Used }

    public class Event
    {
        public static Event current { get; set; }
        public EventType type { get; set; }
        public KeyCode keyCode { get; set; }
        public void Use() => type = EventType.Used;
    }

    /// <summary>
    /// A small subset of Unity's KeyCode, whose members carry fixed numbers of their own, so
    /// casting a key to int gives other values here than in Unity.
    /// </summary>
    public enum KeyCode
    {
        None, Backspace, Tab, Return, Escape, Space, LeftArrow, RightArrow, UpArrow, DownArrow,
        Alpha0, Alpha1, Alpha2, Alpha3, Alpha4, Alpha5, Alpha6, Alpha7, Alpha8, Alpha9,
        A, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z
    }
}
