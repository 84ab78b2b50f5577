/*
 * Builds a checklist: for each content item it adds a check, a label with the item's text and a
 * place, all constructed with the item's index. The theme must supply check and label controls,
 * and the panel must be an ICheckObjectPanel.
 */
using System;
using MILATOR.Wordwall.Core.Behaviours.Build;
using MILATOR.Wordwall.Core.ContentDatas;
using MILATOR.Wordwall.Core.ObjectDatas.Check;
using MILATOR.Wordwall.Core.ObjectDatas.Label;
using MILATOR.Wordwall.Core.ObjectDatas.Place;
using MILATOR.Wordwall.Core.ObjectPanel;

namespace MILATOR.Wordwall.Core.Behaviours.ObjectPanel
{
    internal class CheckObjectPanelBehaviour : SilentBehaviour, IObjectPanelBehaviour
    {
        public CheckObjectPanelBehaviour()
        {
        }

        public void Configure(IObjectPanel panel)
        {
            ICheckObjectPanel checkPanel = (ICheckObjectPanel)panel;
        }

        public Type ObjectPanelType { get{return typeof(ICheckObjectPanel);} }

        public bool IsTilesVisibleAtStart { get { return false; } }

        public void Build(View.ThemeCapabilities themeCapabilities, int pageIndex)
        {
            // The shared index ties the three objects of one item together; three items give
            // checks, labels and places with indices 0, 1 and 2, and empty content adds nothing.
            for (int index = 0; index < Game.ContentData.Items.Count; index++)
            {
                var item = Game.ContentData.Items[index];
                var typedCheck = new CheckCheckData(index);
                Game.ViewModel.Checks.Add(typedCheck);
                var typedLabel = new CheckLabelData(index, item.Text);
                Game.ViewModel.Labels.Add(typedLabel);
                var placeData = new MILATOR.Wordwall.Core.ObjectDatas.Place.CheckPlaceData(index);
                Game.ViewModel.Places.Add(placeData);
            }
        }

        public override Wordwall.Core.View.ThemeCapabilities GetThemeRequirements()
        {
            return new Wordwall.Core.View.ThemeCapabilities() { CheckControl = true, LabelControl = true };
        }
    }
}
