/*
 * Wordpad categorize game: on top of PlayerCategorizeGame it adds a label poll build, registration
 * submission and zone map, the categorize wordpad interface, a group zone map and a wordpad
 * restart tool.
 */
using MILATOR.Wordwall.Core.Behaviours.Build;
using MILATOR.Wordwall.Core.Behaviours.Response.Shared.PlayerSubmit;
using MILATOR.Wordwall.Core.Behaviours.Response.Wordpad.Interface;
using MILATOR.Wordwall.Core.Behaviours.Response.Wordpad.Tools;
using MILATOR.Wordwall.Core.Behaviours.Response.Wordpad.ZoneMap;

namespace MILATOR.Wordwall.Core.Games.Categorize
{
    internal class WordpadCategorizeGame : PlayerCategorizeGame
    {
        protected override void InitializeBehaviours()
        {
            base.InitializeBehaviours();

            // Added without a BuildContextEnum argument, unlike the build behaviours in the base.
            AddBehaviour(new LabelPollBuildBehaviour());
            AddBehaviour(new RegistrationPlayerSubmitBehaviour());
            AddBehaviour(new RegistrationZoneMapBehaviour(true, true));
            AddBehaviour(new CategorizeWordpadInterfaceBehaviour());
            AddBehaviour(new GroupZoneMapBehaviour());
            // Registered in addition to the RestartCategorizeToolBehaviour that the base put in
            // place.
            AddBehaviour(new WordpadRestartToolBehaviour());
        }

        public override int InternalGameId => 3;

        public override int ListRanking => 3;
    }
}
