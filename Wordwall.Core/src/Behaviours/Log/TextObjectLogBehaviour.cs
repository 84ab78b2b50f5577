using MILATOR.Response.Core;
using MILATOR.Wordwall.Core.Behaviours.Log.Data;
using MILATOR.Wordwall.Core.Behaviours.Log.SubmitInterfaces;

namespace MILATOR.Wordwall.Core.Behaviours.Log
{
    /// <summary>
    /// Logs the texts pupils add to the board (spider diagrams), one unmarked entry each. The
    /// texts can be turned into new content.
    /// </summary>
    class TextObjectLogBehaviour : LogBehaviour, ITextObjectSubmitInterface
    {
        protected override PostHardRestartEnum InitializeMode
        {
            get { return PostHardRestartEnum.ContinueOldLog; }
        }

        protected override void Setup()
        {
            LogData.Title = Game.ReadableName;
            LogData.IsTextConvertable = true;
        }

        public void SubmitTextAnswer(Player player, string text)
        {
            LogData.Add(new LogItem(player, null, null, text) { IsTextConvertable = true });
        }
    }
}
