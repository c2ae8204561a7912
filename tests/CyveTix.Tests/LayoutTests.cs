/*
 * Checks layout components on RectTransforms: world scaling of a board from a canvas rect, auto
 * sizing from child layout elements, safe-area anchors, size-change notices to a parent, and small
 * per-frame UI effects. Several components are built on inactive objects and switched on only
 * after their fields are set, so the code that runs on activation already sees those fields.
 */
using System;
using System.IO;
using CyveTix.Game.UI;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace CyveTix.Tests
{
    public class LayoutTests : EngineTest
    {
        class Panel : MonoBehaviour, IRectTransformUpdate
        {
            /// <summary>
            /// Counts UpdateTransform calls, so the tests can see how often a size change reaches
            /// the parent.
            /// </summary>
            public int n;
            public void UpdateTransform() => n++;
        }

        static RectTransform Rect(float w, float h)
        {
            var r = (RectTransform)Make<Image>().transform;
            r.sizeDelta = new Vector2(w, h);
            return r;
        }

        static UIRectToWorldScale Board(float w, float h)
        {
            var s = Make<CanvasScaler>();
            s.referenceResolution = new Vector2(1080, 1920);
            s.matchWidthOrHeight = .5f;
            var c = s.gameObject.AddComponent<Canvas>();
            c.worldCamera = Make<Camera>();
            c.worldCamera.orthographicSize = 4;
            var go = new GameObject("Board");
            // Kept inactive until canvas and rect are assigned, so both are in place before the
            // component is enabled.
            go.SetActive(false);
            var b = go.AddComponent<UIRectToWorldScale>();
            b.canvas = c;
            b.rectTransform = Rect(w, h);
            b.rectTransform.position = new Vector3(3, 4, 0);
            go.SetActive(true);
            return b;
        }

        [Fact]
        public void RectToWorldScale()
        {
            var b = Board(375, 0);
            bool done = false;
            // The callback runs only after a frame, and the result is a uniform scale of 2 with
            // the board moved to the rect's world position.
            b.Initialize(() => done = true);
            Assert.False(done);
            Player.Frame(.1f);
            Assert.True(done);
            Assert.Equal(new Vector3(2, 2, 2), b.transform.localScale);
            Assert.Equal(new Vector3(3, 4, 0), b.transform.position);
        }

        [Fact]
        public void RectToWorldScaleByHeightInWorldUnits()
        {
            var b = Board(0, 1500);
            b.match = UIRectToWorldScale.Match.Height;
            b.WorldUnits = 4;
            b.Execute(() => { });
            Player.Frame(.1f);
            // When matching by height with 4 world units, a rect 1500 high gives a scale of 2.
            Assert.Equal(2, b.Scale);
        }

        [Fact]
        public void AutoSizeSumsChildren()
        {
            var list = new GameObject("List", typeof(RectTransform));
            foreach (int h in new[] { 100, 150 })
            {
                var e = Make<LayoutElement>();
                e.preferredWidth = h / 2;
                e.preferredHeight = h;
                e.transform.SetParent(list.transform);
            }
            Rect(9, 9).SetParent(list.transform);
            list.AddComponent<UIRectTransformAutoSize>();
            // Width and height are the sums of the children's preferred sizes, 50 + 75 and 100 +
            // 150, and are set as soon as the component is added; the 9 by 9 child without a
            // LayoutElement adds nothing.
            Assert.Equal(new Vector2(125, 250), ((RectTransform)list.transform).sizeDelta);
        }

        [Fact]
        public void AutoSizeKeepsFixedWidthUnlessNoLayoutChild()
        {
            RectTransform Sized(bool child)
            {
                var r = Rect(300, 10);
                r.gameObject.SetActive(false);
                if (child) { var e = Make<LayoutElement>(); e.preferredHeight = 40; e.transform.SetParent(r); }
                // Set before activation, so the fixed 300 width is kept while the height comes
                // from the child.
                r.gameObject.AddComponent<UIRectTransformAutoSize>().autoSizeWidth = false;
                r.gameObject.SetActive(true);
                return r;
            }
            Assert.Equal(new Vector2(300, 40), Sized(true).sizeDelta);
            // With no layout child the component sets both sides to zero, even with width sizing
            // turned off.
            Assert.Equal(Vector2.zero, Sized(false).sizeDelta);
        }

        [Fact]
        public void SafeAreaAnchors()
        {
            Player.SetSafeArea(new UnityEngine.Rect(96, 54, 1728, 1026));
            var r = (RectTransform)Make<UIRectTransformSafeArea>().transform;
            // Anchors are the safe area divided by the screen size; on a 1920 by 1080 screen,
            // 96/1920 and 54/1080 give .05, (96 + 1728)/1920 gives .95 and (54 + 1026)/1080 gives
            // 1.
            Assert.Equal(new Vector2(.05f, .05f), r.anchorMin);
            Assert.Equal(new Vector2(.95f, 1), r.anchorMax);
        }

        [Fact]
        public void SizeChangeUpdatesParent()
        {
            var p = Make<Panel>();
            var u = Make<UIRectTransformUpdate>();
            u.parent = p.gameObject;
            ((RectTransform)u.transform).sizeDelta = new Vector2(10, 20);
            Assert.Equal(1, p.n);
        }

        [Fact]
        public void SizeChangeFindsParentUpdaterEachTime()
        {
            var u = Make<UIRectTransformUpdate>();
            var r = (RectTransform)u.transform;
            r.sizeDelta = new Vector2(1, 1);
            u.parent = new GameObject("P");
            r.sizeDelta = new Vector2(2, 2);
            var p = u.parent.AddComponent<Panel>();
            r.sizeDelta = new Vector2(3, 3);
            // Changes made before the parent or its IRectTransformUpdate exist are dropped without
            // error, and the updater is looked up on each change, so the Panel added late still
            // gets the third change.
            Assert.Equal(1, p.n);
        }

        [Fact]
        public void ChildLayoutTakesContentHeight()
        {
            var c = Make<UIChildLayoutElement>();
            var e = c.gameObject.AddComponent<LayoutElement>();
            c.contentRect = Rect(0, 320);
            Player.Frame(.1f);
            // After a frame the LayoutElement takes the height of the content rect.
            Assert.Equal(320, e.preferredHeight);
        }

        [Fact]
        public void HorizontalFitterReadsCornersAfterFirstFrame()
        {
            var f = Make<UIHorizontalFitter>();
            f.View = Rect(200, 100);
            f.View.position = new Vector3(10, 20, 0);
            var o = Console.Out;
            var log = new StringWriter();
            Console.SetOut(log);
            Assert.False(f.Initialized);
            Player.Frame(.1f);
            Console.SetOut(o);
            Assert.True(f.Initialized);
            // A 200 by 100 rect centred at (10, 20) spans x -90 to 110 and y -30 to 70, and its
            // corners are logged bottom-left, top-left, top-right, bottom-right.
            Assert.Contains("corners: (-90.00, -30.00, 0.00)\ncorners: (-90.00, 70.00, 0.00)\ncorners: (110.00, 70.00, 0.00)\ncorners: (110.00, -30.00, 0.00)", log.ToString());
        }

        [Fact]
        public void RotationTurnsAboutZ()
        {
            var r = Make<UIElementRotation>();
            r.RotateSpeed = 90;
            Player.Run(1, .25f);
            // Four quarter-second frames at 90 degrees per second turn the object 90 degrees about
            // z.
            Assert.Equal(new Vector3(0, 0, 90), r.transform.eulerAngles);
        }

        [Fact]
        public void ImageBlinksAlongCurve()
        {
            var b = Make<UIImageBlink>();
            var i = b.gameObject.AddComponent<Image>();
            b.animation = AnimationCurve.Linear(0, 0, 1, 1);
            b.colors = new[] { Color.black, Color.white };
            b.speed = 2;
            Player.Frame(.375f);
            // The curve is sampled at time times speed: .375 × 2 = .75 gives grey .75, and .25 s
            // later .625 × 2 = 1.25 gives .25, so the position wraps past 1.
            Assert.Equal(new Color(.75f, .75f, .75f), i.color);
            Player.Frame(.25f);
            Assert.Equal(new Color(.25f, .25f, .25f), i.color);
        }

        [Fact]
        public void TextListByIndex()
        {
            var l = Make<UITextList>();
            l.textMeshes = new[] { Make<TextMeshProUGUI>(), Make<TextMeshProUGUI>() };
            l.SetText(1, "9");
            l.SetColor(1, Color.black);
            l.SetText(2, "x");
            l.SetColor(-1, Color.black);
            Assert.Equal("9", l.GetText(1));
            Assert.Equal(Color.black, l.GetColor(1));
            Assert.Equal("", l.GetText(2));
            Assert.Equal(Color.white, l.GetColor(-1));
            // Setting an out-of-range index does nothing; reading one gives empty text or white,
            // and an untouched text keeps white.
            Assert.Equal(Color.white, l.GetColor(0));
        }
    }
}
