/*
 * Checks how UIElementList finds and creates prefabs from a list asset registered under the name
 * UIElementList, and how UISceneManager runs its elements. The List helper writes the private
 * element list by reflection before registering it, so lookups see exactly the prefabs passed in.
 * Loader keeps the callback handed to Execute, so each test decides when an element reports that
 * it has finished.
 */
using System.Collections.Generic;
using System.Reflection;
using CyveTix.Game.UI;
using UnityEngine;
using UnityEngine.Events;
using Xunit;

namespace CyveTix.Tests
{
    public class ElementTests : EngineTest
    {
        class Popup : UIElement { }
        class BigPopup : Popup { }
        class Loader : UIElement
        {
            public UnityAction done;
            public bool early;
            /// <summary>
            /// True only if Execute had already stored the callback when an Update ran, so false
            /// after a frame means execution came after that frame's Updates.
            /// </summary>
            void Update() => early |= done != null;
            public override void Execute(UnityAction action) => done = action;
        }

        static void List(params UIElement[] e)
        {
            var l = ScriptableObject.CreateInstance<UIElementList>();
            typeof(UIElementList).GetField("mElements", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(l, new List<UIElement>(e));
            Player.RegisterResource("UIElementList", l);
        }

        [Fact]
        public void ElementListFindsAndCreatesListedPrefabs()
        {
            var p = Make<Popup>();
            List(p);
            Assert.Same(p, UIElementList.FindElement<Popup>());
            Assert.NotSame(p, UIElementList.CreateElement<Popup>());
            Assert.Null(UIElementList.CreateElement<Loader>());
        }

        [Fact]
        public void ElementListLoadsOnceThereAndMatchesExactTypeOnly()
        {
            Assert.Null(UIElementList.Elements);
            List(Make<BigPopup>());
            // Lookup needs the exact type: a BigPopup prefab does not satisfy a request for its
            // base type Popup.
            Assert.Null(UIElementList.FindElement<Popup>());
            Assert.Null(UIElementList.CreateElement<Popup>());
            Assert.IsType<BigPopup>(UIElementList.CreateElement<BigPopup>());
        }

        [Fact]
        public void SceneManagerExecutesElementsAtFirstFrameEnd()
        {
            var a = Make<Loader>();
            var b = Make<Loader>();
            var m = Make<UISceneManager>();
            m.uiElements.AddRange(new[] { a, b });
            Player.Frame(0.02f);
            Assert.False(a.early || b.early);
            a.done();
            // Initialized waits for the callback of every element; one finished element out of two
            // is not enough.
            Assert.False(m.Initialized);
            b.done();
            Assert.True(m.Initialized);
        }
    }
}
