namespace MILATOR.Wordwall.Core.ObjectPanel
{
    /// <summary>
    /// The panel laying out the objects of a guess the word game; the view picks the panel named
    /// GuessTheWordObjectPanel.
    /// </summary>
    public interface IGuessTheWordObjectPanel : IObjectPanel
    {
    }
}
