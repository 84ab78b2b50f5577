namespace MILATOR.Wordwall.Core.Behaviours.ObjectPanel.Selectors
{
    /// <summary>
    /// The first page shows the index panel, every later page the content panel.
    /// </summary>
    internal class FirstPageIndexPanelSelectorBehaviour : SilentBehaviour, IPanelSelectorBehaviour
    {
        private readonly IObjectPanelBehaviour indexPanel;
        private readonly IObjectPanelBehaviour contentPanel;

        public FirstPageIndexPanelSelectorBehaviour(IObjectPanelBehaviour indexPanel, IObjectPanelBehaviour contentPanel)
        {
            this.indexPanel = indexPanel;
            this.contentPanel = contentPanel;
        }

        public IObjectPanelBehaviour GetObjectPanelBehaviour(int pageIndex)
        {
            return pageIndex == 0 ? indexPanel : contentPanel;
        }
    }
}
