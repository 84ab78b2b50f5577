namespace MILATOR.Wordwall.Core.ObjectDatas.Place
{
    // STEP 1 - ADD NEW CLASS PROPERTIES TO DECLARE DATA TYPE USING PROPER ENUM, OR CREATE NEW ENUM SETTINGS
    public enum LabelPlaceEnum
    {
        /// <summary>
        /// The place where a label tile sits.
        /// </summary>
        MainArea,
        Storage,
        Answer,
        ChipArea,
    }
}
