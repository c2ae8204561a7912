/*
 * A scene singleton that maps string keys to dialogs, and its Awake calls Init on each one so all
 * start hidden. Show finds a dialog by key (the first ordinal match) and passes the callback on.
 * When no dialog has that key, it calls the callback at once, with -1 for the int form, so the
 * caller goes on as if the dialog had been dismissed. IsActive is true while any listed dialog is
 * active.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;

namespace CyveTix.Game.UI
{
	public class UISimpleDialogGroup : MonoBehaviour
	{
		[Serializable]
		public class UIDialogItem
		{
			public string key;
			public UISimpleDialog dialog;
		}

		public static UISimpleDialogGroup Instance { get; private set; }

		[SerializeField] public List<UIDialogItem> items = new List<UIDialogItem>();

		void Awake()
		{
			Instance = this;

			foreach (UIDialogItem item in items)
			{
				item.dialog.Init();
			}
		}

		UIDialogItem FindItem(string name)
		{
			foreach (UIDialogItem item in items)
			{
				if (string.Equals(item.key, name)) return item;
			}
			return null;
		}

		public void Show(string name, UnityAction action)
		{
			UIDialogItem item = FindItem(name);
			if (item != null)
			{
				item.dialog.Show(action);
			}
			else
			{
				action();
			}
		}

		public void Show(string name, UnityAction<int> action)
		{
			UIDialogItem item = FindItem(name);
			if (item != null)
			{
				item.dialog.Show(action);
			}
			else
			{
				// With no dialog for the key, the int callback receives -1.
				action(-1);
			}
		}

		public void Show(string name, Dictionary<string, object> data, UnityAction action)
		{
			UIDialogItem item = FindItem(name);
			if (item != null)
			{
				item.dialog.Show(data, action);
			}
			else
			{
				action();
			}
		}

		public void Show(string name, Dictionary<string, object> data, UnityAction<int> action)
		{
			UIDialogItem item = FindItem(name);
			if (item != null)
			{
				item.dialog.Show(data, action);
			}
			else
			{
				action(-1);
			}
		}

		public bool IsActive
		{
			get
			{
				foreach (UIDialogItem item in items)
				{
					if (item.dialog.IsActive) return true;
				}
				return false;
			}
		}

		public bool IsActiveDialog(string name)
		{
			UIDialogItem item = FindItem(name);
			// An unknown key gives false.
			return item == null ? false : item.dialog.IsActive;
		}
	}
}
