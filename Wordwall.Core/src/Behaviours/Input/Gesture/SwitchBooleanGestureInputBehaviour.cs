/*
 * Sets the boolean value of a tile from flick and tap gestures, either on the tile itself or on
 * the place that holds it. On a bare tile, a left flick sets the value to true and a right flick
 * sets it to false. On a place the directions are reversed, and a tap copies the place's own
 * Position into the tile. A value is written only when it differs from the current one. The tile
 * update and the animated panel rearrange are raised only if something changed.
 */
namespace MILATOR.Wordwall.Core.Behaviours.Input.Gesture
{
    using ObjectDatas;
    using Wordwall.Core.ObjectDatas.Place;
    using Wordwall.Core.ObjectDatas.Tile;
    using Wordwall.Core.View;
    using Resources = Wordwall.Localization.Resources;

    internal class SwitchBooleanGestureInputBehaviour : SwipeGestureInputBehaviour
    {
        #region SwipeGestureInputBehaviour Members

        public override void OnObjectCommandGestureInput(ObjectData obj, GestureInfo gesture)
        {
            // For a place, this holds the place's tile rather than the place itself, because only
            // the tile is updated.
            BooleanTileData objectToUpdate = null;
            var updateNeeded = false;

            if (obj is BooleanTileData)
            {
                var tile = (BooleanTileData)obj;
                objectToUpdate = tile;

                // For normal tiles, allow left/right swipes to move tile to left/right
                if (gesture.Type == GestureEnum.LeftFlick)
                {
                    // This is true when CurrentValue is false or null, so a left flick on a tile
                    // already set to true changes nothing.
                    if (!tile.CurrentValue.GetValueOrDefault() != false)
                    {
                        tile.CurrentValue = true;
                        updateNeeded = true;
                    }
                }

                if (gesture.Type == GestureEnum.RightFlick)
                {
                    // A nullable comparison: a null value also counts as not false. A right flick
                    // on an unset tile therefore writes false and triggers an update.
                    if (tile.CurrentValue != false)
                    {
                        tile.CurrentValue = false;
                        updateNeeded = true;
                    }
                }
            }

            if (obj is BooleanPlaceData)
            {
                var place = (BooleanPlaceData)obj;
                var tile = place.Tile;
                objectToUpdate = tile;

                // For places, allow right/left swipes to move tile to left/right because we drag them
                if (gesture.Type == GestureEnum.RightFlick)
                {
                    // A null value counts as not true here. A right flick on a place whose tile is
                    // unset sets it to true.
                    if (tile.CurrentValue.GetValueOrDefault() != true)
                    {
                        tile.CurrentValue = true;
                        updateNeeded = true;
                    }
                }

                if (gesture.Type == GestureEnum.LeftFlick)
                {
                    if (tile.CurrentValue != false)
                    {
                        tile.CurrentValue = false;
                        updateNeeded = true;
                    }
                }

                // For reusable area we zoom in and out
                if (gesture.Type == GestureEnum.Tap)
                {
                    // When zoomed in on some other object, the first tap only moves the zoom to
                    // this tile and returns. The value is left unchanged until a later tap.
                    if (Game.IsZoomedIn && Game.ZoomObject != tile)
                    {
                        Game.ZoomToObject(tile, null);
                        return;
                    }

                    // A place with no Position (null) leaves the tile alone. Otherwise the tile
                    // takes the place's true or false value, if it differs.
                    if (place.Position.HasValue)
                    {
                        if (place.Position == true && tile.CurrentValue != true)
                        {
                            tile.CurrentValue = true;
                            updateNeeded = true;
                        }

                        if (place.Position == false && tile.CurrentValue != false)
                        {
                            tile.CurrentValue = false;
                            updateNeeded = true;
                        }
                    }
                }
            }


            // Both the update and the rearrange are skipped when no branch changed the value. This
            // also covers gestures this behaviour does not handle.
            if (updateNeeded)
            {
                Game.InvokeObjectEventUpdate(objectToUpdate);
                Game.InvokePanelEventArrange(AnimationEnum.Animated);
            }
        }

        public override string Instruction
        {
            get { return Resources.ControlSwipeToSwitch; }
        }

        #endregion
    }
}
