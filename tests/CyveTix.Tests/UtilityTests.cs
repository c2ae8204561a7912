/*
 * Exercises the score counter and the haptic settings through their static entry points. The score
 * tests add points, step the rolling display with Update, and check the shown digits, the
 * submitted total and the best-score records. The haptic tests read Player.VibratorCalls to see
 * which requests reach the device, and they cycle the option list.
 */
using System;
using CyveTix.Game.Utility;
using UnityEngine;
using Xunit;
using static CyveTix.Game.Utility.GameScoreUtility;
using H = CyveTix.Game.Utility.HapticFeedback;
using L = CyveTix.Game.Utility.HapticFeedbackLevel;
using T = CyveTix.Game.Utility.HapticFeedbackType;

namespace CyveTix.Tests
{
    public class UtilityTests : EngineTest
    {
        [Fact]
        public void ScoreAddRollSubmitAndBest()
        {
            Init(4);
            Add(120, "coin");
            Add(5, "coin");
            Add(3);
            // The 128 added points appear only on the sixth plain update, and then only partway as
            // 0111; seven Update(true) steps finish the roll to 0128.
            for (int i = 0; i < 5; i++) Update();
            Assert.Equal("0000", GetString());
            Update();
            Assert.Equal("0111", GetString());
            for (int i = 0; i < 7; i++) Update(true);
            Assert.Equal("0128", GetString());
            var c = GetGameScore("coin");
            Assert.Equal((2, 125), (c.Count, c.Score));
            Assert.Null(GetGameScore("gem"));
            Bonus = 10;
            UpdateBestScores();
            int sent = 0;
            // Submit hands over Score plus Bonus, 128 + 10 = 138, while Score itself stays 128.
            Submit(s => sent = s);
            Assert.Equal((128, 138), (Score, sent));
            Assert.Equal((138, 138, Date), (TodayBest, AlltimeBest, TodayBestDate));
        }

        [Fact]
        public void BestScoresKeepHigherTodayUntilNewDay()
        {
            Init(3); Add(300); UpdateBestScores();
            Init(3); Add(100); UpdateBestScores();
            Assert.Equal((300, 300), (TodayBest, AlltimeBest));
            // Backdating the stored day makes the next update replace today's best with the
            // current 100, even though it is lower, while the all-time 300 stays.
            TodayBestDate = Date - 1;
            UpdateBestScores();
            Assert.Equal((100, 300, Date), (TodayBest, AlltimeBest, TodayBestDate));
        }

        [Fact]
        public void DigitsDropHighPlacesAndWrapUpward()
        {
            // Starting at 120 and adding 128 gives 248, which two digits show as 28.
            Init(2, 120);
            Add(128);
            for (int i = 0; i < 8; i++) Update();
            Assert.Equal("28", GetString());
            // Going down to 242, the ones digit rolls forward through 8, 9, 0, 1, 2 instead of
            // back, so 21 shows after three updates and 22 after the fourth.
            Add(-6);
            for (int i = 0; i < 3; i++) Update();
            Assert.Equal("21", GetString());
            Update();
            Assert.Equal("22", GetString());
        }

        static readonly HapticOption[] Options = { new() { name = "Off" }, new() { name = "Soft", value = L.Light }, new() { name = "Strong", value = L.Heavy } };

        [Fact]
        public void HapticOneShotsOnPhone()
        {
            var h = H.Instance;
            H.UseHapticFeedback = true;
            H.InitOptions(Options);
            foreach (T t in Enum.GetValues<T>()) h.vibrate(t, L.Heavy);
            h.cancel();
            // Each feedback type maps to its own one-shot duration and amplitude, and cancel is
            // passed through as well.
            Assert.Equal(new[] { "vibrate(createOneShot(50, -1))", "vibrate(createOneShot(75, 100))", "vibrate(createOneShot(100, 150))", "cancel()" }, Player.VibratorCalls);
            var phone = h.vibrator;
            // Cancelling with no vibrator must not throw, and the device is restored afterwards.
            h.vibrator = null;
            h.cancel();
            h.vibrator = phone;
        }

        [Fact]
        public void HapticSilentForOtherLevelOrWhenOff()
        {
            var h = H.Instance;
            H.UseHapticFeedback = true;
            H.HapticLevel = L.Light;
            // With the level set to Light, only a request whose mask includes Light reaches the
            // device.
            h.vibrate(T.HEAVY, L.Medium | L.Heavy);
            h.vibrate(T.LIGHT, L.Light | L.Medium);
            // Once feedback is off, vibrate requests are dropped, but cancel is still recorded.
            H.UseHapticFeedback = false;
            h.vibrate(T.LIGHT);
            h.vibrate(T.LIGHT, L.Light);
            h.cancel();
            Assert.Equal(new[] { "vibrate(createOneShot(50, -1))", "cancel()" }, Player.VibratorCalls);
        }

        [Fact]
        public void HapticOptionsCycleSaveAndFallBack()
        {
            var h = H.Instance;
            H.InitOptions(Options);
            Assert.Equal("Strong", H.CurrOption.name);
            H.NextOption();
            Assert.Equal(L.None, H.HapticLevel);
            H.PrevOption();
            H.SetOption(1);
            H.SetOption(5);
            Assert.Equal("Soft", H.CurrOption.name);
            Assert.Equal(L.Heavy, H.HapticLevel);
            H.UseHapticFeedback = true;
            h.vibrate(T.LIGHT, L.Heavy);
            Assert.Empty(Player.VibratorCalls);
            H.HapticLevel = L.Medium;
            // No option holds Medium, so initialization falls back to the first entry, Off.
            H.InitOptions(Options);
            Assert.Equal("Off", H.CurrOption.name);
        }
    }
}
