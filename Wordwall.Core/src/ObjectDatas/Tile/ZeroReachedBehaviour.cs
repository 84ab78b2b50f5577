namespace MILATOR.Wordwall.Core.ObjectDatas.Tile
{
    /// <summary>
    /// Obscure is first, so an unset field defaults to blocking arrange.
    /// </summary>
    public enum ZeroReachedBehaviour
    {
        Obscure, // Don't allow anyone to trigger an arrange.
        None, // Arrange is always allowed.
    }
}
