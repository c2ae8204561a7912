/*
 * Checks the deferred state switching of GameStateManager and the static
 * GameUIController.ModeChanged hook; Flow records both state callbacks so that their order and
 * count can be compared.
 */
using System.Collections.Generic;
using CyveTix.Game;
using Xunit;

namespace CyveTix.Tests
{
    public class GameFlowTests : EngineTest
    {
        class Flow : GameStateManager
        {
            public readonly List<string> log = new List<string>();
            public void Set(int state) => SetGameState(state);
            public void Wait(int state, float time) => WaitGameState(state, time);
            protected override void OnGameStateChanged(int state) => log.Add("changed " + state);
            protected override void OnGameState(int state) => log.Add("state " + state);
        }

        [Fact]
        public void GameStateSwitchesAtNextUpdate()
        {
            var flow = Make<Flow>();
            // SetGameState takes effect only at the next update, which calls OnGameStateChanged
            // and then OnGameState.
            flow.Set(2);
            Assert.Empty(flow.log);
            UnityEngine.Player.Frame(0.1f);
            Assert.Equal(new[] { "changed 2", "state 2" }, flow.log);

            flow.log.Clear();
            flow.Wait(2, 0.5f);
            // WaitGameState delays the switch: four 0.1 s frames stay short of 0.5 s, and two more
            // pass it so the change fires once.
            UnityEngine.Player.Run(0.4f, 0.1f);
            Assert.DoesNotContain("changed 2", flow.log);
            UnityEngine.Player.Run(0.2f, 0.1f);
            Assert.Single(flow.log, "changed 2");
        }

        [Fact]
        public void SettingTheSameStateDoesNotFireChanged()
        {
            var flow = Make<Flow>();
            flow.Set(0);
            // Setting the current state fires no change, but OnGameState runs once in each of the
            // three frames.
            UnityEngine.Player.Run(0.3f, 0.1f);
            Assert.Equal(new[] { "state 0", "state 0", "state 0" }, flow.log);
        }

        [Fact]
        public void ModeChangedOnAwakeAndEachSet()
        {
            var seen = new List<string>();
            GameUIController.ModeChanged = (prev, mode) => seen.Add(prev + ">" + mode);
            var ui = Make<GameUIController>();
            ui.Mode = GameUIController.GameMode.Playing;
            ui.Mode = GameUIController.GameMode.Playing;
            // Cleared because the hook is static and would keep collecting in other tests; it
            // fired on Awake and on every set, even one to the same mode.
            GameUIController.ModeChanged = null;

            Assert.Equal(new[] { "None>SceneLoaded", "SceneLoaded>Playing", "Playing>Playing" }, seen);
        }
    }
}
