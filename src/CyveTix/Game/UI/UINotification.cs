/*
 * Base for timed notification panels that persist across scene loads and are driven by an Animator
 * on this object or a child. Show runs the Initialize hook, sets the animator's Position integer
 * from NotifyPos, calls ShowPanel, sets Visible and schedules Hide after NotifyTime plus half a
 * second. Hide calls HidePanel and clears Visible. Delete runs the callback, then either loads the
 * next message into the same panel or destroys it.
 */
using UnityEngine;
using UnityEngine.Events;

namespace CyveTix.Game.UI
{
    public class UINotification : UIElement
    {
        private Animator animator;

        public enum NotifyPosition
        {
            Top,
            Center,
            Bottom
        }
        protected UnityAction Callback;

        virtual protected void Initialize() { }
        virtual protected void ShowPanel() { }
        virtual protected void HidePanel() { }
        virtual protected bool HasMessage() { return false; }

        virtual protected void SetMessage() { }

        #region UI REFERENCES

        protected string Message { get; set; }
        protected float NotifyTime { get; set; }
        protected Color? BackgroundColor { get; set; }
        protected Color? FontColor { get; set; }
        protected NotifyPosition NotifyPos { get; set; }

        #endregion UI REFERENCES

        private void Awake()
        {
            animator = GetComponentInChildren<Animator>();
            DontDestroyOnLoad(gameObject);
        }

        void SetNotifyPosition(NotifyPosition position)
        {
            if (animator != null)
            {
                switch (position)
                {
                    // Position values are Top 1, Center 2 and Bottom 3; without an animator
                    // nothing is set.
                    case NotifyPosition.Top:
                        animator.SetInteger("Position", 1);
                        break;
                    case NotifyPosition.Center:
                        animator.SetInteger("Position", 2);
                        break;
                    case NotifyPosition.Bottom:
                        animator.SetInteger("Position", 3);
                        break;
                }
            }
        }

        #region TWEENER ANIMATIONS

        protected void Show()
        {
            Initialize();
            SetNotifyPosition(NotifyPos);
            ShowPanel();
            if (animator != null)
            {
                animator.SetBool("Visible", true);
            }
            // Invoke finds Hide by its name, so renaming Hide stops the timer without an error.
            // Example: NotifyTime 3 hides the panel after 3.5 seconds.
            Invoke("Hide", NotifyTime+0.5f); 
        }

        protected void Hide()
        {
            HidePanel();
            if (animator != null)
            {
                animator.SetBool("Visible", false);
            }
        }

        protected void Delete()
        {
            // The callback runs on every Delete, before deciding whether the panel is reused for
            // another message or destroyed.
            if (Callback != null) Callback.Invoke();

            if (HasMessage())
            {
                animator.Play("NotifyPanel_Idle");
                SetMessage();
            }
            else
            {
                Destroy(gameObject);
            }
        }
        #endregion TWEENER ANIMATIONS

    }
}
