/*
 * Exercises the game's dialog group, cross-promotion panel, modal dialog and notification, driving
 * frames and key presses through Player and checking state, callbacks and logged text. The
 * constructor, run anew for each test, sends Console output to a StringWriter and sets up a
 * SoundPlayer, so sound lines can be compared as text. Helpers build a dialog group and fill a
 * promo panel. Ask and Note subclass UIModalDialog and UINotification to reach their protected
 * hooks.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using CyveTix.Game;
using CyveTix.Game.CrossPromotion;
using CyveTix.Game.UI;
using TMPro;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using Xunit;
using static CyveTix.Game.UI.UINotification;

namespace CyveTix.Tests
{
    public class DialogTests : EngineTest
    {
        readonly StringWriter log = new StringWriter();

        public DialogTests()
        {
            Console.SetOut(log);
            // The log checks expect "dialog" when a dialog shows and "button" on a button press,
            // both at volume 1.
            Make<SoundPlayer>().clips = new[] { new AudioClip { name = "dialog" }, new AudioClip { name = "button" } };
        }

        static UISimpleDialogGroup Group(params (string, UISimpleDialog)[] ds)
        {
            var go = new GameObject("Dialogs");
            go.SetActive(false);
            var g = go.AddComponent<UISimpleDialogGroup>();
            foreach (var (k, d) in ds) g.items.Add(new UISimpleDialogGroup.UIDialogItem { key = k, dialog = d });
            go.SetActive(true);
            return g;
        }

        /// <summary>
        /// Fills text, image and two sprites and registers the panel as "promo" in a new group; s
        /// lets tests check which sprite was chosen.
        /// </summary>
        static CrossPromoPanel Promo(CrossPromoPanel p, out Sprite[] s)
        {
            p.textButton = Make<TextMeshProUGUI>();
            p.image = Make<Image>();
            p.sprites = s = new[] { Sprite.Create(null, default, default, 1), Sprite.Create(null, default, default, 1) };
            Group(("promo", p));
            return p;
        }

        /// <summary>
        /// Sounds named open, click and close show up in the log; HideDialog destroys the
        /// GameObject so tests can check d == null.
        /// </summary>
        class Ask : UIModalDialog
        {
            public static Ask Open(UnityAction<int> cb)
            {
                var d = Make<Ask>();
                d.menuOpenSound = new AudioClip { name = "open" };
                d.menuButtonSound = new AudioClip { name = "click" };
                d.menuCloseSound = new AudioClip { name = "close" };
                d.callbackResponse = cb;
                d.Show();
                return d;
            }
            protected override void HideDialog() => Destroy(gameObject);
        }

        /// <summary>
        /// Reads the private m_BackButton by reflection; if that field is renamed, GetField returns
        /// null and GetValue throws.
        /// </summary>
        static UnityEventBase Back(UIModalDialog d) =>
            (UnityEventBase)typeof(UIModalDialog).GetField("m_BackButton", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(d);

        /// <summary>
        /// Takes positions from q in order, exposes the protected Delete as HideDone and counts
        /// callback runs in calls.
        /// </summary>
        class Note : UINotification
        {
            public Queue<NotifyPosition> q = new();
            public int calls;
            public void Post(float t) { NotifyTime = t; Callback = () => calls++; SetMessage(); }
            protected override bool HasMessage() => q.Count > 0;
            protected override void SetMessage() { NotifyPos = q.Dequeue(); Show(); }
            public void HideDone() => Delete();
        }

        [Fact]
        public void DialogGroupShowsHidesAndEscapes()
        {
            var a = Make<UISimpleDialog>();
            var b = Make<UISimpleDialog>();
            var g = Group(("a", a), ("b", b));
            Assert.False(a.IsActive || b.IsActive || g.IsActive);
            int n = 0, v = 9;
            g.Show("a", () => n++);
            Assert.True(g.IsActiveDialog("a") && g.IsActive);
            Assert.False(g.IsActiveDialog("b"));
            a.Hide();
            Assert.False(a.IsActive);
            Assert.Equal(1, n);
            g.Show("b", new Dictionary<string, object>(), x => v = x);
            Assert.True(b.IsActive);
            // Escape takes effect on the next Frame, closing the group without calling b's int
            // callback, so v stays 9.
            Player.PressKey(KeyCode.Escape);
            Player.Frame(0.02f);
            Assert.False(g.IsActive);
            Assert.Equal(9, v);
        }

        [Fact]
        public void DialogGroupUnknownKeyCallsBackAtOnceAndHideCallsTheLastCallback()
        {
            var a = Make<UISimpleDialog>();
            var g = Group(("a", a));
            int n = 0, v = 0;
            // Unknown keys answer at once: each Action callback runs (n ends at 2) and each int
            // callback gets -1 (v ends at -2).
            g.Show("x", () => n++);
            g.Show("x", null, () => n++);
            g.Show("x", i => v += i);
            g.Show("x", null, i => v += i);
            Assert.Equal((2, -2), (n, v));
            Assert.False(g.IsActiveDialog("x"));
            g.Show("a", () => n++);
            // The second Show replaces the first callback: after Hide, n stays 2 and the int
            // callback sets v to 0.
            g.Show("a", i => v = i);
            a.Hide();
            Assert.Equal((2, 0), (n, v));
        }

        [Fact]
        public void CrossPromoPanelShowsClosesAndDownloads()
        {
            var p = Promo(Make<CrossPromoPanel>(), out var s);
            Assert.Same(p, CrossPromoPanel.Instance);
            Assert.False(p.IsActive);
            UISimpleDialogGroup.Instance.Show("promo", new Dictionary<string, object> { ["text"] = "Get it", ["image"] = 1 }, () => { });
            Assert.True(p.IsActive);
            Assert.Equal("Get it", p.textButton.text);
            Assert.Same(s[1], p.image.sprite);
            p.DownloadGame();
            Assert.False(p.IsActive);
            // Order expected: dialog sound on Show, button sound on DownloadGame, then the store
            // line.
            Assert.Equal("Sound: dialog at volume 1\nSound: button at volume 1\nCrossPromo: ad store requested\n", log.ToString());
        }

        [Fact]
        public void CrossPromoDefaultTextSpriteIndexAndAnimations()
        {
            Promo(new GameObject("P", typeof(Animator), typeof(CrossPromoPanel)).GetComponent<CrossPromoPanel>(), out var s);
            var p = CrossPromoPanel.Instance;
            // A string "0" still picks s[0]; with no "text" entry the label is "play now".
            var d = new Dictionary<string, object> { ["image"] = "0" };
            p.Show(d, () => { });
            Assert.Equal("play now", p.textButton.text);
            Assert.Same(s[0], p.image.sprite);
            d["image"] = 2;
            p.Show(d, () => { });
            Assert.Same(s[0], p.image.sprite);
            var an = p.GetComponent<Animator>();
            Assert.True(an.GetCurrentAnimatorStateInfo(0).IsName("ShowPausePanel"));
            // Close only switches the Animator to HidePausePanel; the panel still reports active.
            p.Close();
            Assert.True(p.IsActive && an.GetCurrentAnimatorStateInfo(0).IsName("HidePausePanel"));
        }

        [Fact]
        public void ModalDialogOpensEscapesAndResponds()
        {
            int r = 5;
            var d = Ask.Open(x => r = x);
            // A persistent listener like one set in the Inspector; Escape must invoke it, giving r
            // = 1 and the click sound.
            Player.AddPersistentListener(Back(d), () => d.SendResponse(1));
            Assert.True(UIModalDialog.IsOpen);
            Player.PressKey(KeyCode.Escape);
            Player.Frame(0.02f);
            Assert.True(d == null);
            Assert.False(UIModalDialog.IsOpen);
            Assert.Equal(1, r);
            Assert.Equal("Sound: open at volume 1\nSound: click at volume 1\nSound: close at volume 1\n", log.ToString());
        }

        [Fact]
        public void ModalDialogIgnoresRuntimeBackListenersAndLaterResponses()
        {
            int r = 5;
            var d = Ask.Open(x => r = x);
            ((UnityEvent)Back(d)).AddListener(() => d.SendResponse(1));
            Player.PressKey(KeyCode.Escape);
            Player.Frame(0.02f);
            Assert.True(d != null);
            // The first response wins: r becomes 2, SendResponse(3) is ignored and no click is
            // logged.
            d.SendResponseNoSound(2);
            d.SendResponse(3);
            Player.Frame(0.02f);
            Assert.Equal(2, r);
            Assert.DoesNotContain("click", log.ToString());
            // Destroying an open dialog directly is expected to answer -1 and clear IsOpen.
            UnityEngine.Object.Destroy(Ask.Open(x => r = x).gameObject);
            Player.Frame(0.02f);
            Assert.Equal(-1, r);
            Assert.False(UIModalDialog.IsOpen);
        }

        [Fact]
        public void NotificationShowsHidesAndDeletes()
        {
            var go = new GameObject("Note", typeof(RectTransform));
            var an = new GameObject("Panel", typeof(Animator)).GetComponent<Animator>();
            an.transform.SetParent(go.transform);
            var n = go.AddComponent<Note>();
            n.q = new(new[] { NotifyPosition.Top, NotifyPosition.Center, NotifyPosition.Bottom });
            // Top shows as Position 1; with NotifyTime 2, Visible still holds at 2.4 s and is gone
            // by 2.6 s.
            n.Post(2);
            Assert.Equal(1, an.GetInteger("Position"));
            Player.Run(2.4f);
            Assert.True(an.GetBool("Visible"));
            Player.Run(0.2f);
            Assert.False(an.GetBool("Visible"));
            // Each HideDone shows the next queued position (Center 2, Bottom 3), visible and in
            // the idle state.
            for (int i = 2; i < 4; i++)
            {
                n.HideDone();
                Player.Frame(0.02f);
                Assert.True(n != null && an.GetBool("Visible") && an.GetCurrentAnimatorStateInfo(0).IsName("NotifyPanel_Idle"));
                Assert.Equal(i, an.GetInteger("Position"));
            }
            n.HideDone();
            Player.Frame(0.02f);
            // With q empty, HideDone destroys the component; n == null holds through Unity's
            // overloaded equality, yet the object remains, so n.calls reads 3, one callback run
            // per message.
            Assert.True(n == null);
            Assert.Equal(3, n.calls);
        }
    }
}
