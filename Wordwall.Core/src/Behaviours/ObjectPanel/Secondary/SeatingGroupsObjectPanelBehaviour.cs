using System;
using MILATOR.Wordwall.Core.ObjectPanel;
using MILATOR.Wordwall.Core.View;

namespace MILATOR.Wordwall.Core.Behaviours.ObjectPanel.Secondary
{
    /// <summary>
    /// The second panel of the seating games, where the class is shown in its groups. The
    /// pupils' tiles are the classroom's, placed into groups by the tools, so nothing is built
    /// or laid out here.
    /// </summary>
    internal class SeatingGroupsObjectPanelBehaviour : SilentBehaviour, IObjectPanelBehaviour
    {
        public void Configure(IObjectPanel panel)
        {
        }

        /// <summary>
        /// Nothing is built for this panel: its tiles come from the main panel.
        /// </summary>
        public void Build(ThemeCapabilities themeCapabilities, int pageIndex)
        {
        }

        public Type ObjectPanelType
        {
            get { return typeof(ISeatingGroupsObjectPanel); }
        }

        public bool IsTilesVisibleAtStart
        {
            get { return true; }
        }
    }
}
