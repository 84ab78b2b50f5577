namespace MILATOR.Wordwall.Core.ObjectDatas.Tile
{
    /// <summary>
    /// The ordinals feed ordering-based decisions, so moving an element changes which tiles those
    /// decisions pick.
    /// </summary>
    public enum GuessTheWordTileEnum // IMPORTANT- DO NOT REORDER ELEMENTS HERE - UNTIL THE POST-RELEASE CHANGE OVER TO TABLE-BASED DECISIONS/COMBINATIONS IS MADE (WORKAROUND IS FOR A WordListQuota TO BE CALLED 'Punctuation')
    {
        Letter,
        Punctuation,
        Space,
    }
}
