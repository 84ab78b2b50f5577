/*
 * Abstract base for pad games. One SketchSettings object is created per game in the constructor
 * and passed to the pad object panel, the full-screen sketch input and the per-page sketch
 * behaviour, so all three share it. Page add and remove tools, an optional timer set to continue
 * on page change and a hard restart tool complete the set.
 */
using MILATOR.Wordwall.Core.Behaviours;
using MILATOR.Wordwall.Core.Behaviours.ObjectPanel;
using MILATOR.Wordwall.Core.Behaviours.Page;
using MILATOR.Wordwall.Core.Behaviours.SharedObjects.Sketch;
using MILATOR.Wordwall.Core.Behaviours.Timer;
using MILATOR.Wordwall.Core.Behaviours.Tool.Page;
using MILATOR.Wordwall.Core.Behaviours.Tool.Restart;
using MILATOR.Wordwall.Core.Behaviours.Input.Sketch;

namespace MILATOR.Wordwall.Core.Games.Pad
{
    abstract class PadGame : WordwallGame
    {
        /// <summary>
        /// Private, so subclasses cannot reach the settings directly; they are only handed to the
        /// three behaviours below.
        /// </summary>
        private readonly SketchSettings settings;

        protected PadGame()
        {
            settings = new SketchSettings();
        }

        protected override void InitializeBehaviours()
        {
            AddBehaviour(new PadObjectPanelBehaviour(settings));
            AddBehaviour(new FullScreenSketchInputBehaviour(settings));
            AddBehaviour(new AddPageToolBehaviour());
            AddBehaviour(new RemovePageToolBehaviour());
            AddBehaviour(new SketchPerPageBehaviour(settings));
            AddBehaviour(new OptionalTimerBehaviour(TimerOnPageChangeEnum.Continue));
            AddBehaviour(new HardRestartToolBehaviour());
        }
    }
}
