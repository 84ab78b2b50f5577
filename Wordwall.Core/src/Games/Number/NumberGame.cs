/*
 * Abstract base for number games. It registers the number object panel, single-object zoom, number
 * spinner, roaming and shuffle tools, a restart-or-exit game over and hover highlighting. The
 * reveal, quick and eliminate subclasses each call it first and then add a restart tool and a
 * tap-to-flip gesture.
 */
using MILATOR.Wordwall.Core.Behaviours;
using MILATOR.Wordwall.Core.Behaviours.GameOver;
using MILATOR.Wordwall.Core.Behaviours.Input;
using MILATOR.Wordwall.Core.Behaviours.ObjectPanel;
using MILATOR.Wordwall.Core.Behaviours.Tool.Picker;
using MILATOR.Wordwall.Core.Behaviours.Tool.Shuffle;
using MILATOR.Wordwall.Core.Behaviours.Zoom;

namespace MILATOR.Wordwall.Core.Games.Number
{
    internal abstract class NumberGame : WordwallGame
    {
        protected NumberGame()
        {
        }

        protected override void InitializeBehaviours()
        {
            AddBehaviour(new NumberObjectPanelBehaviour());
            AddBehaviour(new SingleObjectZoomBehaviour());
            AddBehaviour(new NumberSpinnerPickerToolBehaviour());
            AddBehaviour(new NumberRoamingPickerToolBehaviour());
            AddBehaviour(new NumberShuffleToolBehaviour());
            AddBehaviour(new RestartOrExitGameOverBehaviour());
            AddBehaviour(new HoverToHighlightGestureInputBehaviour());
        }
    }
}
