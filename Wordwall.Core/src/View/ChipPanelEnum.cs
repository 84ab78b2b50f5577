namespace MILATOR.Wordwall.Core.View
{
    // STEP 1 - ADD NEW ENUM VALUES IN SAME ORDER AS PREFABS
    public enum ChipPanelEnum
    {
        /// <summary>
        /// The ordinal picks the prefab, so values follow prefab order.
        /// </summary>
        None, // doesn't create a panel
        Relative, // standard panel, that vertically resizes between 1 and 3 rows
        Absolute, // which resizes based on screen size between 1 and 16 rows
        Circle, // which resizes based on angle subtended from centre to chip position
    }
}
