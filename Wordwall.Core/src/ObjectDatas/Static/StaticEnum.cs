namespace MILATOR.Wordwall.Core.ObjectDatas.Static
{
    // STEP 1 - CREATE NEW ENUM VALUES IN SAME ORDER AS PREFABS
    public enum StaticEnum
    {
        /// <summary>
        /// The ordinal is the index of the prefab, so new values go at the end in the same order as
        /// the prefabs.
        /// </summary>
        ConveyorExitTop,
        ConveyorExitBottom,
        ConveyorExitLeft,
        ConveyorExitRight,
        WheelArrowRight,
    }
}
