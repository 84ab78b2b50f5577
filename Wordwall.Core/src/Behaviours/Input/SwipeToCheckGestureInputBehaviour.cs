/*
 * Toggles a check when a flick lands on it, on its label or on its place. Labels and places are
 * first mapped to the check sharing their Position. The check's state is then flipped, with a
 * pickup sound when it becomes checked and a drop sound when it is cleared, followed by adorner
 * removal and an update.
 */
using MILATOR.Wordwall.Core.Behaviours.Helpers;
using MILATOR.Wordwall.Core.ObjectDatas;
using MILATOR.Wordwall.Core.ObjectDatas.Check;
using MILATOR.Wordwall.Core.ObjectDatas.Label;
using MILATOR.Wordwall.Core.ObjectDatas.Place;
using MILATOR.Wordwall.Core.Sound;
using MILATOR.Wordwall.Core.View;
using MILATOR.Wordwall.Localization;

namespace MILATOR.Wordwall.Core.Behaviours.Input
{
    internal class SwipeToCheckGestureInputBehaviour : SwipeGestureInputBehaviour
    {
        public override void OnObjectCommandGestureInput(ObjectData obj, GestureInfo gesture)
        {
            if (obj is CheckLabelData)
            {
                var position = ((CheckLabelData)obj).Position;
                // Find returns null when no check has that Position, and the flick is then ignored
                // because null fails the CheckData test below.
                obj = Game.ViewModel.Checks.Find(c => ((CheckCheckData)c).Position == position);
            }
            if (obj is CheckPlaceData)
            {
                var position = ((CheckPlaceData)obj).Position;
                obj = Game.ViewModel.Checks.Find(c => ((CheckCheckData)c).Position == position);
            }
            if (GestureHelper.IsGestureFlick(gesture) && obj is CheckData)
            {
                ((CheckData)obj).IsChecked = !((CheckData)obj).IsChecked;
                Game.InvokeObjectEventSound(((CheckData)obj).IsChecked ? SoundEnum.TilePickup : SoundEnum.TileDrop, obj);
                Game.InvokeObjectEventAdornerRemove(obj);
                Game.InvokeObjectEventUpdate(obj);
            }
        }
        public override string Instruction
        {
            get
            {
                return Resources.ControlSwipeToCheck;
            }
        }
    }
}
