using System.Windows.Controls;
using MILATOR.Wordwall.Core.ContentDatas;
using MILATOR.Wordwall.Core.Templates.ContentEditors;
using MILATOR.Wordwall.Core.Templates.ContentToolbars;
using MILATOR.Wordwall.Toolbox.Collections;
using MILATOR.Wordwall.Toolbox.Xml;

namespace MILATOR.Wordwall.View.Edit.Editors.Toolbars
{
    /// <summary>
    /// Toolbar that fills a list with a ready-made series (for example "1, 2, 3" or a scale from
    /// "strongly disagree" to "strongly agree"): picking a series replaces the list's items.
    /// </summary>
    public partial class AutofillToolbar : UserControl, IAutofillToolbar
    {
        public AutofillToolbar()
        {
            InitializeComponent();
            SeriesList.SelectionChanged += (sender, e) => OnSeriesSelected();
        }

        #region properties
        public IContentEditor ParentEditor { private get; set; }
        public ContentData ContentData { private get; set; }
        public ObservableList<Item> Items { private get; set; }

        public AutoFillSeries[] AutoFillSeries
        {
            set { SeriesList.ItemsSource = value; }
        }
        #endregion

        private void OnSeriesSelected()
        {
            var series = SeriesList.SelectedItem as AutoFillSeries;
            if (series == null || Items == null)
            {
                return;
            }

            var editor = ParentEditor as ContentEditor;
            if (editor != null)
            {
                // Typing in the boxes is kept first, so undo brings it back.
                editor.RetreiveData();
            }

            ContentData.DoHistory();
            Items.Clear();
            int index = 0;
            foreach (string text in series.Items)
            {
                Items.Add(new Item { Text = WordwallXmlHelper.ConvertTextToWordwallXml(text), Index = index++ });
            }

            if (editor != null)
            {
                editor.UpdateData();
                editor.SetModified();
                editor.UpdateItemLimits();
            }

            // The box is cleared so the same series can be picked again.
            SeriesList.SelectedItem = null;
        }
    }
}
