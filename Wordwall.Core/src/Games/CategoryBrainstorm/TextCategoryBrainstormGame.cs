/*
 * Abstract base for text category brainstorms: adds host chip bays, a demo text engine, side
 * player start, text submission and keyboard input on top of the category setup.
 */
using MILATOR.Wordwall.Core.Behaviours.Build;
using MILATOR.Wordwall.Core.Behaviours.Engine;
using MILATOR.Wordwall.Core.Behaviours.Input.Keyboard;
using MILATOR.Wordwall.Core.Behaviours.Log.SubmitInterfaces;
using MILATOR.Wordwall.Core.Behaviours.Response.Shared.PlayerStart;
using MILATOR.Wordwall.Core.Behaviours.Response.Shared.PlayerSubmit;

namespace MILATOR.Wordwall.Core.Games.CategoryBrainstorm
{
    internal abstract class TextCategoryBrainstormGame : CategoryBrainstormGame
    {
        protected override void InitializeBehaviours()
        {
            base.InitializeBehaviours();

            AddBehaviour(new ChipBaysBuildBehaviour(), BuildContextEnum.Host);
            AddBehaviour(new DemoTextFeedEngineBehaviour());
            AddBehaviour(new AtSidePlayerStartBehaviour());
            // SamePaletteIndexPerPage is passed here, where the non-category TextBrainstormGame
            // uses PaletteIndexPerPlayer.
            AddBehaviour(new TextPlayerSubmitBehaviour(feedCollection, (IFeedItemSubmitInterface)log, TilePaletteBehaviourEnum.SamePaletteIndexPerPage));
            // Added after submission here, the reverse of TextBrainstormGame's order.
            AddBehaviour(new FeedKeyboardInputBehaviour(feedCollection, tileDestroyer, (IFeedItemSubmitInterface)log), () => Progress != ProgressEnum.Exiting);
        }
    }
}
