/*
 * A persistent singleton component that captures images from Camera.main. Pressing KeyCode in
 * Update schedules TakeScreenshot once after ShotDelay seconds, or every ShotRepeatTime seconds
 * when ShotCount is above 1. Each run waits for the end of the frame, picks the configured aspect
 * ratio closest to the camera's, and writes a PNG for each enabled resolution. Separately,
 * TakeThumbnail renders an image at half the screen size into ThumbnailSprite and keeps its PNG
 * bytes, which SaveThumbnail later writes to a file for a numbered slot.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using UnityEngine;

namespace CyveTix.Game.UI
{
	[Serializable]
	public class UISceneCamera : MonoBehaviour
	{
		[Serializable]
		public class AspectRatio
		{
			[SerializeField] public string Aspect;

			public float GetAspectRatio()
			{
				// For example, "16:9" gives 1.778; empty, malformed or zero parts give 0.
				string[] arr = string.IsNullOrEmpty(Aspect) ? new string[] { "0", "0" } : Aspect.Split(':');
				if (arr.Length == 2)
				{
					int w = 0, h = 0;
					if (int.TryParse(arr[0], out w) && int.TryParse(arr[1], out h) && w != 0 && h != 0) return ((float)w / h);
				}
				return 0.0f;
			}

			[SerializeField] public List<Resolution> Resolutions = new List<Resolution>();
		}

		public static bool IsValidAspectRatio(string aspect, int w, int h)
		{
			string[] arr = string.IsNullOrEmpty(aspect) ? new string[] { "0", "0" } : aspect.Split(':');
			if (arr.Length == 2)
			{
				int aw = 0, ah = 0;
				if (int.TryParse(arr[0], out aw) && int.TryParse(arr[1], out ah) && aw != 0 && ah != 0 && w != 0 && h != 0)
				{
					// The ratios are compared as truncated integers: for 1920x1080 and "16:9",
					// 1920000/16 = 120000 and 1080000/9 = 120000, so the result is true.
					return (w * 1000 / aw == h * 1000 / ah);
				}
			}
			return false;
		}

		public static int GetAspectRatioHeight(string aspect, int w)
		{
			string[] arr = string.IsNullOrEmpty(aspect) ? new string[] { "0", "0" } : aspect.Split(':');
			if (arr.Length == 2)
			{
				int aw = 0, ah = 0;
				if (int.TryParse(arr[0], out aw) && int.TryParse(arr[1], out ah) && aw != 0 && ah != 0 && w != 0)
				{
					// For example, w = 1280 and "16:9": 1280000/16 = 80000, times 9 = 720000,
					// divided by 1000 = 720.
					return w * 1000 / aw * ah / 1000;
				}
			}
			return 0;
		}

		[Serializable]
		public class Resolution
		{
			public bool Valid;
			public bool Enabled = true;
			public int Width = 640;
			public int Height = 480;
		}

		public static UISceneCamera Instance { get; private set; }

		public KeyCode KeyCode = KeyCode.S;
		public string Folder = "Assets/Screenshots";
		public string SaveName = "screenshot";
		public bool SaveNameResolution = true;
		public int ShotDelay = 0;
		public int ShotRepeatTime = 0;
		public int ShotCount = 0;
		private int shotCount = 0;
		private int nameCount = 0;
		private bool takingShots = false;

		public bool SaveNameCounter = false;
		public bool SaveNameDate = false;
		public bool SaveNameTime = false;

		[SerializeField] public List<AspectRatio> ResolutionList = new List<AspectRatio>();

		public Sprite ThumbnailSprite;

		private byte[] bytes = null;

		private AspectRatio FindBestAspectRatio(float aspect)
		{
			float diff = float.MaxValue;

			AspectRatio ar = null;
			// A list with no entries returns null; on a tie the earlier entry is kept; entries
			// that parse to 0 still compete, at a distance equal to the aspect.
			foreach (AspectRatio ratio in ResolutionList)
			{
				float a = Mathf.Abs(ratio.GetAspectRatio() - aspect);
				if (a < diff)
				{
					ar = ratio;
					diff = a;
				}
			}
			return ar;
		}
		//
		// MonoBehaviour methods
		//
		void Awake()
		{
			// The first instance survives scene loads, and any later one destroys its own
			// GameObject.
			if (Instance == null)
			{
				Instance = this;
				DontDestroyOnLoad(this.gameObject);
			}
			else Destroy(this.gameObject);
		}

		public static void TakeThumbnail()
		{
			// For example, a 1920x1080 screen gives a 960x540 thumbnail.
			if(Instance != null) Instance.TakeShot(Screen.width / 2, Screen.height / 2);
		}

		public static void SaveThumbnail(int slot)
		{
			if (Instance != null) Instance.SaveShot(slot);
		}

		void TakeShot(int resX, int resY)
		{
			StartCoroutine(CreateThumbnailSprite(resX, resY));
		}

		void TakeScreenshot()
		{
			CreateFolder();
			// In a burst, each call saves until shotCount reaches ShotCount; the next call stops
			// the repeat and clears takingShots.
			if (ShotCount > 1)
			{
				if (shotCount < ShotCount)
				{
					nameCount++; shotCount++;
					StartCoroutine(SaveScreenshot());
				}
				else
				{
					takingShots = false;
					CancelInvoke ("TakeScreenshot");
				}
			}
			else
			{
				takingShots = false;
				// nameCount is never reset, so the counter suffix keeps rising across bursts.
				nameCount++;
				StartCoroutine(SaveScreenshot());
			}
		}
		// Update is called once per frame
		void Update()
		{
			// takingShots makes key presses be ignored until the current run ends.
			if (Input.GetKeyDown(KeyCode) && !takingShots)
			{
				takingShots = true;
				shotCount = 0;
				if (ShotCount > 1) InvokeRepeating("TakeScreenshot", ShotDelay, ShotRepeatTime);
				else Invoke("TakeScreenshot", ShotDelay);
			}
		}

		public void CreateFolder()
		{
			if (!string.IsNullOrEmpty(Folder))
			{
				if (!Directory.Exists(Folder)) Directory.CreateDirectory(Folder);
			}
		}

		public string ScreenShotName(int width, int height)
		{
			string strDate = DateTime.Now.ToString("yyyy-MM-dd");
			string strTime = DateTime.Now.ToString("HH-mm-ss");

			// An empty Folder falls back to dataPath/screenshots. With the defaults, 640x480 and
			// the counter on, the name is "Assets/Screenshots/screenshot_640x480_001.png".
			string name = string.IsNullOrEmpty(Folder) ? System.IO.Path.Combine(Application.dataPath + "/screenshots", SaveName) : System.IO.Path.Combine(Folder, SaveName);

			if (SaveNameResolution) name += "_" + width + "x" + height;
			if (SaveNameCounter) name += "_" + nameCount.ToString("000");
			if (SaveNameDate) name += "_" + strDate;
			if (SaveNameTime) name += "_" + strTime;
			// Backslashes become forward slashes.
			return (name + ".png").Replace("\\", "/");
		}

		public static string SnapShotName(int slot)
		{
			return Application.persistentDataPath + "/snapshot_" + slot + ".png";
		}

		public void SaveShot(int slot)
		{
			// Nothing is written until a thumbnail has been captured.
			if (bytes != null && bytes.Length > 0)
			{
				File.WriteAllBytes(SnapShotName(slot), bytes);
			}
		}

		public Texture2D TakeScreenshot(int w, int h)
		{
			// Renders off-screen at w x h whatever the screen size is; the caller owns the
			// returned texture.
			RenderTexture rt = new RenderTexture(w, h, 24);
			Texture2D texture = new Texture2D(w, h, TextureFormat.RGB24, false);
			// Attach Rendere Texture to Camera
			Camera cam = Camera.main;
			cam.targetTexture = rt;
			cam.Render();
			// Read the Camera into a Texture
			RenderTexture.active = rt;
			texture.ReadPixels(new Rect(0, 0, cam.targetTexture.width, cam.targetTexture.height), 0, 0);
			texture.Apply();
			// Reset Camera
			RenderTexture.active = null;
			// Clearing targetTexture makes the camera render to the screen again.
			cam.targetTexture = null;
			Destroy(rt);
			// Return the Texture
			return texture;
		}

		IEnumerator SaveScreenshot()
		{
			Debug.Log("Screenshot");

			yield return new WaitForEndOfFrame();

			AspectRatio ar = FindBestAspectRatio(Camera.main.aspect);
			if (ar == null) yield break;
			for (int i = 0; i < ar.Resolutions.Count; i++)
			{
				if (ar.Resolutions[i].Enabled)
				{
					int w = ar.Resolutions[i].Width;
					int h = ar.Resolutions[i].Height;

					Texture2D image = TakeScreenshot(w, h);

					if (image != null)
					{
						byte[] data = image.EncodeToPNG();
						File.WriteAllBytes(ScreenShotName(w, h), data);
						// Each texture is destroyed once its PNG is written, so a burst does not
						// pile up textures.
						Texture2D.DestroyObject(image);
					}
				}
			}
		}

		IEnumerator CreateThumbnailSprite(int resX, int resY)
		{
			yield return new WaitForEndOfFrame();

			RenderTexture rt = new RenderTexture(resX, resY, 24);
			Texture2D texture = new Texture2D(resX, resY, TextureFormat.RGB24, false);
			// Attach Rendere Texture to Camera
			Camera cam = Camera.main;
			cam.targetTexture = rt;
			cam.Render();
			// Read the Camera into a Texture
			RenderTexture.active = rt;
			texture.ReadPixels(new Rect(0, 0, cam.targetTexture.width, cam.targetTexture.height), 0, 0);
			texture.Apply();
			// Reset Camera
			RenderTexture.active = null;
			cam.targetTexture = null;
			Destroy(rt);

			// Keeps the PNG bytes for a later SaveShot. The sprite uses 1 pixel per unit and a
			// centred pivot; the previous thumbnail's sprite and texture are destroyed first.
			bytes = texture.EncodeToPNG();
			if (ThumbnailSprite != null)
			{
				Destroy(ThumbnailSprite.texture);
				Destroy(ThumbnailSprite);
			}
			ThumbnailSprite = Sprite.Create(texture, new Rect(0.0f, 0.0f, texture.width, texture.height), new Vector2(0.5f, 0.5f), 1.0f);
		}
	}
}
