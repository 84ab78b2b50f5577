/*
 * Browsing form of the news game. The feed collection owned by the NewsGame base is handed to
 * three behaviours here (object panel, paging and feed zoom), so all of them work on the same feed
 * items. Tap-to-zoom on tiles, swipe-to-flip, a spinner picker and a restartable restart tool
 * complete the set, all added after the base behaviours.
 */
using MILATOR.Wordwall.Core.Behaviours.Input;
using MILATOR.Wordwall.Core.Behaviours.ObjectPanel;
using MILATOR.Wordwall.Core.Behaviours.Page;
using MILATOR.Wordwall.Core.Behaviours.Tool;
using MILATOR.Wordwall.Core.Behaviours.Tool.Restart;
using MILATOR.Wordwall.Core.Behaviours.Zoom;

namespace MILATOR.Wordwall.Core.Games.News
{
    internal class BrowseNewsGame : NewsGame
    {
        public override int ListRanking
        {
            get { return 1; }
        }

        public override int InternalGameId
        {
            get { return 1; }
        }

        protected override void InitializeBehaviours()
        {
            base.InitializeBehaviours();

            AddBehaviour(new FeedObjectPanelBehaviour(feedCollection, FeedBuildEnum.ContinuousWithTitle));
            AddBehaviour(new FeedPageBehaviour(feedCollection));
            AddBehaviour(new TapToZoomGestureInputBehaviour(TypeOfObjectEnum.Tile));
            AddBehaviour(new SwipeToFlipGestureInputBehaviour());
            AddBehaviour(new FeedZoomBehaviour(feedCollection));
            AddBehaviour(new SpinnerPickerToolBehaviour(PickerTileModeEnum.Normal, true));
            AddBehaviour(new RestartableRestartToolBehaviour());
        }
    }
}
