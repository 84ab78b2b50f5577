namespace MILATOR.Wordwall.Core.ObjectPanel
{
    /// <summary>
    /// The panel laying out the objects of a quiz game; the view picks the panel named
    /// QuizObjectPanel.
    /// </summary>
    public interface IQuizObjectPanel : IObjectPanel
    {
    }
}
