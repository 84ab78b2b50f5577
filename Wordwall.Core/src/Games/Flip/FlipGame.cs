/*
 * Base for flip games. It registers a two-sided grid panel that allows bonding, single-object
 * zoom, show-fronts and show-backs tools, a shuffle tool, two pickers, and tap, hover-to-highlight
 * and hover-to-adorn gestures. Subclasses call it first and may remove and replace what it adds,
 * as AnswerFlipGame does with the panel, the tools and the hover gestures.
 */
using MILATOR.Wordwall.Core.Behaviours;
using MILATOR.Wordwall.Core.Behaviours.Input;
using MILATOR.Wordwall.Core.Behaviours.ObjectPanel;
using MILATOR.Wordwall.Core.Behaviours.Tool;
using MILATOR.Wordwall.Core.Behaviours.Zoom;
using MILATOR.Wordwall.Core.ObjectDatas.Tile.Enumerations;

namespace MILATOR.Wordwall.Core.Games.Flip
{
    internal abstract class FlipGame : WordwallGame
    {
        protected FlipGame() 
        {            
        }
                    
        protected override void InitializeBehaviours()
        {
            // The fourth argument is true here but false in AnswerFlipGame's grids, which also
            // switch from BondingAllowed to NoBonding.
            AddBehaviour(new GridObjectPanelBehaviour(BondingAllowedEnum.BondingAllowed, SidedEnum.Double, FaceEnum.Front, true, true));
            AddBehaviour(new SingleObjectZoomBehaviour(), null);
            AddBehaviour(new ShowFrontsToolBehaviour(), null);
            AddBehaviour(new ShowBacksToolBehaviour(), null);
            AddBehaviour(new StupidShuffleToolBehaviour(), null);            
            AddBehaviour(new SpinnerPickerToolBehaviour(PickerTileModeEnum.Normal, true), null);
            AddBehaviour(new RoamingPickerToolBehaviour(PickerTileModeEnum.Normal, PickerNearestMethodEnum.Adjacent, true), null);
            AddBehaviour(new TapToZoomGestureInputBehaviour(TypeOfObjectEnum.Tile), null);
            AddBehaviour(new HoverToHighlightGestureInputBehaviour(), null);
            AddBehaviour(new HoverToAdornGestureInputBehaviour(), null);
        }
    }
}
