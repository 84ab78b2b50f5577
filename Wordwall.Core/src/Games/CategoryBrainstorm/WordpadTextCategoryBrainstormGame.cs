/*
 * Wordpad text category brainstorm: adds registration submission and zone map, the category text
 * wordpad interface and a category text zone map.
 */
using MILATOR.Wordwall.Core.Behaviours.Response.Shared.PlayerSubmit;
using MILATOR.Wordwall.Core.Behaviours.Response.Wordpad.Interface;
using MILATOR.Wordwall.Core.Behaviours.Response.Wordpad.ZoneMap;

namespace MILATOR.Wordwall.Core.Games.CategoryBrainstorm
{
    internal class WordpadTextCategoryBrainstormGame : TextCategoryBrainstormGame
    {
        public override int InternalGameId => 2;

        public override int ListRanking => 4;

        protected override void InitializeBehaviours()
        {
            base.InitializeBehaviours();

            // Unlike WordpadTextBrainstormGame, no TextSpecialPlayerSubmitBehaviour is added.
            AddBehaviour(new RegistrationPlayerSubmitBehaviour());
            AddBehaviour(new RegistrationZoneMapBehaviour(true, true));
            AddBehaviour(new CategoryTextWordpadInterfaceBehaviour());
            AddBehaviour(new CategoryTextZoneMapBehaviour());
        }
    }
}
