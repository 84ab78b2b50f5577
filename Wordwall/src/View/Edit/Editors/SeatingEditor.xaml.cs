using System;
using System.Linq;
using System.Windows;
using MILATOR.Wordwall.Application.Documents;
using MILATOR.Wordwall.Core.ContentDatas;
using MILATOR.Wordwall.Core.Templates.ContentEditors;
using MILATOR.Wordwall.Toolbox.Collections;
using MILATOR.Wordwall.Toolbox.TextAndNumber;
using MILATOR.Wordwall.View.Edit.Controls.ItemBoxes.SeatingPlanner;

namespace MILATOR.Wordwall.View.Edit.Editors
{
    /// <summary>
    /// Editor for a seating plan: the list of names on the left, and on the right the room, a
    /// grid of Columns by Rows cells in which a click puts or removes a seat. Names are placed on
    /// the plan by dragging their labels (NameLabelOverlay).
    /// </summary>
    public partial class SeatingEditor : ISeatingEditor
    {
        /// <summary>
        /// The largest room offered, in cells each way.
        /// </summary>
        private const int MaxRoomSize = 12;

        /// <summary>
        /// The room of a new plan, whose size is still 0 by 0.
        /// </summary>
        private const int DefaultColumns = 6;
        private const int DefaultRows = 5;

        public SeatingEditor()
        {
        }

        #region properties
        public ObservableList<Item> Items { private get; set; }
        public int MaxItemCount { private get; set; }
        public string Title { private get; set; }
        public string AddItemLabel { private get; set; }
        public IndexEnum IndexType { private get; set; }
        public EntryModeEnum EntryMode { private get; set; }
        #endregion

        private SeatingData Data
        {
            get { return (SeatingData)ContentData; }
        }

        #region public functions
        /// <summary>
        /// Throws unless ContentData is SeatingData.
        /// </summary>
        public override void Initialize()
        {
            if (!(ContentData is SeatingData))
            {
                throw new InvalidOperationException();
            }

            DataContext = this;
            InitializeComponent();

            InitializeEditor(new ListEditor(ItemsList, Data.NameItems, EntryMode));

            if (string.IsNullOrWhiteSpace(Title))
            {
                TitleTextblock.Visibility = Visibility.Collapsed;
            }
            else
            {
                TitleTextblock.Visibility = Visibility.Visible;
                TitleTextblock.Text = Title;
            }

            AddButton.Tag = AddItemLabel;
            AddButton.Click += (sender, e) => AddItem();

            if (Data.Columns <= 0 || Data.Rows <= 0)
            {
                Data.Columns = DefaultColumns;
                Data.Rows = DefaultRows;
            }

            var sizes = Enumerable.Range(1, MaxRoomSize).ToList();
            ColumnsList.ItemsSource = sizes;
            RowsList.ItemsSource = sizes;
            ColumnsList.SelectedItem = Data.Columns;
            RowsList.SelectedItem = Data.Rows;

            // The overlay must know the room before it places the names.
            SeatingPlan.SetRoomSize(new RoomSize(Data.Rows, Data.Columns));
            SeatingPlan.SetSeatingData(Data.PlaceItems.Select(place => new GridPoint(place.Integer1, place.Integer2)));
            SeatingPlan.AddNameItemsCollection(Data.NameItems);

            ColumnsList.SelectionChanged += (sender, e) => OnRoomSizeChanged();
            RowsList.SelectionChanged += (sender, e) => OnRoomSizeChanged();
            SeatingPlan.SeatingLayout.SeatingChanged += (sender, e) => OnSeatingChanged();

            UpdateItemLimits();
        }

        public override void UpdateItemLimits()
        {
            AddButton.IsEnabled = CanAddItem(0);
        }
        #endregion

        #region editor functions
        private void OnRoomSizeChanged()
        {
            if (ColumnsList.SelectedItem == null || RowsList.SelectedItem == null)
            {
                return;
            }

            ContentData.DoHistory();
            Data.Columns = (int)ColumnsList.SelectedItem;
            Data.Rows = (int)RowsList.SelectedItem;
            SeatingPlan.SetRoomSize(new RoomSize(Data.Rows, Data.Columns));
            SetModified();
        }

        /// <summary>
        /// Writes the seats back as the place items: Integer1 is the column and Integer2 the row.
        /// </summary>
        private void OnSeatingChanged()
        {
            ContentData.DoHistory();
            Data.PlaceItems.Clear();
            int index = 0;
            foreach (GridPoint seat in SeatingPlan.GetSeatingData())
            {
                var place = new Item { Index = index++ };
                place.Integer1 = seat.X;
                place.Integer2 = seat.Y;
                Data.PlaceItems.Add(place);
            }

            SetModified();
            DocumentManager.TheDocument.UpdateAchievements();
        }

        protected override void UpdatePasteItemsButtons(bool clear)
        {
        }

        protected override bool CanAddItem(ListEditor listEditor)
        {
            return Data.NameItems.Count < MaxItemCount;
        }

        protected override void AddItem(ListEditor listEditor = null, bool select = true)
        {
            if (listEditor == null)
            {
                listEditor = listEditors[0];
            }

            if (!CanAddItem(listEditor))
            {
                return;
            }

            // have to do this first in case data is currently bad
            RetreiveData();

            ContentData.DoHistory();

            // SeatingData.AddItem adds a name.
            var item = ContentData.AddItem();
            SafeSetRenderer(item, true);

            if (select)
            {
                SetSelection(Data.NameItems, item);

                ItemsScroller.ScrollToBottom();

                DocumentManager.TheDocument.UpdateAchievements();
            }

            UpdateItemLimits();
        }
        #endregion
    }
}
