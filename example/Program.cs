// The start: plays the engine's part for two scenes built from the project's own scripts. Each
// line of standard input is a KeyCode name, pressed for one frame, or a scene name to load.
using System;
using System.Collections.Generic;
using System.IO;
using CyveTix.Game;
using CyveTix.Game.CrossPromotion;
using CyveTix.Game.UI;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

// Fixed frame length: Player.Frame always advances by one sixtieth of a second.
const float Step = 1 / 60f;
bool busy = false;
// Any reported state other than Changed counts as a transition in progress, so busy stays true
// from the first fade state until Changed arrives.
UISceneTransition.StateChanged += (scene, state) => busy = state != UITransitionState.Changed;

Player.RegisterScene("Menu", () =>
{
    // Components are added in the listed order, and a MonoBehaviour among them wakes as it is
    // added, before the next lines set its fields.
    var camera = new GameObject("Camera", typeof(Camera), typeof(UISceneCamera)).GetComponent<UISceneCamera>();
    camera.GetComponent<Camera>().backgroundColor = new Color(0.1f, 0.2f, 0.4f);
    camera.Folder = Path.Combine(Path.GetTempPath(), "CyveTix-screenshots");
    var ratio = new UISceneCamera.AspectRatio { Aspect = "16:9" };
    ratio.Resolutions.Add(new UISceneCamera.Resolution { Width = 1920, Height = 1080 });
    ratio.Resolutions.Add(new UISceneCamera.Resolution { Width = 1280, Height = 720 });
    camera.ResolutionList.Add(ratio);

    // The clip order fixes the indexes for SoundPlayer.PlaySound(int, float): 0 is switch, 1 is
    // dialog, 2 is button.
    new GameObject("Sound", typeof(AudioSource), typeof(SoundPlayer)).GetComponent<SoundPlayer>().clips =
        new[] { new AudioClip { name = "switch" }, new AudioClip { name = "dialog" }, new AudioClip { name = "button" } };

    var promo = new GameObject("Promo", typeof(RectTransform), typeof(CrossPromoPanel), typeof(TextMeshProUGUI), typeof(Image)).GetComponent<CrossPromoPanel>();
    promo.textButton = promo.GetComponent<TextMeshProUGUI>();
    promo.image = promo.GetComponent<Image>();
    promo.sprites = new[] { Sprite.Create(new Texture2D(1, 1, TextureFormat.ARGB32, false), new Rect(0, 0, 1, 1), new Vector2(0.5f, 0.5f), 1) };
    var dialogs = new GameObject("Dialogs", typeof(RectTransform));
    promo.transform.SetParent(dialogs.transform);
    // Deactivating first holds back the group's Awake and OnEnable, which AddComponent runs at
    // once on an active object, so they run at SetActive(true), after the promo entry is in items.
    dialogs.SetActive(false);
    var group = dialogs.AddComponent<UISimpleDialogGroup>();
    group.items.Add(new UISimpleDialogGroup.UIDialogItem { key = "promo", dialog = promo });
    dialogs.SetActive(true);

    new GameObject("Menu", typeof(RectTransform), typeof(CanvasGroup), typeof(UIScene));
    group.Show("promo", new Dictionary<string, object> { { "text", "play Tix Run" }, { "image", 0 } }, () => Debug.Log("Promo closed"));
});

Player.RegisterScene("Game", () =>
{
    var scene = new GameObject("Game", typeof(RectTransform), typeof(CanvasGroup), typeof(UIScene)).GetComponent<UIScene>();
    // m_BackButton is private, so reflection reads it; a missing field, or a field that is not a
    // UnityEventBase, throws here.
    var back = (UnityEngine.Events.UnityEventBase)typeof(UIScene).GetField("m_BackButton", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).GetValue(scene);
    Player.AddPersistentListener(back, UIScene.GoBack);
});

UIScene.LoadScene("Menu");
Settle();
string line;
while ((line = Console.ReadLine()) != null)
{
    line = line.Trim();
    if (line.Length == 0) continue;
    // Enum.TryParse also accepts numbers, so a line such as 27 is pressed as a key; names are
    // case-sensitive, so escape is loaded as a scene name.
    if (Enum.TryParse(line, out KeyCode key)) Player.PressKey(key);
    else UIScene.LoadScene(line);
    Settle();
}
Player.Quit();

// Runs frames until any transition has finished and removed itself.
void Settle()
{
    Player.Frame(Step);
    // This loop runs at least once, so each Settle steps at least three frames.
    do Player.Frame(Step); while (busy);
    Player.Frame(Step);
}
