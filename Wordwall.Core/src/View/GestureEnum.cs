namespace MILATOR.Wordwall.Core.View
{
    /// <summary>
    /// Keep in step with ThemeManager.GetPositionFromGesture and the gesture wheel.
    /// </summary>
    public enum GestureEnum // If you change these values, then also change ThemeManager.GetPositionFromGesture
    {
        /// <summary>
        /// NotApplicable is 0, so an unset gesture stops processing rather than acting.
        /// </summary>
        NotApplicable, // Use to exit processing on sub-jobs
        Unknown, // Never to be used from outside the utc.core layer
        Tap,
        DoubleTap,
        Hold,
        Release,
        RotateClockwise,
        RotateAntiClockwise,
        UpFlick,
        DownFlick,
        LeftFlick,
        RightFlick,
        HighlightOn, // NOTE: WHEN ADDING NEW GESTURES, YOU WILL ALSO NEED TO UPDATE THEME MANAGER GESTUREENUM WHEEL
        HighlightOff,
        /// <summary>
        /// Added at the end so that the values of existing gestures stay the same.
        /// </summary>
        MultiTap, // Added 3.4.04 for use with Mate Or Mismatch (self-hosted).
    }
}
