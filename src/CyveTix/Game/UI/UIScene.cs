/*
 * Scene root component that records itself as UIScene.current, passes interaction through its
 * CanvasGroup and listens for Escape while enabled. The static loaders hand scene names to
 * UISceneTransition with a fade color and time, defaulting to black and 1, and the scene-name
 * properties read UIManager's stack. Because UIManager forwards events only to the last registered
 * listener, this scene receives Escape only when nothing registered after it.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using UnityEngine.SceneManagement;
using UnityEngine.Serialization;

namespace CyveTix.Game.UI
{
    [RequireComponent(typeof(CanvasGroup))]
    public class UIScene : UIElement, UIEventListener
    {
        [Header("Scene Switch Properties")]
        public Color SceneSwitchColor = Color.black;
        public float SceneSwitchTime = 1;

        private CanvasGroup canvasGroup;

        /// <summary>
        /// Set in Awake, so the most recently awakened scene wins.
        /// </summary>
        public static UIScene current { get; private set; }

        public bool Interactable
        {
            // Reads false when no CanvasGroup exists, and setting it then does nothing.
            get {
                if (canvasGroup != null)
                {
                    return canvasGroup.interactable;
                }
                return false;
            }
            set
            {
                if (canvasGroup != null)
                {
                    canvasGroup.interactable = value;
                }
            }
        }

        [Serializable]
        public class BackButtonEvent : UnityEvent { }

        [Header("")]
        [FormerlySerializedAs("BackButton")]
        [SerializeField] private BackButtonEvent m_BackButton = new BackButtonEvent();

        void UIEventListener.OnEvent(Event pEvent)
        {
            switch (pEvent.type)
            {
                case EventType.KeyDown:
                    {
                        if (pEvent.keyCode == KeyCode.Escape)
                        {
                            // Escape is used up only when the back event has listeners assigned in
                            // the inspector.
                            if (m_BackButton.GetPersistentEventCount() > 0)
                            {
                                pEvent.Use();
                                m_BackButton.Invoke();
                            }
                        }
                    }
                    break;
            }
        }

        void Awake()
        {
            current = this;

            canvasGroup = GetComponent<CanvasGroup>();
            if (canvasGroup == null)
            {
                // Fallback for when RequireComponent did not supply one.
                canvasGroup = gameObject.AddComponent<CanvasGroup>();
            }


        }

        void OnEnable()
        {
            // Registered each time the scene is enabled and removed in OnDisable.
            UIManager.Instance.AddEventListener(this);
        }

        void OnDisable()
        {
            UIManager.Instance.RemoveEventListener(this);
        }

        public void SwitchScene(string scene)
        {
            // Plays a sound, then starts the fade with this scene's own color and time.
            SoundPlayer.PlaySound(0, 1);
            UISceneTransition.SwitchScene(scene, SceneSwitchColor, SceneSwitchTime);
        }

        public static void LoadScene(string scene, Color? color = null, float time = 1)
        {
            var fadeColor = color.HasValue ? color.Value : Color.black;
            UISceneTransition.SwitchScene(scene, fadeColor, time);
        }

        public static void LoadSceneAdditive(string scene, Color? color = null, float time = 1)
        {
            var fadeColor = color.HasValue ? color.Value : Color.black;
            UISceneTransition.SwitchSceneAdditive(scene, fadeColor, time);
        }

        public static void GoBack()
        {
            // Passes a null name with the default black fade and time of 1; UISceneTransition
            // decides what a null name means.
            LoadScene(null);
        }

        /// <summary>
        /// These three read UIManager: empty strings when its stack is too short, and LastScene
        /// stays unset until some scene unloads.
        /// </summary>
        public static string CurrentScene
        {
            get { return UIManager.Instance.CurrentScene; }
        }

        public static string PreviousScene
        {
            get { return UIManager.Instance.PreviousScene; }
        }

        public static string LastScene
        {
            get { return UIManager.Instance.LastScene; }
        }
    }
}
