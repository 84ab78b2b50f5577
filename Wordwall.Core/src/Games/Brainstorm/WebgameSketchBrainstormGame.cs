/*
 * Sketch brainstorm variant for the webgame: it swaps in a sketch feed log and adds host chip
 * bays, a demo sketch engine, side player start, the sketch webgame interface and sketch
 * submission.
 */
using MILATOR.Wordwall.Core.Behaviours.Build;
using MILATOR.Wordwall.Core.Behaviours.Engine;
using MILATOR.Wordwall.Core.Behaviours.Log;
using MILATOR.Wordwall.Core.Behaviours.Log.SubmitInterfaces;
using MILATOR.Wordwall.Core.Behaviours.Response.Shared.PlayerStart;
using MILATOR.Wordwall.Core.Behaviours.Response.Shared.PlayerSubmit;
using MILATOR.Wordwall.Core.Behaviours.Response.Webgame.Interface;

namespace MILATOR.Wordwall.Core.Games.Brainstorm
{
    internal class WebgameSketchBrainstormGame : BrainstormGame
    {
        public WebgameSketchBrainstormGame()
        {
            // SketchFeedLogBehaviour must implement IFeedItemSubmitInterface, because both the
            // base and the submit behaviour cast log to it.
            log = new SketchFeedLogBehaviour();
        }

        public override int InternalGameId => 4;

        /// <summary>
        /// ListRanking 3 differs from InternalGameId 4; the two numbers are set independently.
        /// </summary>
        public override int ListRanking => 3;

        protected override void InitializeBehaviours()
        {
            base.InitializeBehaviours();

            AddBehaviour(new ChipBaysBuildBehaviour(), BuildContextEnum.Host);
            // Unlike the text variants, no FeedKeyboardInputBehaviour is added.
            AddBehaviour(new DemoSketchFeedEngineBehaviour());
            AddBehaviour(new AtSidePlayerStartBehaviour());
            AddBehaviour(new SketchBrainstormWebgameInterfaceBehaviour());
            AddBehaviour(new SketchPlayerSubmitBehaviour(feedCollection, (IFeedItemSubmitInterface)log, TilePaletteBehaviourEnum.PaletteIndexPerPlayer));
        }
    }
}
