/*
 * A base for ranking games that reads from the content data whether the list is arbitrary and
 * registers hover highlighting and tap-to-zoom on tiles.
 */
using MILATOR.Wordwall.Core.Behaviours.Input;

namespace MILATOR.Wordwall.Core.Games.Rank
{
    using ContentDatas;

    internal abstract class RankGame : WordwallGame
    {
        protected bool isArbitary;

        protected RankGame()
        {
        }

        protected override void InitializeBehaviours()
        {
            // Throws if ContentData is null or not a SingleWithCheckData.
            isArbitary = ((SingleWithCheckData) ContentData).IsChecked;

            AddBehaviour(new HoverToHighlightGestureInputBehaviour());
            AddBehaviour(new TapToZoomGestureInputBehaviour(TypeOfObjectEnum.Tile));
        }
    }
}
