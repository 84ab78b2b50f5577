/*
 * A concrete poll quiz that keeps the poll quiz behaviours and adds wordpad registration, zone map
 * and interface behaviours, with a fixed list ranking and game id.
 */
using MILATOR.Wordwall.Core.Behaviours.Response.Shared.PlayerSubmit;
using MILATOR.Wordwall.Core.Behaviours.Response.Wordpad.Interface;
using MILATOR.Wordwall.Core.Behaviours.Response.Wordpad.ZoneMap;
using MILATOR.Wordwall.Core.ContentDatas;

namespace MILATOR.Wordwall.Core.Games.Quiz
{
    internal class WordpadPollQuizGame : PollQuizGame
    {
        protected override void InitializeBehaviours()
        {
            // Base first so the wordpad additions come after the whole poll set.
            base.InitializeBehaviours();
            AddBehaviour(new RegistrationPlayerSubmitBehaviour());
            AddBehaviour(new RegistrationZoneMapBehaviour(true, true));
            AddBehaviour(new PollWordpadInterfaceBehaviour());
            AddBehaviour(new PollZoneMapBehaviour());
        }

        public override int ListRanking => 7;

        public override int InternalGameId => 5;
    }
}
