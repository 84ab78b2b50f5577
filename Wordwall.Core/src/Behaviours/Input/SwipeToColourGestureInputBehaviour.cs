/*
 * Cycles a tile's palette colour with flicks: down or right raises PaletteIndex by one, up or left
 * lowers it by one, and the result wraps to stay between -1 and one below the colours option's
 * value. A flip sound is raised before the change and an update event after it. GetOptions exposes
 * the colours option and GetThemeRequirements asks for a paletted theme with a neutral colour.
 */
using System;
using System.Collections.Generic;
using MILATOR.Wordwall.Core.GameOptions;
using MILATOR.Wordwall.Core.ObjectDatas;
using MILATOR.Wordwall.Core.ObjectDatas.Tile;
using MILATOR.Wordwall.Core.Sound;
using MILATOR.Wordwall.Core.View;
using MILATOR.Wordwall.Localization;

namespace MILATOR.Wordwall.Core.Behaviours.Input
{
    internal class SwipeToColourGestureInputBehaviour : SwipeGestureInputBehaviour
    {
        /// <summary>
        /// Its Value sets how many indices the cycle holds besides -1.
        /// </summary>
        private readonly SpinGameOption coloursProperty = new SpinGameOption(Properties.Xml.ColoursProperty, 
            2, 
            Resources.OptionColours, 2, 12);

        /// <summary>
        /// changing a tile's colour by swiping
        /// </summary>
        public override void OnObjectCommandGestureInput(ObjectData obj, GestureInfo gesture)
        {
            // A gesture has a single type, so at most one of these flags is true.
            bool mustIncrement = gesture.Type == GestureEnum.DownFlick || gesture.Type == GestureEnum.RightFlick;
            bool mustDecrement = gesture.Type == GestureEnum.UpFlick || gesture.Type == GestureEnum.LeftFlick;
            var isFlick = mustIncrement || mustDecrement;

            if (isFlick && obj as TileData != null)
            {
                Game.InvokeObjectEventSound(SoundEnum.TileFlip, obj);

                var tileData = (TileData)obj;
                if (mustIncrement)
                {
                    tileData.PaletteIndex = tileData.PaletteIndex + 1;
                }
                if (mustDecrement)
                {
                    tileData.PaletteIndex = tileData.PaletteIndex - 1;
                }

                int colourMinus2 = coloursProperty.Value;
                // Wrap around below the lowest index
                if (tileData.PaletteIndex < -1)
                {
                    // With Value 2 the cycle is -1, 0, 1: decrementing -1 gives -2, and adding 3
                    // wraps it to 1.
                    tileData.PaletteIndex = tileData.PaletteIndex + (colourMinus2 + 1);

                    // Wrap around above the highest index
                }
                else if (tileData.PaletteIndex >= colourMinus2)
                {
                    // Incrementing 1 with Value 2 gives 2, which is not below 2, so subtracting 3
                    // wraps it to -1; for an index that started in range one wrap is enough
                    // because each flick moves one step.
                    tileData.PaletteIndex = tileData.PaletteIndex - (colourMinus2 + 1);
                }


                Game.InvokeObjectEventUpdate(tileData);
            }
        }


        /// <summary>
        /// colour count option
        /// </summary>
        public override IEnumerable<GameOption> GetOptions()
        {
            return new GameOption[] { coloursProperty };
        }

        /// <summary>
        /// override theme requirements to enable some default colours.
        /// </summary>
        public override ThemeCapabilities GetThemeRequirements()
        {
            return new ThemeCapabilities() { Paletted = true, HasNeutralColour = true };
        }

        public override string Instruction { get { return Resources.ControlSwipeToColour; } }
    }
}
