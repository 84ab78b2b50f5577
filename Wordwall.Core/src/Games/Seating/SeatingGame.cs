/*
 * Registers the shared seating behaviours: single-object zoom, tap-to-zoom on tiles, spinner and
 * roaming picker tools, and hover highlighting. The shuffle, clear-groups, put-into-groups and
 * restart tools are tied to ActivateOnObjectPanel0, and the switch-panel tool to
 * ActivateOnObjectPanel1. Subclasses add their own panels after this call and may remove these
 * tools by type.
 */
using MILATOR.Wordwall.Core.Behaviours.Input;

using MILATOR.Wordwall.Core.Behaviours.Tool;

namespace MILATOR.Wordwall.Core.Games.Seating
{
    using Behaviours.Tool.Restart;
    using Behaviours.Zoom;
    using Localization;

    internal abstract class SeatingGame : WordwallGame
    {
        protected SeatingGame()
        {
        }

        protected override void InitializeBehaviours()
        {
            AddBehaviour(new SingleObjectZoomBehaviour(3));
            AddBehaviour(new TapToZoomGestureInputBehaviour(TypeOfObjectEnum.Tile));

            AddBehaviour(new SpinnerPickerToolBehaviour(PickerTileModeEnum.Normal, true, SpinnerZoomEnum.ZoomToObjects,
                                                        SpinnerZoomEnum.ZoomToObjects));
            AddBehaviour(new RoamingPickerToolBehaviour(PickerTileModeEnum.Normal, PickerNearestMethodEnum.Separated,
                                                        true));

            AddBehaviour(new StupidShuffleToolBehaviour(), ActivateOnObjectPanel0);
            AddBehaviour(new ClearGroupsToolBehaviour(), ActivateOnObjectPanel0);
            AddBehaviour(new PutClassIntoGroupsToolBehaviour(), ActivateOnObjectPanel0);
            AddBehaviour(new SwitchPanelToolBehaviour(Resources.GameSeatingReturnToClassroom, 0),
                         ActivateOnObjectPanel1);
            // Registered here so subclasses can remove it by type, as ColourSeatingGame does.
            AddBehaviour(new RestartableRestartToolBehaviour(), ActivateOnObjectPanel0);
            AddBehaviour(new HoverToHighlightGestureInputBehaviour());
        }
    }
}
