/*
 * Flips double-sided tiles on a flick and plays a sound chosen by the glyph on the face that is
 * now shown. A Correct glyph plays the minor chip, an Incorrect glyph plays the fail sound, and
 * anything else plays the plain flip sound. Other tile styles and non-flick gestures are ignored.
 */
namespace MILATOR.Wordwall.Core.Behaviours.Input
{
    using Wordwall.Core.Behaviours.Helpers;
    using Wordwall.Core.ObjectDatas.Tile;
    using Wordwall.Core.ObjectDatas.Tile.Enumerations;
    using Wordwall.Core.Sound;
    using Wordwall.Core.View;
    using ObjectDatas;
    using Resources = Wordwall.Localization.Resources;

    internal class SwipeToRevealGestureInputBehaviour : SwipeGestureInputBehaviour
    {
        #region SwipeGestureInputBehaviour Members

        public override void OnObjectCommandGestureInput(ObjectData obj, GestureInfo gesture)
        {
            if (GestureHelper.IsGestureFlick(gesture) && obj is TileData && obj.AsTile.Style == ObjectStyleEnum.DoubleTile)
            {
                obj.AsTile.FaceShown = obj.AsTile.FaceShown == FaceEnum.Front ? FaceEnum.Back : FaceEnum.Front;

                // The face is already toggled at this point, so the glyph checked is the newly
                // shown one. A tile flipped to its back uses SecondaryGlyph.
                var face = (obj.AsTile.FaceShown == FaceEnum.Front) ? obj.AsTile.PrimaryGlyph : obj.AsTile.SecondaryGlyph;
                var soundEnum = SoundEnum.TileFlip;
                if (face == GlyphEnum.Correct)
                    soundEnum = SoundEnum.ChipMinor;
                if (face == GlyphEnum.Incorrect)
                    soundEnum = SoundEnum.ChipFail;

                Game.InvokeObjectEventSound(soundEnum, obj);
                Game.InvokeObjectEventAdornerRemove(obj);
                Game.InvokeObjectEventUpdate(obj.AsTile);
            }
        }

        public override string Instruction
        {
            get { return Resources.ControlSwipeToReveal; }
        }

        #endregion
    }
}
