/*
 * Exercises GameData key lookup and conversion, mode queries, deep copy, statistic linking on
 * Init, and saving statistics as JSON to a per-game file. The constructor registers a
 * GameStatistics asset that Init and saving consult. It also gives each instance a fresh
 * Guid-based id, so every test writes its own file, which Dispose removes. Statistics live on
 * three levels, mode, game and the shared GameSystem, and Find reaches all three.
 */
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using CyveTix.Game.Data;
using UnityEngine;
using Xunit;

namespace CyveTix.Tests
{
    public class GameDataTests : EngineTest, IDisposable
    {
        readonly GameSystem sys = new() { Statistics = { S("total"), S("sys") } };
        readonly GameData game;
        /// <summary>
        /// The tests expect SaveStatistics to write here, so the name is built from the game id;
        /// File.Delete in Dispose does not throw when no file was written.
        /// </summary>
        string Path_ => Path.Combine(Application.persistentDataPath, "GameStats_" + game.Id + ".json");

        static StatisticsValue S(string id, double v = 0) => new() { Id = id, Values = new[] { v, v, v, v, v } };
        static GameMode M(string id, string name) => new() { Id = id, Name = name, Statistics = { S("played") } };
        static KeyValuePair K(string k, string v) => new() { Key = k, Value = v };

        public GameDataTests()
        {
            var st = ScriptableObject.CreateInstance<GameStatistics>();
            // Only best and played are plain entries: total is grouped under played and avg uses
            // the Sum calculation, and both behave differently on Init and on save below.
            st.data.AddRange(new StatisticsData[] { new() { Id = "best" }, new() { Id = "played" },
                new() { Id = "total", GroupId = "played" }, new() { Id = "avg", CalculationType = StatisticsCalculationType.Sum } });
            Player.RegisterResource("GameStatistics", st);
            game = new GameData { Id = "T" + Guid.NewGuid().ToString("N"), Name = "Quiz", System = sys,
                Keys = { K("lives", "3"), K("big", "5000000000"), K("f", "1.5"), K("on", "True"), K("bad", "x") },
                Statistics = { S("best"), S("total"), S("avg") }, Modes = { M("m1", "Easy"), M("m2", "Hard") } };
        }

        public void Dispose() => File.Delete(Path_);

        /// <summary>
        /// Overwrites every game and mode statistic but not the GameSystem ones, so values read
        /// back from the file can be told apart from values in memory.
        /// </summary>
        void Set(double v)
        {
            foreach (var sv in game.Statistics.Concat(game.Modes.SelectMany(m => m.Statistics))) sv.Values = new[] { v, v, v, v, v };
        }

        [Fact]
        public void KeysReadAndConvert()
        {
            var c = CultureInfo.CurrentCulture;
            // This culture uses a comma as decimal separator; ToFloat still reading 1.5 shows that
            // parsing ignores the current culture, and the finally block restores it for later
            // tests.
            CultureInfo.CurrentCulture = new CultureInfo("de-DE");
            try
            {
                Assert.True(game.HasKey("lives"));
                Assert.Equal("3", game["lives"]);
                Assert.Equal(3, game.ToInt("lives"));
                Assert.Equal(5000000000L, game.ToLong("big"));
                Assert.Equal(1.5f, game.ToFloat("f"));
                Assert.True(game.ToBoolean("on"));
            }
            finally { CultureInfo.CurrentCulture = c; }
            var keys = ScriptableObject.CreateInstance<GameKeys>();
            Player.RegisterResource("GameKeys", keys);
            Assert.Same(keys, GameKeys.Keys);
        }

        [Fact]
        public void MissingKeysGiveDefaultsAndBadValuesThrow()
        {
            // Missing, null and empty keys read as empty text, zero or false, while a present key
            // with text that cannot be parsed throws FormatException.
            Assert.False(game.HasKey("none") || game.HasKey(null) || game.HasKey(""));
            Assert.Equal("", game["none"]);
            Assert.Equal("", game[null]);
            Assert.Equal(0, game.ToInt("none"));
            Assert.Equal(0L, game.ToLong("none"));
            Assert.Equal(0f, game.ToFloat("none"));
            Assert.False(game.ToBoolean("none"));
            foreach (Action a in new Action[] { () => game.ToInt("bad"), () => game.ToLong("bad"), () => game.ToFloat("bad"), () => game.ToBoolean("bad") })
                Assert.Throws<FormatException>(a);
            Assert.Null(GameKeys.Keys);
        }

