/*
 * Abstract base for text brainstorm variants: it assigns a text feed log, then adds host chip
 * bays, a demo text engine, keyboard input, side player start and text submission on top of the
 * base brainstorm setup.
 */
using MILATOR.Wordwall.Core.Behaviours.Build;
using MILATOR.Wordwall.Core.Behaviours.Engine;
using MILATOR.Wordwall.Core.Behaviours.Input.Keyboard;
using MILATOR.Wordwall.Core.Behaviours.Log;
using MILATOR.Wordwall.Core.Behaviours.Log.SubmitInterfaces;
using MILATOR.Wordwall.Core.Behaviours.Response.Shared.PlayerStart;
using MILATOR.Wordwall.Core.Behaviours.Response.Shared.PlayerSubmit;

namespace MILATOR.Wordwall.Core.Games.Brainstorm
{
    internal abstract class TextBrainstormGame : BrainstormGame
    {
        protected TextBrainstormGame()
        {
            log = new TextFeedLogBehaviour();
        }

        protected override void InitializeBehaviours()
        {
            base.InitializeBehaviours();

            AddBehaviour(new ChipBaysBuildBehaviour(), BuildContextEnum.Host);
            AddBehaviour(new DemoTextFeedEngineBehaviour());
            // Keyboard input and player submission both receive the base feed collection and the
            // same log.
            AddBehaviour(new FeedKeyboardInputBehaviour(feedCollection, tileDestroyer, (IFeedItemSubmitInterface)log), () => Progress != ProgressEnum.Exiting);
            AddBehaviour(new AtSidePlayerStartBehaviour());
            // PaletteIndexPerPlayer is passed here, whereas TextCategoryBrainstormGame passes
            // SamePaletteIndexPerPage.
            AddBehaviour(new TextPlayerSubmitBehaviour(feedCollection, (IFeedItemSubmitInterface)log, TilePaletteBehaviourEnum.PaletteIndexPerPlayer));
        }
    }
}
