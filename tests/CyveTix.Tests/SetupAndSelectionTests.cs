/*
 * Checks that UIRectTransformSetup applies side offsets on enable and again on orientation
 * changes, reporting each change through a static event. Also checks that UIButtonSelected shows
 * its highlight images only on pointer entry or when selected on awake.
 */
using System.Collections.Generic;
using CyveTix.Game.UI;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Xunit;

namespace CyveTix.Tests
{
    public class SetupAndSelectionTests : EngineTest
    {
        [Fact]
        public void OrientationChangeSetsOffsets()
        {
            var seen = new List<ScreenOrientation>();
            OnOrientationChanged handler = o => seen.Add(o);
            UIRectTransformSetup.OrientationChanged += handler;
            var go = new GameObject("Panel", typeof(RectTransform));
            go.SetActive(false);
            var setup = go.AddComponent<UIRectTransformSetup>();
            (setup.LeftOffset, setup.RightOffset, setup.TopOffset, setup.BottomOffset) = (10, 20, 30, 40);
            go.SetActive(true);
            var rect = go.GetComponent<RectTransform>();
            // The offsets map as offsetMin = (left, bottom) and offsetMax = (-right, -top).
            Assert.Equal((new Vector2(10, 40), new Vector2(-20, -30)), (rect.offsetMin, rect.offsetMax));

            Screen.orientation = ScreenOrientation.LandscapeRight;
            Player.Run(0.2f, 0.05f);
            Screen.orientation = ScreenOrientation.Portrait;
            Player.Run(0.2f, 0.05f);
            UIRectTransformSetup.OrientationChanged -= handler;
            // After the portrait change the sides come out swapped, as (right, top) and (-left,
            // -bottom); the first event, LandscapeLeft, arrives before the orientation is set
            // here.
            Assert.Equal((new Vector2(20, 30), new Vector2(-10, -40)), (rect.offsetMin, rect.offsetMax));
            Assert.Equal(new[] { ScreenOrientation.LandscapeLeft, ScreenOrientation.LandscapeRight, ScreenOrientation.Portrait }, seen);
        }

        static UIButtonSelected Button(bool selectOnAwake)
        {
            var go = new GameObject("Button", typeof(RectTransform));
            // Built inactive, so SelectOnAwake and the image list are set before the component
            // wakes.
            go.SetActive(false);
            var button = go.AddComponent<UIButtonSelected>();
            button.SelectOnAwake = selectOnAwake;
            button.imageList = new[] { Make<Image>("Glow") };
            button.imageList[0].transform.SetParent(go.transform);
            go.SetActive(true);
            return button;
        }

        [Fact]
        public void HighlightsHiddenUntilPointerEntersUnlessSelectedOnAwake()
        {
            UIButtonSelected button = Button(false);
            Assert.False(button.imageList[0].gameObject.activeSelf);
            button.OnPointerEnter(new PointerEventData());
            Assert.True(button.imageList[0].gameObject.activeSelf);
            Assert.True(Button(true).imageList[0].gameObject.activeSelf);
        }
    }
}
