namespace MILATOR.Wordwall.Core.Behaviours.Log
{
    /// <summary>
    /// Logs the position each pupil ranks each item at. An arbitary ranking has no right order,
    /// so it is not marked; there are no matched results, so there is no leaderboard.
    /// </summary>
    class RankLogBehaviour : MatchedLogBehaviour
    {
        private readonly bool isArbitary;

        public RankLogBehaviour(bool isArbitary)
            : base(null)
        {
            this.isArbitary = isArbitary;
        }

        /// <summary>
        /// A ranking with a right order is marked against it.
        /// </summary>
        protected override bool IsMarked
        {
            get { return !isArbitary; }
        }
    }
}
