/*
 * Sketch category brainstorm for the webgame: adds host chip bays, a demo sketch engine, side
 * player start, the category sketch interface and sketch submission.
 */
using MILATOR.Wordwall.Core.Behaviours.Build;
using MILATOR.Wordwall.Core.Behaviours.Engine;
using MILATOR.Wordwall.Core.Behaviours.Log.SubmitInterfaces;
using MILATOR.Wordwall.Core.Behaviours.Response.Shared.PlayerStart;
using MILATOR.Wordwall.Core.Behaviours.Response.Shared.PlayerSubmit;
using MILATOR.Wordwall.Core.Behaviours.Response.Webgame.Interface;

namespace MILATOR.Wordwall.Core.Games.CategoryBrainstorm
{
    internal class WebgameSketchCategoryBrainstormGame : CategoryBrainstormGame
    {
        public override int ListRanking => 3;

        public override int InternalGameId => 4;

        protected override void InitializeBehaviours()
        {
            base.InitializeBehaviours();

            AddBehaviour(new ChipBaysBuildBehaviour(), BuildContextEnum.Host);
            AddBehaviour(new DemoSketchFeedEngineBehaviour());
            AddBehaviour(new AtSidePlayerStartBehaviour());
            AddBehaviour(new CategorySketchBrainstormWebgameInterfaceBehaviour());
            // log is still the CategoryTextFeedLogBehaviour set by CategoryBrainstormGame, because
            // this class assigns no sketch log; the cast needs that object to implement
            // IFeedItemSubmitInterface.
            AddBehaviour(new SketchPlayerSubmitBehaviour(feedCollection, (IFeedItemSubmitInterface)log, TilePaletteBehaviourEnum.SamePaletteIndexPerPage));
        }
    }
}
