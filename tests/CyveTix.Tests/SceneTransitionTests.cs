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
        public void SwitchSceneFadesLoadsAndRecordsHistory()
        {
            UIScene.LoadScene("Menu");
            Player.Run(1.5f);
            UIScene menu = UIScene.current;
            menu.SwitchScene("Game");
            Player.Run(1.5f);
            UISceneTransition.StateChanged -= OnState;

            Assert.Equal(new[] { "FadeIn:Menu", "Opaque:Menu", "FadeOut:Game", "Transparent:Game", "Changed:Game" }, log.GetRange(5, 5));
            Assert.Equal("Game", UIScene.CurrentScene);
            Assert.Equal("Menu", UIScene.PreviousScene);
            Assert.Equal("Menu", UIScene.LastScene);
            Assert.True(menu == null);
        }
    }
}
