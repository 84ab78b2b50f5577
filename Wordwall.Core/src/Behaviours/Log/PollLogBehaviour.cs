using System.Collections.Generic;
using System.Linq;
using MILATOR.Response.Core;
using MILATOR.Webgames.Shared;
using MILATOR.Wordwall.Core.Behaviours.Log.Data;
using MILATOR.Wordwall.Core.Behaviours.Log.SubmitInterfaces;
using MILATOR.Wordwall.Core.Behaviours.SharedObjects.Response.Poll;
using MILATOR.Wordwall.Core.ContentDatas;
using MILATOR.Wordwall.Localization;

namespace MILATOR.Wordwall.Core.Behaviours.Log
{
    /// <summary>
    /// Logs a poll: one question whose choices are the items, each pupil's latest vote counting.
    /// Polls are not marked; their votes can be drawn as a results graph.
    /// </summary>
    class PollLogBehaviour : LogBehaviour, IMultichoiceSubmitInterface
    {
        private readonly PollResults results;

        public PollLogBehaviour(PollResults results)
        {
            this.results = results;
        }

        protected override PostHardRestartEnum InitializeMode
        {
            get { return PostHardRestartEnum.CreateNewLog; }
        }

        /// <summary>
        /// Graph content votes on its bars; any other content on its items.
        /// </summary>
        protected override void Setup()
        {
            LogData.Title = Game.ReadableName;
            var items = Game.ContentData is DoubleWithLabelsData ? ((DoubleWithLabelsData)Game.ContentData).DoubleItems : Game.ContentData.Items;
            SetChoices(items.Select(i => i.Text ?? string.Empty).ToArray());
            LogData.AddContext(Game.ReadableName ?? string.Empty);
        }

        /// <summary>
        /// The question, if given, is the page voted on; a poll has only one, so it is not used.
        /// </summary>
        public void SubmitMultichoice(Player player, int answer, int? question)
        {
            var context = LogData.Contexts[0];
            if (player != null)
            {
                LogData.Supercede(player, context);
            }
            LogData.Add(new LogItem(player, context, null, answer, GetChoice(answer, 0)));
        }

        public override bool CanCreateResultsGraph
        {
            get { return true; }
        }

        /// <summary>
        /// One bar per choice: how many pupils' latest votes went to it, and who they are.
        /// </summary>
        public override DoubleWithLabelsData GetResultsGraphData(int contextIndex)
        {
            LogData.Refresh(Game);
            var context = LogData.Contexts[contextIndex];
            var points = new List<GraphPoint>();
            for (int choice = 0; choice < GetChoiceCount(contextIndex); choice++)
            {
                var players = new List<Player>();
                foreach (var item in LogData.ByContextItems[contextIndex].Items)
                {
                    if (item.AnswerIndex == choice && item.Player != null)
                    {
                        players.Add(item.Player);
                    }
                }
                points.Add(new GraphPoint { Category = GetChoice(choice, contextIndex), Frequency = players.Count, Players = players });
            }
            return GetResultsGraphData(context.Description, Resources.GameLogAnswer, Resources.GameLogSubmitCount, points);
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
            AddSubmitsFromSingleQuestionToReviewData(data, true, true, false, false);
            LinkSharedReviewData(data);
            return data;
        }
    }
}
