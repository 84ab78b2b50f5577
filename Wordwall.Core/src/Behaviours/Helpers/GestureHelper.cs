/*
 * Extension methods that classify a GestureInfo by its Type: one test covers the two highlight
 * states, the other the four flick directions.
 */
using System;
using MILATOR.Wordwall.Core.View;

namespace MILATOR.Wordwall.Core.Behaviours.Helpers
{
    static class GestureHelper
    {
        public static bool IsGestureHighlight(this GestureInfo gesture)
        {
            // Returns true for highlight on and off alike, so a caller cannot tell which one
            // occurred from this result.
            return gesture.Type == GestureEnum.HighlightOff || gesture.Type == GestureEnum.HighlightOn;
        }

        public static bool IsGestureFlick(this GestureInfo gesture)
        {
            return gesture.Type == GestureEnum.DownFlick ||
                   gesture.Type == GestureEnum.UpFlick ||
                   gesture.Type == GestureEnum.LeftFlick ||
                   gesture.Type == GestureEnum.RightFlick;
        }
    }
}
