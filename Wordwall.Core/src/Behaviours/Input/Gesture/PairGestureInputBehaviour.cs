/*
 * Holds the shared state and outcome logic for behaviours that turn over two tiles and check
 * whether they match. Subclasses fill firstTileFlipped and secondTileFlipped, call AreTilesPaired,
 * and on a match call PostPairingAction. For Eliminate, that method removes both tiles after the
 * configured delay; for Reveal, it leaves them face up. Either way it then clears the fields and
 * Game.IsToolRunning. The delay option is returned by GetOptions and also times the subclasses'
 * mismatch handlers.
 */
namespace MILATOR.Wordwall.Core.Behaviours.Input.Gesture
{
    using System.Collections.Generic;
    using MILATOR.Wordwall.Core.GameOptions;
    using MILATOR.Wordwall.Core.ObjectDatas;
    using MILATOR.Wordwall.Core.ObjectDatas.Tile;
    using MILATOR.Wordwall.Core.Properties;
    using MILATOR.Wordwall.Core.Sound;
    using MILATOR.Wordwall.Core.Threading;
    using MILATOR.Wordwall.Core.View;
    using MILATOR.Wordwall.Localization;

    internal abstract class PairGestureInputBehaviour : SilentBehaviour, IGestureInputBehaviour
    {
        protected SpinGameOption delayProperty = new SpinGameOption(Xml.DelayProperty, 2, Resources.GameDelayOnItem, 1, 10, null, false);
        /// <summary>
        /// Set by subclasses as tiles are revealed. PostPairingAction and the subclasses' delayed
        /// handlers reset both to null, which is what lets a new pair start.
        /// </summary>
        protected TileData firstTileFlipped;
        protected TileData secondTileFlipped;
        /// <summary>
        /// Fixed at construction; PostPairingAction uses it to decide whether a matched pair is
        /// eliminated or just left face up.
        /// </summary>
        private PostPairActionEnum postPairAction;
        protected PairGestureInputBehaviour(PostPairActionEnum postPairAction)
        {
            this.postPairAction = postPairAction;
        }

        /// <summary>
        /// Buzzes each non-null tile first, then runs the branch chosen by postPairAction.
        /// </summary>
        protected void PostPairingAction()
        {
            if (firstTileFlipped != null)
                Game.InvokeObjectEventTileBuzz(firstTileFlipped);
            if (secondTileFlipped != null)
                Game.InvokeObjectEventTileBuzz(secondTileFlipped);
            switch (this.postPairAction)
            {
                // Eliminate keeps IsToolRunning set until the delayed handler has marked both
                // tiles eliminated. The handler then plays the eliminate sound while any tile
                // still shows its back, or reports success when none does.
                case PostPairActionEnum.Eliminate:
                    Game.InvokeObjectEventSound(SoundEnum.ChipMinor, null);
                    ThreadManager threadManager = new ThreadManager(delayProperty.Value * 1000, 1, Toolbox.Threading.ThreadProtectionEnum.Page);
                    ThreadEventHandler handler = null;
                    threadManager.Execute += handler ?? (handler = delegate(object s, ThreadEventArgs e)
                    {
                        if (firstTileFlipped != null)
                        {
                            firstTileFlipped.IsEliminated = true;
                            Game.InvokeObjectEventUpdate(firstTileFlipped);
                        }
                        if (secondTileFlipped != null)
                        {
                            secondTileFlipped.IsEliminated = true;
                            Game.InvokeObjectEventUpdate(secondTileFlipped);
                        }
                        firstTileFlipped = null;
                        secondTileFlipped = null;
                        if (Game.IsAnyTileBackShowing)
                            Game.InvokeObjectEventSound(SoundEnum.TileEliminate, null);
                        else
                            Game.OnGameSuccess();
                        Game.IsToolRunning = false;
                    });
                    threadManager.Start();
                    break;
                // Reveal finishes at once: the tiles stay face up, and the fields and
                // IsToolRunning are cleared without any delay.
                case PostPairActionEnum.Reveal:
                    if (Game.IsAnyTileBackShowing)
                        Game.InvokeObjectEventSound(SoundEnum.ChipMinor, null);
                    else
                        Game.OnGameSuccess();
                    firstTileFlipped = null;
                    secondTileFlipped = null;
                    Game.IsToolRunning = false;
                    break;
            }
        }

        public abstract void OnObjectCommandGestureInput(ObjectData obj, GestureInfo info);

        public override IEnumerable<GameOption> GetOptions()
        {
            return new GameOption[] { delayProperty };
        }

        /// <summary>
        /// Returns false while either tile is missing. Otherwise the pair matches only when both
        /// PrimaryText and PrimaryImage compare equal with ==.
        /// </summary>
        protected bool AreTilesPaired()
        {
            if (firstTileFlipped == null || secondTileFlipped == null)
            {
                return false;
            }
            return (firstTileFlipped.PrimaryText == secondTileFlipped.PrimaryText && firstTileFlipped.PrimaryImage == secondTileFlipped.PrimaryImage);
        }

        public abstract string Instruction
        {
            get;
        }

        public abstract InputModeEnum Mode
        {
            get;
        }
    }
}
