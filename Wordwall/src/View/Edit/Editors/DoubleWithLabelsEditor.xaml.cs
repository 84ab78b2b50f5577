using System;
using System.Windows;
using MILATOR.Wordwall.Application.Documents;
using MILATOR.Wordwall.Core.ContentDatas;
using MILATOR.Wordwall.Core.Templates.ContentEditors;
using MILATOR.Wordwall.Toolbox.Collections;
using MILATOR.Wordwall.Toolbox.TextAndNumber;

namespace MILATOR.Wordwall.View.Edit.Editors
{
    /// <summary>
    /// Editor for pairs of values (for example a category and its frequency) with a short list of
    /// labels above them (for example a graph's titles). Each label item shows its caption (Text1)
    /// beside the text the user enters (Text); only the pairs can be added to.
    /// </summary>
    public partial class DoubleWithLabelsEditor : IDoubleWithLabelsEditor
    {
        public DoubleWithLabelsEditor()
        {
        }

        #region properties
        public ObservableList<Item> DoubleItems { private get; set; }
        public ObservableList<Item> LabelItems { private get; set; }
        public string Column1Label { private get; set; }
        public string Column2Label { private get; set; }
        public int MaxItemCount { private get; set; }
        public string Title { private get; set; }
        public string AddItemLabel { private get; set; }
        public IndexEnum IndexType { private get; set; }
        public EntryModeEnum EntryMode1 { private get; set; }
        public EntryModeEnum EntryMode2 { private get; set; }
        #endregion

        #region public functions
        /// <summary>
        /// Throws unless ContentData is DoubleWithLabelsData.
        /// </summary>
        public override void Initialize()
        {
            if (!(ContentData is DoubleWithLabelsData))
            {
                throw new InvalidOperationException();
            }

            DataContext = this;
            InitializeComponent();

            // The labels come first, so the pairs are listEditors[1].
            InitializeEditor(new ListEditor(LabelsList, LabelItems, EntryModeEnum.Text),
                             new ListEditor(ItemsList, DoubleItems, EntryMode1, EntryMode2));

            if (string.IsNullOrWhiteSpace(Title))
            {
                TitleTextblock.Visibility = Visibility.Collapsed;
            }
            else
            {
                TitleTextblock.Visibility = Visibility.Visible;
                TitleTextblock.Text = Title;
            }

            Data1Label.Text = Column1Label;
            Data2Label.Text = Column2Label;
            AddButton.Tag = AddItemLabel;

            AddButton.Click += (sender, e) => AddItem(listEditors[1]);

            UpdateItemLimits();
        }

        public override void UpdateItemLimits()
        {
            AddButton.IsEnabled = CanAddItem(1);
        }
        #endregion

        #region editor functions
        protected override void UpdatePasteItemsButtons(bool clear)
        {
        }

        /// <summary>
        /// The labels are fixed; only pairs are added, up to MaxItemCount.
        /// </summary>
        protected override bool CanAddItem(ListEditor listEditor)
        {
            return listEditor.Items == DoubleItems && DoubleItems.Count < MaxItemCount;
        }

        protected override void AddItem(ListEditor listEditor = null, bool select = true)
        {
            if (listEditor == null)
            {
                listEditor = listEditors[1];
            }

            if (!CanAddItem(listEditor))
            {
                return;
            }

            // have to do this first in case data is currently bad
            RetreiveData();

            ContentData.DoHistory();

            // DoubleWithLabelsData.AddItem always adds to the pairs.
            var item = ContentData.AddItem();

            if (select)
            {
                SetSelection(DoubleItems, item);

                ItemsScroller.ScrollToBottom();

                DocumentManager.TheDocument.UpdateAchievements();
            }

            UpdateItemLimits();
        }

        protected override void PasteGridText()
        {
            PasteGridTextIntoDouble();
        }
        #endregion
    }
}
