namespace MILATOR.Wordwall.Core.View
{
    // If you change these values, then also change ThemeManager.CoerceAdornerTypeFromGesture
    public enum AdornerTypeEnum
    {
        /// <summary>
        /// Keep in step with ThemeManager.CoerceAdornerTypeFromGesture.
        /// </summary>
        Swipe,
        Drag,
        HorizontalSwipe, // Implies that "Centre" position doesn't exist
        VerticalSwipe, // Implies that "Centre" position doesn't exist
        Simple, // Maps to Single Swipe gesture
        Double, // Maps to Double Swipe gesture
    }
}
