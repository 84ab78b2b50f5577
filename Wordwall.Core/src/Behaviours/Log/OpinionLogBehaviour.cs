namespace MILATOR.Wordwall.Core.Behaviours.Log
{
    /// <summary>
    /// Logs the rating each pupil gives each item. Opinions have no right answer, so nothing is
    /// marked and there is no leaderboard.
    /// </summary>
    class OpinionLogBehaviour : MatchedLogBehaviour
    {
        public OpinionLogBehaviour()
            : base(null)
        {
        }

        protected override bool IsMarked
        {
            get { return false; }
        }
    }
}
