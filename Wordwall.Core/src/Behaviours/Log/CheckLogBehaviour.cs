/*
 * Setup makes one context per content item, in item order. Because of that, the itemIndex given to
 * SubmitCheck picks the matching context, so Setup must run before any check is submitted.
 */
using System;
using System.Collections.Generic;
using MILATOR.Response.Core;
using MILATOR.Webgames.Shared;
using MILATOR.Wordwall.Core.Behaviours.Log.Data;

namespace MILATOR.Wordwall.Core.Behaviours.Log
{
    /// <summary>
    /// Logs a checklist: one context per item, an entry for each item a pupil ticks. Unticking an
    /// item takes the pupil's tick out again.
    /// </summary>
    class CheckLogBehaviour : LogBehaviour
    {
        protected override PostHardRestartEnum InitializeMode
        {
            get { return PostHardRestartEnum.CreateNewLog; }
        }

        protected override void Setup()
        {
            LogData.Title = Game.ReadableName;
            // A pupil's mark is a share of all items; for example, 3 ticks out of 4 items give
            // 75%.
            LogData.MarkType = MarkTypeEnum.PercentageOfTotalQuestions;
            foreach (var item in Game.ContentData.Items)
            {
                LogData.AddContext(item.Text ?? string.Empty);
            }
        }

        public void SubmitCheck(Player player, int itemIndex, bool isChecked)
        {
            // itemIndex must lie within the contexts that Setup made; it is not checked here.
            var context = LogData.Contexts[itemIndex];
            // Supercede runs on both paths, so a tick replaces the pupil's earlier entry for the
            // item and an untick leaves none.
            LogData.Supercede(player, context);
            if (isChecked)
            {
                // Each tick is worth 1 mark out of 1, and the item's text serves as the answer.
                LogData.Add(new LogItem(player, context, 1, 1, context.Description));
            }
        }

        public override List<PlayerOptionValue> GetWebgameReview()
        {
            // Without a register, no review data is built.
            if (Game.Register == null)
            {
                return null;
            }
            // Refresh runs before any of the Add calls read LogData.
            LogData.Refresh(Game);
            var data = new List<PlayerOptionValue>();
            AddBasicStatsToReviewData(data);
            AddQuestionsToReviewData(data);
            AddMarkingStatsToReviewData(data, null);
            AddSubmitsFromQuestionSeriesToReviewData(data, true, false, true, false);
            LinkSharedReviewData(data);
            return data;
        }
    }
}
