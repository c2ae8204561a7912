/*
 * A base component for a dialog that is shown by activating its GameObject and reports back
 * through one of two callbacks. Each Show overload stores its callback, and optional data, and
 * then activates the dialog. Hide deactivates it and then calls the callback, passing action_value
 * to the int callback. Update closes the dialog on Escape unless DoNotClose is set, and then calls
 * UpdateDialog for subclasses.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;

namespace CyveTix.Game.UI
{
	[Serializable]
	public class UISimpleDialog : MonoBehaviour
	{
		public bool IsActive
		{
			get
			{
				return gameObject.activeSelf;
			}
			set
			{
				gameObject.SetActive(value);
			}
		}

		protected UnityAction action;
		protected UnityAction<int> action_x;

		protected int action_value;

		protected Animator animator;

		protected Dictionary<string, object> data = null;

		protected bool DoNotClose = false;

		protected virtual void UpdateDialog()
		{

		}

		public virtual void Close()
		{
			// Unlike Hide, this calls no callback, so Escape dismisses the dialog without calling
			// back.
			IsActive = false;
		}

		public virtual void Init()
		{
			IsActive = false;
			// Dialogs start hidden; the cached animator decides whether HideAnimation plays a clip
			// or just deactivates.
			animator = GetComponent<Animator>();
		}

		protected void HideAnimation(string animation)
		{
			if (animator != null) animator.Play(animation);
			else IsActive = false;
		}

		protected void ShowAnimation(string animation)
		{
			if (animator != null) animator.Play(animation);
		}

		public virtual void Show(UnityAction action)
		{
			this.action = action;
			this.action_x = null;
			IsActive = true;
		}

		public virtual void Show(UnityAction<int> action)
		{
			this.action_x = action;
			this.action = null;
			IsActive = true;
		}

		public virtual void Show(Dictionary<string, object> data, UnityAction action)
		{
			this.action = action;
			this.action_x = null;
			this.data = data;
			IsActive = true;
		}

		public virtual void Show(Dictionary<string, object> data, UnityAction<int> action)
		{
			this.action_x = action;
			this.action = null;
			this.data = data;
			IsActive = true;
		}

		/// <summary>
		/// Each Show sets one callback and clears the other, so only the last Show's callback fires.
		/// </summary>
		protected void CallAction()
		{
			if(action != null) action();
			if (action_x != null) action_x(action_value);
		}

		public void Hide()
		{
			// The dialog is deactivated before the callback runs, so a callback that shows this
			// dialog again leaves it visible.
			IsActive = false;
			CallAction();
		}

		void Update()
		{
			if (!DoNotClose)
			{
				if (Input.GetKeyDown(KeyCode.Escape))
				{
					Close();
				}
			}
			UpdateDialog();
		}
	}
}
