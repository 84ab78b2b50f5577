/*
 * Reveals two face-down tiles at once from a multi-tap and settles them as a pair, using the
 * shared state in PairGestureInputBehaviour. Both tiles are turned face up and updated, then
 * AreTilesPaired decides what happens next. A match goes to PostPairingAction. A miss plays a fail
 * sound and schedules a delayed handler that turns both tiles back. Game.IsToolRunning is set on
 * entry and stays set until one of those paths clears it, which blocks any new multi-tap in the
 * meantime.
 */
namespace MILATOR.Wordwall.Core.Behaviours.Input.Gesture
{
    using MILATOR.Wordwall.Core.ObjectDatas;
    using MILATOR.Wordwall.Core.ObjectDatas.Tile;
    using MILATOR.Wordwall.Core.ObjectDatas.Tile.Enumerations;
    using MILATOR.Wordwall.Core.Sound;
    using MILATOR.Wordwall.Core.Threading;
    using MILATOR.Wordwall.Core.View;
    using Toolbox.Threading;

    internal class MultiTapToPairGestureInputBehaviour : PairGestureInputBehaviour
    {
        public MultiTapToPairGestureInputBehaviour(PostPairActionEnum postPairAction) : base(postPairAction)
        { }

        public override void OnObjectCommandGestureInput(ObjectData obj, GestureInfo gesture)
        {
            // Acts only when the tapped object and exactly one other multi-tapped object are both
            // tiles; any other combination of objects is ignored.
            if (obj is TileData && gesture.MultiTapObjects != null && gesture.MultiTapObjects.Count == 1 && gesture.MultiTapObjects[0] is TileData)
            {
                TileData tile = (TileData)obj;
                TileData tile2 = (TileData)gesture.MultiTapObjects[0];
                
                // Both tiles must be face down and not eliminated, and no earlier pair may still
                // be pending, whether shown by the two fields or by IsToolRunning.
                if (tile.FaceShown == FaceEnum.Back && tile2.FaceShown == FaceEnum.Back && !tile.IsEliminated && !tile2.IsEliminated && firstTileFlipped == null && secondTileFlipped == null && !Game.IsToolRunning)
                {
                    Game.IsToolRunning = true;
                    firstTileFlipped = tile;
                    secondTileFlipped = tile2;

                    //flip both tiles to show them
                    firstTileFlipped.FaceShown = FaceEnum.Front;
                    Game.InvokeObjectEventUpdate(firstTileFlipped);

                    secondTileFlipped.FaceShown = FaceEnum.Front;
                    Game.InvokeObjectEventUpdate(secondTileFlipped);

                    if (AreTilesPaired())
                    {
                        PostPairingAction();
                    }
                    else
                    {
                        Game.InvokeObjectEventSound(SoundEnum.ChipFail, obj);
                        // The delay is the option value scaled by 1000, so a value of 3 gives
                        // 3000.
                        ThreadManager threadManager = new ThreadManager(delayProperty.Value * 1000, 1, ThreadProtectionEnum.Page);
                        ThreadEventHandler handler = null;
                        // The handler reads the two fields when it runs, not when it is created,
                        // and checks each for null before turning it back. Clearing both fields
                        // and IsToolRunning at the end is what lets the next multi-tap through the
                        // guard above.
                        threadManager.Execute = handler ?? (handler = delegate(object s, ThreadEventArgs e)
                        {
                            //they didn't match, so flip the back face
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

        public override InputModeEnum Mode
        {
            get
            {
                return InputModeEnum.Multi;
            }
        }
        public override string Instruction
        {
            get
            {
                return null;
            }
        }
    }
}
