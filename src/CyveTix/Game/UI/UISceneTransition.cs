/*
 * Runs one scene change at a time behind a full-screen colour fade drawn in OnGUI. SwitchScene and
 * SwitchSceneAdditive record the scene in UIManager's history and create a persistent object that
 * carries this component. Its Update drives the states and starts a load coroutine that holds back
 * scene activation until the load reaches 0.9 and the screen is fully covered. StateChanged
 * listeners receive UIScene.current and the new state at each step. While a transition is running,
 * further switch calls are ignored.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.SceneManagement;

namespace CyveTix.Game.UI
{

	public class UISceneTransition : MonoBehaviour
	{
		/// <summary>
		/// Non-null while a transition runs; cleared when it reaches Changed.
		/// </summary>
		static UISceneTransition Instance { get; set; }

		UITransitionState state;
		Texture2D fadeTexture;
		Color fadeColor;
		float fadeTime;
		float fadeSpeed;
		float alpha;
		string targetScene;
		bool additive;

		public static event SceneTransitionStateChanged StateChanged;

		AsyncOperation operation;

		public static void SwitchScene(string scene, Color fadeColor, float fadeTime = 1.0f)
		{
			if (Instance == null)
			{
				// An empty scene name means go back. It pops the current scene from UIManager's
				// history when there is a previous scene to go to; otherwise nothing changes and no
				// transition starts.
				if (string.IsNullOrEmpty(scene))
				{
					scene = UIManager.Instance.PreviousScene;
					if (!string.IsNullOrEmpty(scene)) UIManager.Instance.DelScene();
				}
				else UIManager.Instance.AddScene(scene);

				if (!string.IsNullOrEmpty(scene))
				{
					Instance = new GameObject("UISceneTransition", typeof(UISceneTransition)).GetComponent<UISceneTransition>();
					Instance.fadeColor = fadeColor;
					Instance.fadeTime = fadeTime;
					Instance.targetScene = scene;
				}
			}
		}

		public static void SwitchSceneAdditive(string scene, Color fadeColor, float fadeTime = 1.0f)
		{
			if (Instance == null)
			{
				if (string.IsNullOrEmpty(scene))
				{
					scene = UIManager.Instance.PreviousScene;
					if (!string.IsNullOrEmpty(scene)) UIManager.Instance.DelScene();
				}
				else UIManager.Instance.AddScene(scene);

				if (!string.IsNullOrEmpty(scene))
				{
					Instance = new GameObject("UISceneTransition", typeof(UISceneTransition)).GetComponent<UISceneTransition>();
					Instance.fadeColor = fadeColor;
					Instance.fadeTime = fadeTime;
					Instance.targetScene = scene;
					// Same flow as SwitchScene, but the target is loaded alongside the scenes
					// already open.
					Instance.additive = true;
				}
			}
		}

		public static void UnloadScene()
		{
			// Unloads UIManager's current scene at once, with no fade.
			if(UIManager.Instance.CurrentScene != null) SceneManager.UnloadSceneAsync(UIManager.Instance.CurrentScene);
		}

		void Awake()
		{
			// Keeps the overlay alive through a single-mode load, which would otherwise destroy
			// it.
			DontDestroyOnLoad(gameObject);
		}

		void Start()
		{
			CreateTexture();
			// Each direction takes fadeTime/2 seconds: fadeTime 1 gives 0.5 s to cover and 0.5 s
			// to clear. A fadeTime of 0 gives infinity, so each fade finishes in one frame.
			fadeSpeed = 2.0f / fadeTime;
		}

		void CreateTexture()
		{
			// The colour is stretched over the screen, and GUI.color's alpha scales it.
			fadeTexture = new Texture2D(2, 2, TextureFormat.ARGB32, false);
			fadeTexture.SetPixel(0, 0, fadeColor);
			fadeTexture.SetPixel(1, 0, fadeColor);
			fadeTexture.SetPixel(0, 1, fadeColor);
			fadeTexture.SetPixel(1, 1, fadeColor);
			fadeTexture.Apply();
		}

		void DrawTexture()
		{
			Color priorGUIColor = GUI.color;
			GUI.color = new Color(1.0f, 1.0f, 1.0f, alpha);
			// A depth of -1500 draws it in front of OnGUI content that has a higher depth.
			GUI.depth = -1500;
			GUI.DrawTexture(new Rect(0.0f, 0.0f, Screen.width, Screen.height), fadeTexture);
			GUI.color = priorGUIColor;
		}

		IEnumerator UnloadScene(string scene)
		{
			operation = SceneManager.UnloadSceneAsync(scene);
			operation.allowSceneActivation = false;
			while (operation.progress < 0.9f || state != UITransitionState.Opaque)
			{
				yield return null;
			}
			operation.allowSceneActivation = true;
			while (!operation.isDone)
			{

				yield return null;
			}

			state = UITransitionState.FadeOut;
			CallStateChanged();
		}

		IEnumerator LoadSceneAdditive()
		{
			operation = SceneManager.LoadSceneAsync(targetScene, LoadSceneMode.Additive);
			operation.allowSceneActivation = false;
			while (operation.progress < 0.9f || state != UITransitionState.Opaque)
			{
				yield return null;
			}
			operation.allowSceneActivation = true;
			while (!operation.isDone)
			{

				yield return null;
			}

			state = UITransitionState.FadeOut;
			CallStateChanged();
		}

		IEnumerator LoadScene()
		{
			operation = SceneManager.LoadSceneAsync(targetScene);
			operation.allowSceneActivation = false;
			// Progress stops at 0.9 while activation is held back, so the loop waits until the
			// load is ready and the screen is covered.
			while (operation.progress < 0.9f || state != UITransitionState.Opaque)
			{
				yield return null;
			}
			operation.allowSceneActivation = true;
			while (!operation.isDone)
			{

				yield return null;
			}

			// Fading out begins only after the new scene is fully active.
			state = UITransitionState.FadeOut;
			CallStateChanged();
		}

		void OnGUI()
		{
			DrawTexture();
		}

		void CallStateChanged()
		{
			if(StateChanged != null) StateChanged(UIScene.current, state);
		}

		void Update()
		{
			// The state machine moves None → FadeIn → Opaque (set once alpha reaches 1) → FadeOut
			// (set by the load coroutine) → Transparent → Changed, and at Changed the object
			// destroys its fade texture and itself.
			if (state == UITransitionState.None)
			{
				state = UITransitionState.FadeIn;
				CallStateChanged();
				StartCoroutine(additive ? LoadSceneAdditive() : LoadScene());
			}
			else if (state == UITransitionState.FadeIn)
			{
				alpha += fadeSpeed * Time.deltaTime;
				if (alpha >= 1.0f)
				{
					alpha = 1.0f;
					state = UITransitionState.Opaque;
					CallStateChanged();
				}
			}
			else if (state == UITransitionState.FadeOut)
			{
				alpha -= fadeSpeed * Time.deltaTime;
				if (alpha <= 0.0f)
				{
					alpha = 0.0f;
					state = UITransitionState.Transparent;
					CallStateChanged();
				}
			}
			else if (state == UITransitionState.Transparent)
			{
				state = UITransitionState.Changed;
				CallStateChanged();
			}
			else if (state == UITransitionState.Changed)
			{
				Instance = null;
				UnityEngine.Object.Destroy(fadeTexture);
				UnityEngine.Object.Destroy(gameObject);
			}
		}
	}
}
