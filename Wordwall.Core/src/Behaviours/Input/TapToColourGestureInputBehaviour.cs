/*
 * Recolours a tile on each tap by advancing its palette index and wrapping it once it reaches the
 * configured number of colours. The colour count comes from a spin option exposed through
 * GetOptions. The theme must be paletted and have a neutral colour.
 */
using System.Collections.Generic;
using MILATOR.Wordwall.Core.GameOptions;
using MILATOR.Wordwall.Core.ObjectDatas;
using MILATOR.Wordwall.Core.ObjectDatas.Tile;
using MILATOR.Wordwall.Core.Properties;
using MILATOR.Wordwall.Core.Sound;
using MILATOR.Wordwall.Core.View;
using MILATOR.Wordwall.Localization;

namespace MILATOR.Wordwall.Core.Behaviours.Input
{
    /// <summary>
    /// When this behaviour is active, tiles will simply cycle between the colours of the rainbow each time they're tapped
    /// Additionally, includes an option that lets you choose between 2 to 12 colours
    /// </summary>
    internal class TapToColourGestureInputBehaviour : SwipeGestureInputBehaviour
    {
        /// <summary>
        /// Read afresh on every tap, so a change to the option applies from the next tap.
        /// </summary>
        private readonly SpinGameOption coloursProperty = new SpinGameOption(Xml.ColoursProperty, 2, Resources.OptionColours, 2, 12);

        public override void OnObjectCommandGestureInput(ObjectData obj, GestureInfo gesture)
        {
            if (gesture.Type == GestureEnum.Tap && obj is TileData)
            {
                Game.InvokeObjectEventSound(SoundEnum.TileFlip, obj);

                var t = (TileData)obj;
                t.PaletteIndex++;

                var colours = coloursProperty.Value;
                // Wrapping subtracts colours + 1, so the index drops below zero. With 2 colours
                // the taps run 0, then 1, then 2 becomes -1, and the next tap returns to 0.
                if (t.PaletteIndex >= colours)
                {
                    t.PaletteIndex = t.PaletteIndex - (colours + 1);
                }

                Game.InvokeObjectEventUpdate(t);
            }
        }

        public override IEnumerable<GameOption> GetOptions()
        {
            return new[] { coloursProperty };
        }

        public override ThemeCapabilities GetThemeRequirements()
        {
            return new ThemeCapabilities()
            {
                Paletted = true,
                HasNeutralColour = true
            };
        }

        public override string Instruction
        {
            get { return Resources.ControlTapToColour; }
        }
    }
}
