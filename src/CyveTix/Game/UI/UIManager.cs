/*
 * Keeps one persistent manager that holds a stack of scene names and a stack of UI event
 * listeners. Callers push names with AddScene and pop with DelScene, while CurrentScene and
 * PreviousScene read the top two entries. Unity's scene-unloaded callback stores the unloaded
 * scene's name in LastScene. Each OnGUI event goes only to the most recently added listener, so a
 * dialog registered after a scene gets keys before it.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

namespace CyveTix.Game.UI
{
    public class UIManager : MonoBehaviour
    {
        private static UIManager instance;
        /// <summary>
        /// Created on first use: adding the component to a new GameObject runs Awake right away,
        /// which registers the instance, hooks the scene callbacks and keeps it across loads.
        /// </summary>
        public static UIManager Instance
        {
            get
            {
                if (instance == null)
                {
                    var go = new GameObject("UIManager", typeof(UIManager));
                    instance = go.GetComponent<UIManager>();
                }
                return instance;
            }
        }

        private int ActiveScene = 1;
        private List<string> ActiveScenes = new List<string>();
        /// <summary>
        /// Used as a stack; only the last entry receives events in OnGUI.
        /// </summary>
        private List<UIEventListener> eventListeners = new List<UIEventListener>();

        

        int FindSceneIndex(string scene)
        {
            if (!string.IsNullOrEmpty(scene))
            {
                return ActiveScenes.IndexOf(scene);
            }
            return -1;
        }

        public void DelScene()
        {
            if (ActiveScenes.Count > 0)
            {
                ActiveScenes.RemoveAt(ActiveScenes.Count - 1);
            }
        }

        /// <summary>
        /// A new name is pushed; a name already present becomes the top by dropping every entry
        /// above it. Example: [A, B, C] with AddScene("A") leaves [A], and AddScene("D") gives [A,
        /// B, C, D]. Null or empty names never match, so they are pushed.
        /// </summary>
        public void AddScene(string scene)
        {
            var index = FindSceneIndex(scene);
            if (index == -1)
            {
                ActiveScenes.Add(scene);
                return;
            }

            var start = index + 1;
            var count = ActiveScenes.Count - start;
            if (count > 0)
            {
                ActiveScenes.RemoveRange(start, count);
            }
        }

        public string PreviousScene
        {
            get
            {
                if (ActiveScenes.Count > 1)
                {
                    return ActiveScenes[ActiveScenes.Count - 2];
                }
                return "";
            }
        }

        public string CurrentScene
        {
            get
            {
                if (ActiveScenes.Count > 0)
                {
                    return ActiveScenes[ActiveScenes.Count - 1];
                }
                return "";
            }
        }

        public string LastScene { get;  set; }

        private void OnDestroy()
        {
            SceneManager.activeSceneChanged -= SceneManager_activeSceneChanged;
            SceneManager.sceneLoaded -= SceneManager_sceneLoaded;
            SceneManager.sceneUnloaded -= SceneManager_sceneUnloaded;
        }

        private void Awake()
        {
            // Only the first instance subscribes to scene events and is kept across loads; later
            // ones get no scene hooks.
            if (instance == null)
            {
                instance = this;
                SceneManager.activeSceneChanged += SceneManager_activeSceneChanged;
                SceneManager.sceneLoaded += SceneManager_sceneLoaded;
                SceneManager.sceneUnloaded += SceneManager_sceneUnloaded;
                DontDestroyOnLoad(this.gameObject);
            }
        }

        private void SceneManager_sceneUnloaded(Scene scene)
        {
            UIManager.Instance.LastScene = scene.name;
        }

        private void SceneManager_sceneLoaded(Scene scene, LoadSceneMode mode)
        {
        }

        private void SceneManager_activeSceneChanged(Scene fromScene, Scene toScene)
        {
       
        }

        public void AddEventListener(UIEventListener listener)
        {
            // Duplicates are ignored, so re-adding a listener already present does not move it to
            // the top.
            if (!eventListeners.Contains(listener))
            {
                eventListeners.Add(listener);
            }
        }

        public void RemoveEventListener(UIEventListener listener)
        {
            if (eventListeners.Contains(listener))
            {
                eventListeners.Remove(listener);
            }
        }

        private void OnGUI()
        {
            if (Event.current != null)
            {
                // Only the topmost listener sees the event; the others receive nothing until it is
                // removed.
                if (eventListeners.Count > 0)
                    eventListeners[eventListeners.Count - 1].OnEvent(Event.current);
            }
        }
    }
}
