using System.Collections.Generic;
using MILATOR.Response.Core;
using MILATOR.Response.Webgame.Interface.Sketch;
using MILATOR.Wordwall.Core.Behaviours.Log.Data;
using MILATOR.Wordwall.Core.Behaviours.Log.SubmitInterfaces;

namespace MILATOR.Wordwall.Core.Behaviours.Log
{
    /// <summary>
    /// Logs the sketches sent to a sketch brainstorm, one entry per sketch with its lines. A
    /// sketch deleted from the board leaves the log too. The sketches can be turned into new
    /// content.
    /// </summary>
    class SketchFeedLogBehaviour : LogBehaviour, IFeedItemSubmitInterface
    {
        protected override PostHardRestartEnum InitializeMode
        {
            get { return PostHardRestartEnum.ContinueOldLog; }
        }

        protected override void Setup()
        {
            LogData.Title = Game.ReadableName;
            LogData.IsSketchConvertable = true;
        }

        public void SubmitFeedItem(FeedItem item)
        {
            LogData.Add(new LogItem(item.Player, null, null, item.ImageData as List<Line>, item) { IsSketchConvertible = true });
        }

        public void RemoveFeedItem(FeedItem item)
        {
            LogData.Remove(item);
        }
    }
}
