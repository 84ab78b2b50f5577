/*
 * Scores seating-grid tiles by flicking and announces when a tile takes the lead. An up or right
 * flick adds a point and then ranks all tiles by score. A down or left flick removes a point only
 * while the score is above zero. Every handled flick refreshes all objects and rearranges the
 * panel instantly.
 */
using System;
using System.Linq;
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
    /// Flicking a piece will compare how many points it has to others, whether playing using groups or not (eliminate handles groups another way)
    /// </summary>
    internal class SwipeForSeatingPointsGestureInputBehaviour : SwipeForPointsGestureInputBehaviour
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

                // The cast throws InvalidCastException if any tile in the view model is not a
                // seating-grid tile.
                var scores = Game.ViewModel.Tiles.Cast<SeatingGridTileData>().OrderByDescending(t => t.Score).ToList();
                // True only when this flick made the tile the sole leader by exactly one point.
                // With scores 3 and 3, a flick gives 4 against 3 and is announced; a further flick
                // gives 5 against 3 and is not. Fewer than two tiles never counts as a lead.
                var inTheLead = scores.Count >= 2 && scores[0] == obj && obj.Score - scores[1].Score == 1;
                Game.InvokeObjectEventSound(inTheLead ? SoundEnum.ChipMajor : SoundEnum.ChipMinor, obj);

                if (inTheLead)
                {
                    // Shown as permanent, whereas the elimination message of the lives behaviour
                    // is temporary.
                    Game.InvokeGameEventDisplayProgress(string.Format(Resources.GamePlayerInTheLead, obj.PrimaryText.StripTags(), obj.Score), DisplayProgressEnum.HighPriorityPermanent);
                }
            }

            if (isScoreDown && obj.Score > 0)
            {
                obj.DecrementValue();

                Game.InvokeObjectEventSound(SoundEnum.ChipMinor, obj);
            }

            Game.InvokeObjectEventUpdateAll();
            Game.InvokePanelEventArrange(AnimationEnum.Instant);
        }
    }
}
