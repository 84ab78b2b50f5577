/*
 * Provides the WPF editor for two-column content, where each entry pairs two values and the list
 * lives in DoubleItems. The host must set the setter-only properties before calling Initialize,
 * because Initialize reads them once to build the toolbar, the list editor, the headings and the
 * add button. Add, cut, copy, swap and paste all funnel through the base editor helpers. Each of
 * them first pulls the on-screen text back into the data with RetreiveData, then records history
 * before it changes DoubleItems. The limit check is always DoubleItems.Count against MaxItemCount.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using MILATOR.Wordwall.Application;
using MILATOR.Wordwall.Application.Documents;
using MILATOR.Wordwall.Core.ContentDatas;
using MILATOR.Wordwall.Core.Templates.ContentEditors;
using MILATOR.Wordwall.Localization;
using MILATOR.Wordwall.Toolbox.Collections;
using MILATOR.Wordwall.Toolbox.TextAndNumber;
using MILATOR.Wordwall.View.Edit.Controls.ItemBoxes;
using MILATOR.Wordwall.View.Edit.Popup;
using MILATOR.Wordwall.View.Toolbox.Converters;

namespace MILATOR.Wordwall.View.Edit.Editors
{
    public partial class DoubleEditor : IDoubleEditor
    {
        public DoubleEditor()
        {
        }

        #region dependency properties
        /// <summary>
        /// Bindable flag kept in step with CanAddItem(0) whenever DoubleItems changes, so bindings
        /// can enable or disable add controls; it defaults to true until the first change.
        /// </summary>
        public static readonly DependencyProperty IsAddAllowedProperty = DependencyProperty.Register("IsAddAllowed", typeof(bool), typeof(DoubleEditor), new FrameworkPropertyMetadata(true, null, null));

        public bool IsAddAllowed { get { return (bool)GetValue(IsAddAllowedProperty); } set { SetValue(IsAddAllowedProperty, value); } }
        #endregion

        #region properties
        public Type Toolbar { private get; set; }
        public ObservableList<Item> DoubleItems { private get; set; }
        public int MaxItemCount { private get; set; }
        public string Heading1 { private get; set; }
        public string Heading2 { private get; set; }
        public string AddItemLabel { private get; set; }
        public IndexEnum IndexType { private get; set; }
        public EntryModeEnum EntryMode1 { private get; set; }
        public EntryModeEnum EntryMode2 { private get; set; }
        public string Title { private get; set; }
        #endregion

        public override void Initialize()
        {
            // Swap and paste cast ContentData to DoubleData, so any other data type is rejected up
            // front.
            if (!(ContentData is DoubleData))
            {
                throw new InvalidOperationException();
            }

            // DataContext is set before InitializeComponent so bindings to this editor's
            // properties resolve as the XAML loads.
            DataContext = this;
            InitializeComponent();

            ToolbarContainer.Content = EditorBuilder.CreateToolbar(this, Toolbar);

            InitializeEditor(new ListEditor(ItemsList, DoubleItems, EntryMode1, EntryMode2));

            if (string.IsNullOrWhiteSpace(Title))
            {
                TitleTextblock.Visibility = Visibility.Collapsed;
            }
            else
            {
                TitleTextblock.Visibility = Visibility.Visible;
                TitleTextblock.Text = Title;
            }

            Data1Label.Text = Heading1;
            Data2Label.Text = Heading2;
            AddButton.Tag = AddItemLabel;

            AddButton.Click += (sender, e) => AddItem();

            // Subscribed once per Initialize call, so Initialize should run only once per instance
            // or the handler stacks up.
            DoubleItems.CollectionChanged += (sender, e) => IsAddAllowed = CanAddItem(0);

            UpdateItemLimits();
        }

        protected override void UpdateScrollBars()
        {
            var verticalScrollBar = ItemsScroller.Template.FindName("PART_VerticalScrollBar", ItemsScroller) as ScrollBar;

            if (verticalScrollBar != null)
            {
                // The scroll bar's Maximum is 0 when the content fits the viewport; Hidden rather
                // than Collapsed keeps its layout space, so the columns do not shift when it
                // appears.
                verticalScrollBar.Visibility = verticalScrollBar.Maximum == 0 ? Visibility.Hidden : Visibility.Visible;
            }
        }

        #region editor functions
        public override void UpdateItemLimits()
        {
            AddButton.IsEnabled = CanAddItem(0);
        }

        public override bool IsEnabledEditSwap
        {
            // Depends only on the two entry modes, not on the current items, so the menu state
            // does not change as the user edits.
            get { return EntryModeHelper.ModesEverAbleToBeCompatible(EntryMode1, EntryMode2); }
        }

        public override void OnEditSwap()
        {
            // have to do this first in case data is currently bad
            RetreiveData();

            // The check happens before DoHistory, so a refused swap leaves no undo step behind.
            if (!((DoubleData)ContentData).IsSwapAllowed(EntryMode1, EntryMode2))
            {
                WordwallApp.ShowMessage(MILATOR.Wordwall.Localization.Resources.MessageSwapErrorHeading, MILATOR.Wordwall.Localization.Resources.MessageSwapErrorBody, MessageEnum.Stop);

                return;
            }

            ContentData.DoHistory();

            // Selection is captured before Swap and UpdateData rebuild the list, then restored
            // onto the same Item objects.
            Item[] selectedItems = GetSelectedItems().ToArray();

            ((DoubleData)ContentData).Swap();
            UpdateData();

            SetSelection(selectedItems);
        }

        public override void OnEditCopy()
        {
            // 1 is the number of additional text columns put on the clipboard by copy and cut.
            OnEditCopy(1);
        }

        public override void OnEditCut()
        {
            // Uses the same single extra column as copy, so cut and copy put the same clipboard
            // layout on the clipboard.
            OnEditCut(1);
        }

        protected override void UpdatePasteItemsButtons(bool clear)
        {
        }

        protected override bool CanAddItem(ListEditor listEditor)
        {
            // The listEditor argument is ignored because there is only one list; if MaxItemCount
            // is left at its default of 0, adding is always refused.
            return DoubleItems.Count < MaxItemCount;
        }

        protected override void AddItem(ListEditor listEditor = null, bool select = true)
        {
            if (listEditor == null)
            {
                // With no editor given, as when the add button is clicked, the first registered
                // list editor is used.
                listEditor = listEditors[0];
            }

            if (!CanAddItem(listEditor))
            {
                return;
            }

            // have to do this first in case data is currently bad
            RetreiveData();

            ContentData.DoHistory();

            // Index is the zero-based position the item will take: with 3 items already present
            // the new one gets Index 3.
            var item = new Item(1, 0)
                {
                    Index = DoubleItems.Count
                };

            DoubleItems.Add(item);

            // When select is false, selection, scrolling and the achievements update are skipped,
            // but item limits are still refreshed below.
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

        protected override void PasteListText()
        {
            PasteListTextIntoDouble();
        }
        #endregion
    }
}
