using System;
using System.Collections.Generic;
using MILATOR.Response.Core;
using MILATOR.Webgames.Shared;
using MILATOR.Wordwall.Core.Behaviours.Log.Data;
using MILATOR.Wordwall.Core.Behaviours.Log.SubmitInterfaces;
using MILATOR.Wordwall.Core.Behaviours.SharedObjects.Response;
using MILATOR.Wordwall.Core.ObjectDatas;
using MILATOR.Wordwall.Core.ObjectDatas.Tile;
using MILATOR.Wordwall.Core.ObjectDatas.Tile.Interfaces;

namespace MILATOR.Wordwall.Core.Behaviours.Log
{
    /// <summary>
    /// Base for logs where each tile is one question and a pupil's answer is a choice for it (a
    /// group, a category, a position or a rating). The question is the tile's position in the
    /// view model, as the submit behaviours give it. Tiles that can tell a right answer mark
    /// one mark for it; the rest are unmarked.
    /// </summary>
    abstract class MatchedLogBehaviour : LogBehaviour, IMultichoiceSubmitInterface
    {
        protected readonly MatchedResults results;
        private readonly List<ObjectData> questions = new List<ObjectData>();

        protected MatchedLogBehaviour(MatchedResults results)
        {
            this.results = results;
        }

        protected override PostHardRestartEnum InitializeMode
        {
            get { return PostHardRestartEnum.CreateNewLog; }
        }

        /// <summary>
        /// Whether answers are marked from the tiles; false for opinions and free rankings.
        /// </summary>
        protected virtual bool IsMarked
        {
            get { return true; }
        }

        /// <summary>
        /// The name of each choice; by default the positions 1, 2, 3 and so on, one per tile.
        /// </summary>
        protected virtual string[] GetChoiceNames()
        {
            var names = new string[Game.ViewModel.Tiles.Count];
            for (int index = 0; index < names.Length; index++)
            {
                names[index] = (index + 1).ToString();
            }
            return names;
        }

        protected override void Setup()
        {
            LogData.Title = Game.ReadableName;
            questions.Clear();
            foreach (var tile in Game.ViewModel.Tiles)
            {
                questions.Add(tile);
                LogData.AddContext(tile.PrimaryText ?? string.Empty, tile);
            }
            var choices = GetChoiceNames();
            SetChoices(choices);
            if (IsMarked)
            {
                var marks = new int[questions.Count][];
                for (int question = 0; question < questions.Count; question++)
                {
                    var answerable = questions[question] as IAnswerableTileData;
                    if (answerable != null)
                    {
                        marks[question] = new int[choices.Length];
                        for (int choice = 0; choice < choices.Length; choice++)
                        {
                            marks[question][choice] = answerable.IsAnswerCorrect(choice) ? 1 : 0;
                        }
                    }
                }
                SetMarks(marks);
            }
        }

        /// <summary>
        /// A new answer to a question replaces the pupil's earlier answer to it. A null player is
        /// the teacher answering at the board.
        /// </summary>
        public void SubmitMultichoice(Player player, int answer, int? question)
        {
            LogContext context = null;
            if (question.HasValue && question.Value >= 0 && question.Value < LogData.Contexts.Count)
            {
                context = LogData.Contexts[question.Value];
            }
            if (player != null)
            {
                LogData.Supercede(player, context);
            }
            int questionIndex = question ?? 0;
            LogData.Add(new LogItem(player, context, GetMarks(answer, questionIndex), answer, GetChoice(answer, questionIndex)));
        }

        public override bool HasLeaderboardResults
        {
            get { return results != null && HasMarkScheme; }
        }

        protected override Tuple<int, int> GetCorrectAndIncorrect(Player player)
        {
            return GetCorrectAndIncorrect(player, questions, results);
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
            AddSameChoicesToReviewData(data);
            if (HasMarkScheme)
            {
                AddMarkingToReviewData(data);
                AddMarkingStatsToReviewData(data, null);
            }
            AddSubmitsFromQuestionSeriesToReviewData(data, true, true, false, HasMarkScheme);
            LinkSharedReviewData(data);
            return data;
        }
    }
}
