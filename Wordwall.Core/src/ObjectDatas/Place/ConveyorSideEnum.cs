namespace MILATOR.Wordwall.Core.ObjectDatas.Place
{
    // STEP 1 - CREATE NEW ENUM VALUES IN SAME ORDER AS PREFABS
    public enum ConveyorSideEnum
    {
        /// <summary>
        /// Undefined takes the default value 0, so an unset field never reads as a real side.
        /// </summary>
        Undefined,
        Left, // = ConveyorExitLeft
        Right, // = ConveyorExitRight
    }
}
