/*
 * Category brainstorm base: reuses BrainstormGame with a category text log, one page per category,
 * and a category exit in place of the feed exit.
 */
using MILATOR.Wordwall.Core.Behaviours.Exit;
using MILATOR.Wordwall.Core.Behaviours.Log;
using MILATOR.Wordwall.Core.Behaviours.ObjectPanel;

namespace MILATOR.Wordwall.Core.Games.CategoryBrainstorm
{
    internal abstract class CategoryBrainstormGame : Brainstorm.BrainstormGame
    {
        protected CategoryBrainstormGame()
        {
            log = new CategoryTextFeedLogBehaviour();
        }

        protected override void InitializeBehaviours()
        {
            base.InitializeBehaviours();

            ReplaceBehaviour(new FeedObjectPanelBehaviour(feedCollection, FeedBuildEnum.PagePerCategory), null);
            // Must follow the base call, which registered the FeedExitBehaviour that is removed
            // here.
            RemoveBehaviour(typeof(FeedExitBehaviour));
            AddBehaviour(new CategoryFeedExitBehaviour());
        }
    }
}
