/*
 * Setup creates one log context per tile, and each typed answer is then filed under the context
 * that holds its tile, with a score of 1 or 0. The leaderboard counts come from the AnswerResults
 * passed in, not from the scores in the log. The review refreshes the log and then adds its stats,
 * questions, marking and submits in that order. Each hard restart starts a new log.
 */
using System;
using System.Collections.Generic;
using MILATOR.Response.Core;
using MILATOR.Webgames.Shared;
using MILATOR.Wordwall.Core.Behaviours.Log.Data;
using MILATOR.Wordwall.Core.Behaviours.Log.SubmitInterfaces;
using MILATOR.Wordwall.Core.Behaviours.SharedObjects.Response;
using MILATOR.Wordwall.Core.ObjectDatas.Tile;
using MILATOR.Wordwall.Toolbox.Xml;

namespace MILATOR.Wordwall.Core.Behaviours.Log
{
    /// <summary>
    /// Logs typed answers: one question per tile, each answer as typed with one mark when it was
    /// marked correct. The answer results give the leaderboard.
    /// </summary>
    class TextAnswerLogBehaviour : LogBehaviour, ITextAnswerSubmitInterface
    {
        /// <summary>
        /// When null, HasLeaderboardResults reports that there are no leaderboard results.
        /// </summary>
        private readonly AnswerResults results;

        public TextAnswerLogBehaviour(AnswerResults results)
        {
            this.results = results;
        }

        protected override PostHardRestartEnum InitializeMode
        {
            get { return PostHardRestartEnum.CreateNewLog; }
        }

        protected override void Setup()
        {
            LogData.Title = Game.ReadableName;
            LogData.MarkType = MarkTypeEnum.RawPoints;
            foreach (var tile in Game.ViewModel.Tiles)
            {
                // A tile with null PrimaryText becomes an empty string before its tags are
                // stripped, so every tile still gets a context, and the tile itself is kept as the
                // context's Object for SubmitTextAnswer to match.
                LogData.AddContext((tile.PrimaryText ?? string.Empty).StripTags(), tile);
            }
        }

        public void SubmitTextAnswer(Player player, string actualAnswerGiven, TileData tile, MarkedAsEnum markedAs)
        {
            // The context is found by comparing each context's Object with the submitted tile, so
            // only a tile that was added in Setup finds its question.
            var context = LogData.Contexts.Find(c => c.Object == tile);
            // Every marking other than Correct scores 0, so an answer that is wrong and one that
            // was never marked look the same in the log.
            LogData.Add(new LogItem(player, context, markedAs == MarkedAsEnum.Correct ? 1 : 0, actualAnswerGiven));
        }

        public override bool HasLeaderboardResults
        {
            get { return results != null; }
        }

        protected override Tuple<int, int> GetCorrectAndIncorrect(Player player)
        {
            return new Tuple<int, int>(results.GetCorrect(player), results.GetIncorrect(player));
        }

        public override List<PlayerOptionValue> GetWebgameReview()
        {
            // With no register there is no review at all, and null is returned rather than an
            // empty list.
            if (Game.Register == null)
            {
                return null;
            }
            // The log is refreshed against the game before any of the sections below read it.
            LogData.Refresh(Game);
            var data = new List<PlayerOptionValue>();
            AddBasicStatsToReviewData(data);
            AddQuestionsToReviewData(data);
            AddMarkingStatsToReviewData(data, results);
            AddSubmitsFromCategorizedSeriesToReviewData(data, false, true, true, true);
            LinkSharedReviewData(data);
            return data;
        }
    }
}
