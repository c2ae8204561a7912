/*
 * Base for modal dialogs that persist across scene loads and report one chosen button index
 * through a callback. A subclass calls Show, which counts the dialog as open, runs the Initialize
 * and ShowDialog hooks and plays the open sound. SendResponse or SendResponseNoSound records the
 * first answer and calls HideDialog; the answer reaches the callback only when the object is
 * destroyed, when OnDestroy also unregisters from UIManager and lets DestroyDialog lower the open
 * count. Escape raises the back-button event while this dialog is the top listener.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using UnityEngine.Serialization;

namespace CyveTix.Game.UI
{
    public class UIModalDialog : UIElement, UIEventListener
    {
        [Serializable]
        public class BackButtonEvent : UnityEvent {}

        /// <summary>
        /// Shared by all dialogs: raised in Show and lowered in DestroyDialog; IsOpen is true while
        /// it is above zero.
        /// </summary>
        private static int Counter = 0;
        public static bool IsOpen
        {
            get { return Counter > 0; }
        }

        /// <summary>
        /// Stays -1 if the dialog is destroyed before any response, and that -1 is what the
        /// callback receives.
        /// </summary>
        protected int m_selectedButton = -1;
        protected UnityAction<int> callbackResponse;

        protected Animator animator = null;
        public static int Opaque = 180;
 
        virtual protected void Initialize() { }
        virtual protected void ShowDialog() { }
        virtual protected void HideDialog() { }
        virtual protected void DestroyDialog()
        {
            Counter--;
            Destroy(gameObject);
        }

        bool m_responseSended = false;
        bool m_ready;
        protected Image backgroundImage;

        public AudioClip menuOpenSound = null;
        public AudioClip menuCloseSound = null;
        public AudioClip menuButtonSound = null;


        [FormerlySerializedAs("BackButton")]
        [SerializeField] private BackButtonEvent m_BackButton = new BackButtonEvent();

        void Awake()
        {
            DontDestroyOnLoad(gameObject);

            var backgroundImg = transform.Find("Background");

            if (backgroundImg != null) backgroundImage = backgroundImg.GetComponent<Image>();

            if (backgroundImage != null)
            {
                var color = backgroundImage.color;
                // With Opaque at 180 the background alpha becomes 180/255, about 0.71.
                color.a = UIModalDialog.Opaque / 255f;
                backgroundImage.color = color;
            }

            animator = GetComponent<Animator>();

            var canvasGroup = GetComponent<CanvasGroup>();
            if (canvasGroup != null)
            {
                // The dialog starts invisible through its CanvasGroup.
                canvasGroup.alpha = 0;
            }
        }

        protected void Show()
        {
            ++Counter;
            Initialize();
            ShowDialog();
            PlayOpenSound();
        }

        private bool isQuitting = false;
        private void OnApplicationQuit()
        {
            isQuitting = true;
        }

        void OnDestroy()
        {
            // Skipped while the application quits, so no callback runs and UIManager.Instance,
            // which could build a new manager, is not touched during shutdown.
            if (!isQuitting)
            {
                if (callbackResponse != null) callbackResponse.Invoke(m_selectedButton);
                UIManager.Instance.RemoveEventListener(this);
                DestroyDialog();
            }
        }

        void Start()
        {
            // Registers once, after Awake, which makes the dialog the top listener in UIManager.
            if (!m_ready)
            {
                m_ready = true;
                UIManager.Instance.AddEventListener(this);
            }
        }

        void UIEventListener.OnEvent(Event pEvent)
        {
            switch (pEvent.type)
            {
                case EventType.KeyDown:
                    {
                        if (pEvent.keyCode == KeyCode.Escape)
                        {
                            // Only listeners assigned in the inspector are counted; without them
                            // Escape is left unused.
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

        protected void PlayButtonSound()
        {
            if (menuButtonSound != null) SoundPlayer.PlaySound(menuButtonSound, 1.0f);
        }

        protected void PlayOpenSound()
        {
            if (menuOpenSound != null) SoundPlayer.PlaySound(menuOpenSound, 1.0f);
        }

        protected void PlayCloseSound()
        {
            if (menuCloseSound != null) SoundPlayer.PlaySound(menuCloseSound, 1.0f);
        }

        public void SendResponse(int value)
        {
            // Only the first response counts; later calls, from either send method, do nothing.
            if (!m_responseSended)
            {
                PlayButtonSound();
                m_responseSended = true;
                m_selectedButton = value;
                HideDialog();
                PlayCloseSound();
            }
        }

        public void SendResponseNoSound(int value)
        {
            if (!m_responseSended)
            {
                m_responseSended = true;
                m_selectedButton = value;
                HideDialog();
                PlayCloseSound();
            }
        }
    }
}
