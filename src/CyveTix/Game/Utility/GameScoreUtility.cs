/*
 * Keeps one running score behind static methods, stored both plainly and XORed with a constant
 * mask, plus per-id hit tallies and a Bonus that is added only when submitting or saving bests.
 * Add updates the totals and sets target digits; repeated Update calls step the displayed digits
 * toward them like an odometer, and GetString renders them. Init must run first to size the digit
 * arrays and reset state, and best scores persist through PlayerPrefs.
 */
using System;
using System.Collections.Generic;
using System.Text;
using UnityEngine;

namespace CyveTix.Game.Utility
{
    public class GameScoreUtility
    {
        private static GameScoreUtility instance = null; 
        private static GameScoreUtility Instance
        {
            get
            {
                if(instance == null) instance = new GameScoreUtility();
                return instance;
            }
        }

        private const int protect = 0x24829512;

        /// <summary>
        /// xsvalue is cuvalue XORed with protect; Submit and the best-score update read the score
        /// back from it, while the Score property returns cuvalue directly.
        /// </summary>
        int xsvalue, cuvalue;
        int count;
        int[] currnums, nextnums;
        int frequency;
        int updateCount = 0;

        public static int Bonus;

        private Dictionary<string, GameScore> gameScores = new Dictionary<string, GameScore>();

        public class GameScore
        {
            public int Count;
            public int Score;
        }

        public static int Score { get { return Instance.cuvalue; } }

        public static int TodayBest 
        { 
            get { return PlayerPrefs.GetInt("todayBest", 0); } 
            set { PlayerPrefs.SetInt("todayBest", value); } 
        }
        public static int TodayBestDate
        {
            get { return PlayerPrefs.GetInt("todayBestDate", 0); }
            set { PlayerPrefs.SetInt("todayBestDate", value); }
        }

        public static int Date { get { return DateTime.Now.DayOfYear; } }

        public static int AlltimeBest { get { return PlayerPrefs.GetInt("allTimeBest", 0); } private set { PlayerPrefs.SetInt("allTimeBest", value); } }

        private void _Init(int count, int frequency)
        {
            this.count = count;
            currnums = new int[count];
            nextnums = new int[count];
            // Turns frequency into a call interval: the default 10 gives 60/10 = 6, so digits step
            // every sixth Update call; values above 60 give 0, stepping on every call, and 0
            // throws DivideByZeroException.
            this.frequency = 60 / frequency;
            Reset();
        }


        public static void Init(int count, int frequency = 10)
        {
            Instance._Init(count, frequency);
        }

        private void UpdateNext()
        {
            int temp = cuvalue;
            for(int i=0; i<count; i++)
            {
                // Writes the lowest count decimal digits of cuvalue, most significant first: count
                // 4 and 1234 give [1,2,3,4]; digits beyond count are dropped, so 12345 also shows
                // 2345.
                nextnums[(count-1)-i] = temp % 10;
                temp = temp / 10;
            }
        }

        private void UpdateNumbers()
        {
            for(int i = 0;i < count;i++)
            {
                if(nextnums[i] != currnums[i])
                {
                    // Each differing digit advances one step and wraps, so an 8 heading for 2
                    // passes 9, 0 and 1 over four ticks.
                    currnums[i] = (currnums[i] + 1) % 10;
                }
            }
        }

        private string _ToString()
        {
            StringBuilder numbers = new StringBuilder(count);
            for(int i=0; i<count; i++)
            {
                numbers.Append(currnums[i]);
            }
            return numbers.ToString();
        }

        public void Reset()
        {
            gameScores.Clear();
            Bonus = 0;
            for(int i=0; i<count; i++)
            {
                currnums[i] = 0;
                nextnums[i] = 0;
            }
            // The masked form of zero, so decoding it gives 0.
            xsvalue = protect;
            cuvalue = 0;
        }

        public void _Add(int value, string id = "")
        {
            if (!string.IsNullOrEmpty(id)) {
                if (gameScores.ContainsKey(id)) {
                    gameScores[id].Count += 1;
                    gameScores[id].Score += value;
                }
                else {
                    gameScores.Add(id, new GameScore { Count = 1, Score = value });
                }
            }

            cuvalue += value;
            // Recomputed from cuvalue on every add; Bonus is never folded in here.
            xsvalue = cuvalue ^ protect;
            UpdateNext();
        }

        private void _UpdateBestScores() {
            int score = xsvalue ^ protect;
            score += Bonus;

            int date = Date;
            // Today's best is overwritten when the stored day-of-year differs, even by a lower
            // score, or when the score beats it.
            if (date != TodayBestDate || score > TodayBest)
            {
                TodayBest = score;
                TodayBestDate = date;
            }
            if (score > AlltimeBest) AlltimeBest = score;
        }

        public static void UpdateBestScores() {
            Instance._UpdateBestScores();
        }
        
        private void _Submit(GameScoreSubmit func)
        {
            func((xsvalue ^ protect) + Bonus);
        }

        private void _Update(bool force)
        {
            // update numbers frequency
            updateCount++;
            // force steps every differing digit once immediately, whatever the counter holds.
            if(updateCount >= frequency || force)
            {
                updateCount = 0;
                UpdateNumbers();
            }
        }



        public static void Submit(GameScoreSubmit func) { Instance._Submit(func); }

        public static void Update(bool force = false) { Instance._Update(force); }

        public static void Add(int value, string id = "") { Instance._Add(value, id); }

        public static string GetString() { return Instance._ToString(); }
        public static GameScore GetGameScore(string id) {
            // Returns the stored GameScore object itself, so changes to it alter the tally;
            // unknown ids give null.
            if (!Instance.gameScores.ContainsKey(id))
                return null;

            return Instance.gameScores[id];
        }
    }
}