        [Fact]
        public void ModesAndDuplicate()
        {
            Assert.Equal(new[] { "m1", "m2" }, game.ModeIds);
            Assert.Equal(new[] { "Easy", "Hard" }, game.GetModeNames());
            Assert.Same(game.Modes[1], game.GetModeWithIndex(1));
            Assert.Null(game.GetModeWithIndex(2));
            Assert.Null(game.GetModeWithIndex(-1));
            Assert.Same(game.Modes[1], game.GetModeWithName("hard", StringComparison.OrdinalIgnoreCase));
            // Name matching defaults to a case-sensitive comparison, so hard only finds Hard when
            // a case-insensitive comparison is passed.
            Assert.Null(game.GetModeWithName("hard"));
            Assert.Same(game.Modes[0], game.GetModeWithId("m1"));
            Assert.Null(game.GetModeWithId("Easy"));
            Assert.Equal(new[] { game.Modes[1] }, game.FindModes(m => m.Name.StartsWith("H")));

            Set(2);
            string json = game.ToJsonString();
            // Duplicate makes a deep copy: after the copy's key and statistic arrays are edited,
            // the original's JSON and key are unchanged and its modes are separate objects.
            GameData d = GameData.Duplicate(game);
            Assert.Equal(json, d.ToJsonString());
            Assert.Equal(new[] { "m1", "m2" }, d.ModeIds);
            Assert.Equal(("Quiz", "3"), (d.Name, d["lives"]));
            d.Keys[0].Value = "0";
            d.Statistics[0].Values[0] = d.Modes[0].Statistics[0].Values[0] = 9;
            Assert.Equal(json, game.ToJsonString());
            Assert.Equal("3", game["lives"]);
            Assert.NotSame(game.Modes[1], d.Modes[1]);
        }

        [Fact]
        public void InitLinksStatisticsAndFindWalksUp()
        {
            game.Init();
            GameMode easy = game.Modes[0];
            StatisticsValue total = game.Statistics[1], played = easy.Statistics[0];
            // Init makes the grouped total the parent of each mode's played statistic, in mode
            // order, and sets every Owner.
            Assert.Equal(new[] { played, game.Modes[1].Statistics[0] }, total.Childs);
            Assert.Same(total, played.Parent);
            Assert.Empty(game.Statistics[0].Childs);
            Assert.Same(game, easy.Game);
            Assert.Same(easy, played.Owner);
            Assert.Same(game, total.Owner);
            // Find walks up from the mode: played is local, total comes from the game, sys from
            // the GameSystem, and an unknown id gives null.
            Assert.Same(played, easy.Find("played"));
            Assert.Same(total, easy.Find("total"));
            Assert.Same(sys.Statistics[1], easy.Find("sys"));
            Assert.Null(easy.Find("none"));
        }

        [Fact]
        public void InitTwiceLinksOnceAndWithoutAssetNothingLinksOrSaves()
        {
            game.Init();
            game.Init();
            // A second Init leaves two children, not four, so linking does not repeat.
            Assert.Equal(2, game.Statistics[1].Childs.Count);
            Player.Reset();
            // With no GameStatistics asset after the reset, Init drops the links and no statistic
            // is written; in the JSON, modes are keyed by Name.
            game.Init();
            Assert.Empty(game.Statistics[1].Childs);
            Assert.Equal("{\"modes\":{\"Easy\":{\"values\":{}},\"Hard\":{\"values\":{}}},\"values\":{}}", game.ToJsonString());
        }

        [Fact]
        public void SaveLoadAndDeleteStatisticsFile()
        {
            game.Init();
            Assert.False(game.HasStatistics());
            Set(123456.25);
            game.SaveStatistics();
            Set(1);
            // The second save replaces the first, so the file holds only the last JSON plus a
            // newline.
            game.SaveStatistics();
            string text = File.ReadAllText(Path_);
            Assert.Equal(game.ToJsonString() + Environment.NewLine, text);
            // The grouped total and the Sum-type avg are left out of the file, so loading leaves
            // total at its in-memory 9.
            Assert.DoesNotContain("total", text);
            Assert.DoesNotContain("avg", text);
            Set(9);
            game.LoadStatistics();
            Assert.Equal(new double[] { 1, 1, 1, 1, 1 }, game.Statistics[0].Values);
            Assert.Equal(new double[] { 1, 1, 1, 1, 1 }, game.Modes[1].Statistics[0].Values);
            Assert.Equal(9, game.Statistics[1].Values[0]);
            Assert.True(game.HasStatistics());
            game.DeleteStatistics();
            Assert.False(game.HasStatistics() || File.Exists(Path_));
        }

        [Fact]
        public void LoadWithoutFileIsOnlyLogged()
        {
            var o = Console.Out;
            var w = new StringWriter();
            Console.SetOut(w);
            try { game.LoadStatistics(); game.DeleteStatistics(); }
            finally { Console.SetOut(o); }
            Assert.Contains("LoadStatistics() - failed", w.ToString());
            // With no file, loading only writes a failure line to the console and keeps the
            // values; deleting a missing file does not throw.
            Assert.Equal(0, game.Statistics[0].Values[0]);
        }
    }
}
