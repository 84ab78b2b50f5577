namespace MILATOR.Wordwall.Core.ObjectPanel
{
    /// <summary>
    /// The panel laying out the objects of a spider diagram game; the view picks the panel named
    /// SpiderObjectPanel.
    /// </summary>
    public interface ISpiderObjectPanel : IObjectPanel
    {
    }
}
