/*
 * Each word is logged with its points and is also added, under a lock, to a running pair of totals
 * for its player, which the leaderboard reads back. Setup clears those totals and each hard
 * restart starts a new log, so the totals and the log begin empty together.
 */
using System;
using System.Collections.Generic;
using MILATOR.Response.Core;
using MILATOR.Wordwall.Core.Behaviours.Log.Data;
using MILATOR.Wordwall.Core.Behaviours.Log.SubmitInterfaces;

namespace MILATOR.Wordwall.Core.Behaviours.Log
{
    /// <summary>
    /// Logs the words pupils make from the letters, each with the points it scored. The
    /// leaderboard ranks the pupils by their points.
    /// </summary>
    class WordMakerLogBehaviour : LogBehaviour, IWordMakerSubmitInterface
    {
        /// <summary>
        /// Item1 is the player's total points and Item2 counts the words that scored 0 or less.
        /// Every read and write of the dictionary takes a lock on it.
        /// </summary>
        private readonly Dictionary<Player, Tuple<int, int>> pointsAndWords = new Dictionary<Player, Tuple<int, int>>();

        protected override PostHardRestartEnum InitializeMode
        {
            get { return PostHardRestartEnum.CreateNewLog; }
        }

        protected override void Setup()
        {
            LogData.Title = Game.ReadableName;
            LogData.MarkType = MarkTypeEnum.RawPoints;
            lock (pointsAndWords)
            {
                pointsAndWords.Clear();
            }
        }

        public void SubmitWordMakerAnswer(Player player, string answer, int numberOfPoints)
        {
            LogData.Add(new LogItem(player, null, numberOfPoints, answer));
            lock (pointsAndWords)
            {
                Tuple<int, int> totalsSoFar;
                if (!pointsAndWords.TryGetValue(player, out totalsSoFar))
                {
                    totalsSoFar = new Tuple<int, int>(0, 0);
                }
                // For a player at (5, 1), a 3-point word gives (8, 1) and a 0-point word gives (8,
                // 2). A negative score lowers Item1 and also counts as a word that scored nothing.
                pointsAndWords[player] = new Tuple<int, int>(totalsSoFar.Item1 + numberOfPoints, totalsSoFar.Item2 + (numberOfPoints > 0 ? 0 : 1));
            }
        }

        public override bool HasLeaderboardResults
        {
            get { return true; }
        }

        /// <summary>
        /// Points count as correct; words that scored nothing as incorrect.
        /// </summary>
        protected override Tuple<int, int> GetCorrectAndIncorrect(Player player)
        {
            lock (pointsAndWords)
            {
                Tuple<int, int> result;
                // A player who has submitted no words gets (0, 0) rather than being left out.
                return pointsAndWords.TryGetValue(player, out result) ? result : new Tuple<int, int>(0, 0);
            }
        }
    }
}
