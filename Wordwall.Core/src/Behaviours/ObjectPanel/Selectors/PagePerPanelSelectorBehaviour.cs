namespace MILATOR.Wordwall.Core.Behaviours.ObjectPanel.Selectors
{
    /// <summary>
    /// Page n shows the n-th panel, e.g. a bar graph, then a pie chart, then a tally. Pages past
    /// the last panel keep showing it.
    /// </summary>
    internal class PagePerPanelSelectorBehaviour : SilentBehaviour, IPanelSelectorBehaviour
    {
        private readonly IObjectPanelBehaviour[] panels;

        public PagePerPanelSelectorBehaviour(params IObjectPanelBehaviour[] panels)
        {
            this.panels = panels;
        }

        public IObjectPanelBehaviour GetObjectPanelBehaviour(int pageIndex)
        {
            if (pageIndex < 0)
            {
                return panels[0];
            }
            return panels[pageIndex < panels.Length ? pageIndex : panels.Length - 1];
        }
    }
}
