namespace MILATOR.Wordwall.Core.ObjectDatas.Tile
{
    // STEP 1 - CREATE NEW ENUM VALUES IN SAME ORDER AS PREFABS
    public enum LabelTileEnum
    {
        /// <summary>
        /// The ordinal selects the prefab, so values follow prefab order.
        /// </summary>
        Label,
        Pin,
    }
}
