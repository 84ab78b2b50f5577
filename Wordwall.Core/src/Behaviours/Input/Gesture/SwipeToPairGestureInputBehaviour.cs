/*
 * Lets the player flick face-down tiles over one at a time and treats every second flick as a pair
 * attempt, using the shared PairGestureInputBehaviour state. The first flicked tile is turned face
 * up and stored. The second is turned face up, stored and compared: a match is handed to
 * PostPairingAction, and a miss is turned back after the configured delay. Game.IsToolRunning is
 * set when the second tile is flipped and is cleared by whichever path finishes the pair.
 */
namespace MILATOR.Wordwall.Core.Behaviours.Input.Gesture
{
    using MILATOR.Wordwall.Core.Behaviours.Helpers;
    using MILATOR.Wordwall.Core.ObjectDatas;
    using MILATOR.Wordwall.Core.ObjectDatas.Tile;
    using MILATOR.Wordwall.Core.ObjectDatas.Tile.Enumerations;
    using MILATOR.Wordwall.Core.Sound;
    using MILATOR.Wordwall.Core.Threading;
    using MILATOR.Wordwall.Localization;
    using Core.View;
    using Toolbox.Threading;

    internal class SwipeToPairGestureInputBehaviour : PairGestureInputBehaviour
    {
        public SwipeToPairGestureInputBehaviour(PostPairActionEnum postPairAction) : base(postPairAction)
        { }

        public override void OnObjectCommandGestureInput(ObjectData obj, GestureInfo gesture)
        {
            // Any flick counts whatever its direction, as decided by GestureHelper.IsGestureFlick;
            // face-up or eliminated tiles are ignored.
            if (GestureHelper.IsGestureFlick(gesture) && obj is TileData)
            {
                TileData tile = (TileData)obj;
                if (tile.FaceShown == FaceEnum.Back && !tile.IsEliminated)
                {
                    // A null firstTileFlipped means no pair is open, so this flick starts one;
                    // otherwise it supplies the second tile.
                    if (firstTileFlipped == null)
                    {
                        //flip the tile
                        Game.InvokeObjectEventSound(SoundEnum.TileFlip, obj);
                        tile.FaceShown = FaceEnum.Front;
                        Game.InvokeObjectEventUpdate(tile);
                        firstTileFlipped = tile;
                    }
                    else
                    {
                        Game.IsToolRunning = true;
                        //flip this tile, so we can see what it shows
                        tile.FaceShown = FaceEnum.Front;
                        Game.InvokeObjectEventUpdate(tile);
                        secondTileFlipped = tile;

                        if (AreTilesPaired())
                        {
                            PostPairingAction();
                        }
                        else
                        {
                            //hide the tile again, clear the variables and games being played again
                            Game.InvokeObjectEventSound(SoundEnum.ChipFail, obj);

                            // The delay is the option value scaled by 1000; for example, 2 becomes
                            // 2000.
                            ThreadManager threadManager = new ThreadManager(delayProperty.Value * 1000, 1, ThreadProtectionEnum.Page);
                            ThreadEventHandler handler = null;
                            // The handler reads both fields when it fires and turns back whichever
                            // are still set. It then clears them and IsToolRunning, so the next
                            // flick starts a fresh pair.
                            threadManager.Execute = handler ?? (handler = delegate(object s, ThreadEventArgs e)
                            {
                                Game.InvokeObjectEventSound(SoundEnum.TileFlip, obj);
                                if (firstTileFlipped != null)
                                {
                                    firstTileFlipped.FaceShown = FaceEnum.Back;
                                    Game.InvokeObjectEventUpdate(firstTileFlipped);
                                }
                                if (secondTileFlipped != null)
                                {
                                    secondTileFlipped.FaceShown = FaceEnum.Back;
                                    Game.InvokeObjectEventUpdate(secondTileFlipped);
                                }

                                firstTileFlipped = null;
                                secondTileFlipped = null;
                                Game.IsToolRunning = false;
                            });
                            threadManager.Start();
                        }
                    }
                }
            }
        }

        public override string Instruction
        {
            get { return Resources.ControlSwipeToFlip; }
        }

        public override InputModeEnum Mode
        {
            get { return InputModeEnum.Normal; }
        }
    }
}
