/*
 * A scene singleton that, at the end of the first frame after Start, calls Execute on each listed
 * UIElement and counts their completion callbacks; Initialized turns true only after that pass and
 * once every element has called back.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;

namespace CyveTix.Game.UI
{
	public class UISceneManager : MonoBehaviour
	{

		public static UISceneManager Instance { get; private set; }

		private bool initialized;
		private int initializeCount;

		[SerializeField] public List<UIElement> uiElements = new List<UIElement>();

		public bool Initialized
		{
			get
			{
				// An element that never calls back keeps this false.
				return initialized && initializeCount == uiElements.Count;
			}
		}

		void Awake()
		{
			Instance = this;
		}

		void Start()
		{
			StartCoroutine(Initialize());
		}

		IEnumerator Initialize()
		{
			yield return new WaitForEndOfFrame();
			InitializeElements();
			initialized = true;
		}

		void InitializeElements()
		{
			foreach (UIElement e in uiElements)
			{
				e.Execute(() => {
					initializeCount++;
				});
			}
		}
	}
}
