/*
 * Tracks lives on seating-grid tiles by flicking. An up or right flick adds one life, and a down
 * or left flick takes one away but never below zero. Reaching zero plays a fail sound and shows a
 * temporary high-priority message naming the tile. Other objects and non-flick gestures are
 * ignored, and every handled flick refreshes all objects and rearranges the panel instantly.
 */
using MILATOR.Wordwall.Core.Behaviours.Helpers;
using MILATOR.Wordwall.Core.Games;
using MILATOR.Wordwall.Core.ObjectDatas.Tile;
using MILATOR.Wordwall.Core.Sound;
using MILATOR.Wordwall.Core.View;
using MILATOR.Wordwall.Localization;
using MILATOR.Wordwall.Toolbox.Xml;

namespace MILATOR.Wordwall.Core.Behaviours.Input.Gesture
{
    /// <summary>
    /// Unlike eliminate, flicking to reduce below 0 lives does not eliminate tiles, so we have to handle this gesture separately
    /// </summary>
    internal class SwipeForSeatingLivesGestureInputBehaviour : SwipeForPointsGestureInputBehaviour
    {
        public override void OnObjectCommandGestureInput(Wordwall.Core.ObjectDatas.ObjectData obj, GestureInfo gesture)
        {
            if (obj is SeatingGridTileData && gesture.IsGestureFlick())
            {
                FlickSeatingTile(gesture, (SeatingGridTileData)obj);
            }
        }

        private void FlickSeatingTile(GestureInfo gesture, SeatingGridTileData obj)
        {
            var isScoreUp = gesture.Type == GestureEnum.UpFlick || gesture.Type == GestureEnum.RightFlick;
            var isScoreDown = gesture.Type == GestureEnum.DownFlick || gesture.Type == GestureEnum.LeftFlick;

            if (isScoreUp)
            {
                obj.IncrementValue();

                Game.InvokeObjectEventSound(SoundEnum.ChipMinor, obj);
            }

            // The Score > 0 guard keeps lives from going negative. At score 1 a down flick gives 0
            // and counts as eliminated; at score 0 a down flick changes nothing and plays no
            // sound, but the refresh below still runs.
            if (isScoreDown && obj.Score > 0)
            {
                obj.DecrementValue();

                var eliminated = obj.Score == 0;
                Game.InvokeObjectEventSound(eliminated ? SoundEnum.ChipFail : SoundEnum.ChipMinor, obj);

                if (eliminated)
                {
                    // Tags are stripped from the tile's primary text before it is formatted into
                    // the message.
                    Game.InvokeGameEventDisplayProgress(string.Format(Resources.GameLogLivesRemaining, obj.PrimaryText.StripTags()), DisplayProgressEnum.HighPriorityTemporary);
                }
            }

            Game.InvokeObjectEventUpdateAll();
            Game.InvokePanelEventArrange(AnimationEnum.Instant);
        }
    }
}
