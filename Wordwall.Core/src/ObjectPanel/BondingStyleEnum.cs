namespace MILATOR.Wordwall.Core.ObjectPanel
{
    /// <summary>
    /// The values are read as integers, None=0, Even=1, Odd=2, so they must keep their order.
    /// </summary>
    public enum BondingStyleEnum // NEED TO KEEP THIS AS THE ELEMENTS ARE USED AS INTEGERS
    {
        None,
        Even,
        Odd,
    }
}
