// Stand-in for the Unity engine's scene loading: not the engine itself. A scene is the code that
// the host registered under its name (Player.RegisterScene); loading runs it.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.Events;

namespace UnityEngine
{
    public class AsyncOperation : YieldInstruction
    {
        internal Action complete;
        internal int frame = Player.frameCount;

        public bool allowSceneActivation { get; set; } = true;
        public float progress { get; internal set; }
        public bool isDone { get; internal set; }
    }
}

namespace UnityEngine.SceneManagement
{
    public enum LoadSceneMode { Single, Additive }

    public struct Scene
    {
        public string name { get; internal set; }
    }

    public static class SceneManager
    {
        static List<AsyncOperation> operations = new List<AsyncOperation>();

        public static event UnityAction<Scene, LoadSceneMode> sceneLoaded;
        public static event UnityAction<Scene> sceneUnloaded;
        public static event UnityAction<Scene, Scene> activeSceneChanged;

        public static Scene GetActiveScene() => new Scene { name = Player.activeScene };

        public static AsyncOperation LoadSceneAsync(string sceneName, LoadSceneMode mode = LoadSceneMode.Single)
        {
            // An unregistered name throws here; Unity logs an error and returns null instead.
            if (!Player.scenes.ContainsKey(sceneName)) throw new ArgumentException("Scene '" + sceneName + "' couldn't be loaded: it is not registered");
            return Start(() => Load(sceneName, mode));
        }

        public static AsyncOperation UnloadSceneAsync(string sceneName) => Start(() =>
        {
            foreach (GameObject go in Player.gameObjects.Where(g => g.scene == sceneName && !g.kept && g.transform.parent == null).ToList()) Player.DestroyNow(go);
            sceneUnloaded?.Invoke(new Scene { name = sceneName });
        });

        static AsyncOperation Start(Action complete)
        {
            var op = new AsyncOperation { complete = complete };
            operations.Add(op);
            return op;
        }

        static void Load(string sceneName, LoadSceneMode mode)
        {
            var old = GetActiveScene();
            if (mode == LoadSceneMode.Single)
            {
                foreach (GameObject go in Player.gameObjects.Where(g => !g.kept && g.transform.parent == null).ToList()) Player.DestroyNow(go);
                sceneUnloaded?.Invoke(old);
                Player.activeScene = sceneName;
            }
            // Unity logs nothing on a scene load; this stub writes a line for each one.
            Debug.Log("Scene loaded: " + sceneName);
            Player.buildingScene = sceneName;
            try { Player.scenes[sceneName](); }
            finally { Player.buildingScene = null; }
            sceneLoaded?.Invoke(new Scene { name = sceneName }, mode);
            if (mode == LoadSceneMode.Single) activeSceneChanged?.Invoke(old, GetActiveScene());
        }

        // Each frame: a new operation reaches 0.9, one allowed to activate completes.
        internal static void Process()
        {
            foreach (AsyncOperation op in operations.ToList())
            {
                if (op.frame >= Player.frameCount) continue;
                // Unity raises progress step by step as loading goes; here it jumps to 0.9 one
                // frame after the request.
                if (op.progress < 0.9f) op.progress = 0.9f;
                else if (op.allowSceneActivation)
                {
                    operations.Remove(op);
                    op.complete();
                    op.progress = 1;
                    op.isDone = true;
                }
            }
        }

        internal static void Reset()
        {
            operations.Clear();
            sceneLoaded = null;
            sceneUnloaded = null;
            activeSceneChanged = null;
        }
    }
}
