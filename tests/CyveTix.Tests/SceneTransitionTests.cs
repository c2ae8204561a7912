/*
 * Checks UIScene switching through UISceneTransition, the scene history it keeps and the back-key
 * event, as well as UIManager's history and event listeners. The constructor registers factories
 * for three scenes and subscribes to the static StateChanged event, which logs each transition
 * state with its scene name. Each test unsubscribes, so later tests do not add to this log.
 */
using System.Collections.Generic;
using CyveTix.Game.UI;
using UnityEngine;
using Xunit;

namespace CyveTix.Tests
{
    public class SceneTransitionTests : EngineTest
    {
        readonly List<string> log = new List<string>();

        public SceneTransitionTests()
        {
            foreach (string scene in new[] { "Menu", "Game", "Overlay" })
            {
                string name = scene;
                Player.RegisterScene(name, () => new GameObject(name, typeof(CanvasGroup), typeof(UIScene)));
            }
            UISceneTransition.StateChanged += OnState;
        }

        void OnState(UIScene scene, UITransitionState state) => log.Add(state + ":" + (scene == null ? "" : scene.name));

        [Fact]
        public void SwitchSceneFadesLoadsRecordsHistoryAndGoesBack()
        {
            UIScene.LoadScene("Menu");
            Player.Run(1.5f);
            UIScene.GoBack();
            Player.Run(1.5f);
            UIScene menu = UIScene.current;
            Assert.Equal("Menu", UIScene.CurrentScene);
            menu.SwitchScene("Game");
            Player.Run(1.5f);
            UISceneTransition.StateChanged -= OnState;

            // Entries from index 5 belong to the switch to Game: FadeIn and Opaque are reported
            // with Menu, FadeOut and Transparent with Game, then Changed.
            Assert.Equal(new[] { "FadeIn:Menu", "Opaque:Menu", "FadeOut:Game", "Transparent:Game", "Changed:Game" }, log.GetRange(5, 5));
            Assert.Equal("Game", UIScene.CurrentScene);
            Assert.Equal("Menu", UIScene.PreviousScene);
            Assert.Equal("Menu", UIScene.LastScene);
            // A non-additive switch destroys the old scene, so Unity's overloaded == reports it as
            // null.
            Assert.True(menu == null);

            UIScene.GoBack();
            Player.Run(1.5f);
            Assert.Equal(("Menu", "Menu"), (UIScene.CurrentScene, UIScene.current.name));
        }

        [Fact]
        public void SwitchDuringTransitionIgnoredAdditiveKeepsSceneAndGoBackReturns()
        {
            UIScene.LoadScene("Menu");
            Player.Run(1.5f);
            UIScene.LoadScene("Game");
            // Issued while the Game transition is still running, so it is ignored and Game becomes
            // current.
            UIScene.LoadScene("Overlay");
            Player.Run(1.5f);
            Assert.Equal(("Game", "Menu"), (UIScene.CurrentScene, UIScene.PreviousScene));

            UIScene game = UIScene.current;
            UIScene.LoadSceneAdditive("Overlay");
            Player.Run(1.5f);
            // An additive load keeps the current scene alive and makes Overlay current.
            Assert.True(game != null);
            Assert.Equal("Overlay", UIScene.current.name);

            UIScene.GoBack();
            Player.Run(1.5f);
            UISceneTransition.StateChanged -= OnState;
            Assert.Equal(("Game", "Menu"), (UIScene.CurrentScene, UIScene.PreviousScene));
            // Going back from the overlay restores Game with Menu still previous, but the old Game
            // instance is gone, so the current Game is a new one.
            Assert.True(game == null);
        }

        [Fact]
        public void EscapeInvokesPersistentBackEventAndInteractableFollowsCanvasGroup()
        {
            UISceneTransition.StateChanged -= OnState;
            var scene = new GameObject("Scene", typeof(UIScene)).GetComponent<UIScene>();
            var back = (UnityEngine.Events.UnityEvent)typeof(UIScene).GetField("m_BackButton", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).GetValue(scene);
            int calls = 0;
            back.AddListener(() => calls++);
            Player.PressKey(KeyCode.Escape);
            Player.Frame(0.1f);
            // Escape leaves an event that has only runtime listeners alone; once it has a
            // persistent listener both run, 10 + 1 = 11.
            Assert.Equal(0, calls);

            Player.AddPersistentListener(back, () => calls += 10);
            Player.PressKey(KeyCode.Escape);
            Player.Frame(0.1f);
            Assert.Equal(11, calls);

            Assert.True(scene.Interactable);
            scene.Interactable = false;
            // Interactable writes through to the CanvasGroup, which is present although only
            // UIScene was added.
            Assert.False(scene.GetComponent<CanvasGroup>().interactable);
        }

        class Listener : UIEventListener
        {
            public readonly List<EventType> events = new List<EventType>();
            public void OnEvent(Event pEvent) => events.Add(pEvent.type);
        }

        [Fact]
        public void UIManagerHistoryAndNewestListener()
        {
            UISceneTransition.StateChanged -= OnState;
            UIManager ui = UIManager.Instance;
            // Adding B again cuts the history back to it, giving A, B; three removals empty it,
            // the third on a one-entry stack, and both names become empty.
            foreach (string scene in new[] { "A", "B", "C", "B" }) ui.AddScene(scene);
            Assert.Equal(("B", "A"), (ui.CurrentScene, ui.PreviousScene));
            ui.DelScene();
            ui.DelScene();
            ui.DelScene();
            Assert.Equal(("", ""), (ui.CurrentScene, ui.PreviousScene));

            var first = new Listener();
            var second = new Listener();
            ui.AddEventListener(first);
            ui.AddEventListener(second);
            Player.PressKey(KeyCode.Escape);
            Player.Frame(0.1f);
            ui.RemoveEventListener(second);
            Player.Frame(0.1f);
            // Only the newest listener gets events: second saw the Escape key-down and a repaint,
            // and after its removal first got the next repaint.
            Assert.Equal(new[] { EventType.KeyDown, EventType.Repaint }, second.events);
            Assert.Equal(new[] { EventType.Repaint }, first.events);

            UIScene.LoadSceneAdditive("Overlay");
            Player.Run(1.5f);
            UISceneTransition.UnloadScene();
            Player.Run(0.1f);
            // UnloadScene after an additive load leaves Overlay recorded as LastScene.
            Assert.Equal("Overlay", UIScene.LastScene);
        }
    }
}
