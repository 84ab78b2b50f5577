using System;
using System.Collections.Generic;
using System.Linq;
using MILATOR.Response.Core;
using MILATOR.Webgames.Shared;
using MILATOR.Wordwall.Core.Behaviours.Log.Data;
using MILATOR.Wordwall.Core.Behaviours.Log.SubmitInterfaces;
using MILATOR.Wordwall.Core.Behaviours.SharedObjects.Response.Poll;
using MILATOR.Wordwall.Core.ObjectDatas.Tile;

namespace MILATOR.Wordwall.Core.Behaviours.Log
{
    /// <summary>
    /// Logs a quiz: one question per item, its answers the choices, a ticked answer worth one
    /// mark. Each pupil's latest answer to a question counts. A buzzer quiz also ranks who was
    /// quickest on each question.
    /// </summary>
    class QuizLogBehaviour : LogBehaviour, IMultichoiceSubmitInterface
    {
        private readonly QuizResults results;
        private readonly QuizLeaderboardStyleEnum leaderboardStyle;
        private readonly bool isSelfPaced;
        private readonly Dictionary<Player, Dictionary<int, int>> latestAnswers = new Dictionary<Player, Dictionary<int, int>>();

        /// <summary>
        /// In a self-paced quiz a pupil may not reach every question, so marks are a share of the
        /// questions answered rather than of all of them.
        /// </summary>
        public QuizLogBehaviour(QuizResults results, QuizLeaderboardStyleEnum leaderboardStyle, bool isSelfPaced)
        {
            this.results = results;
            this.leaderboardStyle = leaderboardStyle;
            this.isSelfPaced = isSelfPaced;
        }

        protected override PostHardRestartEnum InitializeMode
        {
            get { return PostHardRestartEnum.CreateNewLog; }
        }

        protected override void Setup()
        {
            LogData.Title = Game.ReadableName;
            LogData.MarkType = isSelfPaced ? MarkTypeEnum.PercentageOfQuestionsAnswered : MarkTypeEnum.PercentageOfTotalQuestions;
            lock (latestAnswers)
            {
                latestAnswers.Clear();
            }
            // The questions may be shuffled onto the pages, so each page's choices and marks are
            // read from the answer tiles built on it, and its question is the item with those
            // answers.
            var questions = Game.ContentData.Items;
            var firstPage = results.HasIndexPage ? 1 : 0;
            var choices = new string[questions.Count][];
            var marks = new int[questions.Count][];
            for (int question = 0; question < questions.Count; question++)
            {
                var tiles = new List<QuizTileData>();
                QuizTileData tile;
                while ((tile = Game.ViewModel.GetTile(tiles.Count, firstPage + question) as QuizTileData) != null)
                {
                    tiles.Add(tile);
                }
                choices[question] = tiles.Select(t => t.PrimaryText ?? string.Empty).ToArray();
                marks[question] = tiles.Select(t => t.IsCorrect == true ? 1 : 0).ToArray();
                var item = questions.FirstOrDefault(q => q.Items.Where(a => !a.IsParentEmpty).Select(a => a.Text ?? string.Empty).SequenceEqual(choices[question])) ?? questions[question];
                LogData.AddContext(item.Text ?? string.Empty);
            }
            SetChoices(choices);
            SetMarks(marks);
        }

        /// <summary>
        /// The question is the page the answer was given on; without one the current page is used.
        /// </summary>
        public void SubmitMultichoice(Player player, int answer, int? question)
        {
            int questionIndex = question ?? Game.PageIndex;
            if (questionIndex < 0 || questionIndex >= LogData.Contexts.Count)
            {
                return;
            }
            var context = LogData.Contexts[questionIndex];
            if (player != null)
            {
                LogData.Supercede(player, context);
                lock (latestAnswers)
                {
                    if (!latestAnswers.ContainsKey(player))
                    {
                        latestAnswers[player] = new Dictionary<int, int>();
                    }
                    latestAnswers[player][questionIndex] = answer;
                }
            }
            LogData.Add(new LogItem(player, context, GetMarks(answer, questionIndex), answer, GetChoice(answer, questionIndex)));
        }

        public override bool HasLeaderboardResults
        {
            get { return results != null; }
        }

        /// <summary>
        /// Counts each pupil's latest answer to each question: a ticked answer is correct, any
        /// other incorrect.
        /// </summary>
        protected override Tuple<int, int> GetCorrectAndIncorrect(Player player)
        {
            int correct = 0;
            int incorrect = 0;
            lock (latestAnswers)
            {
                Dictionary<int, int> answers;
                if (latestAnswers.TryGetValue(player, out answers))
                {
                    foreach (var answer in answers)
                    {
                        if (GetMarks(answer.Value, answer.Key) > 0)
                        {
                            correct += 1;
                        }
                        else
                        {
                            incorrect += 1;
                        }
                    }
                }
            }
            return new Tuple<int, int>(correct, incorrect);
        }

        public override List<PlayerOptionValue> GetWebgameReview()
        {
            if (Game.Register == null)
            {
                return null;
            }
            LogData.Refresh(Game);
            var data = new List<PlayerOptionValue>();
            AddBasicStatsToReviewData(data);
            AddQuestionsToReviewData(data);
            AddDifferentChoicesToReviewData(data);
            AddMarkingToReviewData(data);
            AddMarkingStatsToReviewData(data, null);
            AddSubmitsFromQuestionSeriesToReviewData(data, true, true, leaderboardStyle == QuizLeaderboardStyleEnum.Buzzer, true);
            if (leaderboardStyle == QuizLeaderboardStyleEnum.Buzzer)
            {
                AddTimeRankingsToReviewData(data);
            }
            LinkSharedReviewData(data);
            return data;
        }
    }
}
