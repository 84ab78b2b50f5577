/*
 * Text brainstorm for the wordpad: on top of TextBrainstormGame it adds special-text and
 * registration submission, registration and optional text zone maps, and the wordpad text
 * interface.
 */
using MILATOR.Wordwall.Core.Behaviours.Response.Shared.PlayerSubmit;
using MILATOR.Wordwall.Core.Behaviours.Response.Wordpad.Interface;
using MILATOR.Wordwall.Core.Behaviours.Response.Wordpad.ZoneMap;

namespace MILATOR.Wordwall.Core.Games.Brainstorm
{
    internal class WordpadTextBrainstormGame : TextBrainstormGame
    {
        public override int InternalGameId => 2;

        /// <summary>
        /// Ranking 4 places it after the other shown brainstorm variants, even though its id is 2.
        /// </summary>
        public override int ListRanking => 4;

        protected override void InitializeBehaviours()
        {
            base.InitializeBehaviours();

            AddBehaviour(new TextSpecialPlayerSubmitBehaviour());
            AddBehaviour(new RegistrationPlayerSubmitBehaviour());
            AddBehaviour(new RegistrationZoneMapBehaviour(true, true));
            AddBehaviour(new TextWordpadInterfaceBehaviour());
            AddBehaviour(new OptionalTextZoneMapBehaviour());
        }
    }
}
