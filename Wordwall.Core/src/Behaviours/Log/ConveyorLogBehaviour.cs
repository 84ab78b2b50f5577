using MILATOR.Wordwall.Core.Behaviours.Log.Data;
using MILATOR.Wordwall.Core.Behaviours.Log.SubmitInterfaces;

namespace MILATOR.Wordwall.Core.Behaviours.Log
{
    /// <summary>
    /// Logs the tiles picked off a conveyor as they are marked: the tile's text and its points.
    /// The class plays as one, so there is no player.
    /// </summary>
    class ConveyorLogBehaviour : LogBehaviour, IConveyorSubmitInterface
    {
        protected override PostHardRestartEnum InitializeMode
        {
            get { return PostHardRestartEnum.CreateNewLog; }
        }

        protected override void Setup()
        {
            LogData.Title = Game.ReadableName;
            LogData.MarkType = MarkTypeEnum.RawPoints;
        }

        public void SubmitVirtualPlayerScore(int score, string answer)
        {
            LogData.Add(new LogItem(null, null, score, answer));
        }
    }
}
