/*
 * Shows up to four controls behind side tabs, displaying one at a time in MainArea. Each BoxN
 * setter stores a control, shows its tab and hooks the tab's mouse down to Select. Select goes
 * through SelectedBox, which swaps MainArea's content, widens or collapses the content column, and
 * re-syncs every assigned tab's IsSelected. DefaultTab decides which box opens by itself as boxes
 * are assigned. IsNoSelectionAllowed lets a click on the open tab close it again.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace MILATOR.Wordwall.View.Edit.Controls.Tabs
{
    public partial class SideTabs : UserControl
    {
        #region Fields
        // Fields
        bool isNoSelectionAllowed;
        /// <summary>
        /// Backing fields for Box1–Box4. A null field means that slot has no box, and SelectedBox
        /// then leaves its tab's IsSelected untouched.
        /// </summary>
        Control box1,
                box2,
                box3,
                box4;
        #endregion

        //Constructor
        public SideTabs()
        {
            InitializeComponent();
        }

        // Set method to set style of TabPanel
        public Style TabStyle
        {
            // Set-only: the same style object goes to all four tabs, including tabs whose box has
            // not been assigned.
            set
            {
                Tab1.Style =
                Tab2.Style =
                Tab3.Style =
                Tab4.Style =
                value;
            }
        }

        #region Options
        // Permit selection being un-selected
        public bool IsNoSelectionAllowed
        {
            get
            {
                return isNoSelectionAllowed;
            }
            // Besides storing the flag, pushes the same value into each tab's
            // IsSelectionHighlighted. Select reads the flag to decide whether clicking the open
            // tab toggles it closed.
            set
            {
                Tab1.IsSelectionHighlighted =
                Tab2.IsSelectionHighlighted =
                Tab3.IsSelectionHighlighted =
                Tab4.IsSelectionHighlighted =
                value;

                isNoSelectionAllowed = value;
            }
        }


        // Default tab to be selected on load, defaults to box 1
        int defaultTab = 1;
        public int DefaultTab
        {
            get
            {
                return defaultTab;
            }
            // Only read by SetBox when a box is assigned while MainArea is empty, so it must be
            // set before the BoxN properties to have effect; e.g. DefaultTab 2, then Box1, then
            // Box2 leaves Box2 shown.
            set
            {
                defaultTab = value;
                //hide main area if value is set to 0
                //this is useful for showing previews BEFORE asking users to make choices
                if (value == 0) {
                    ColumnContent.Width = new GridLength(0);
                }
            }
        }
        #endregion
        #region SelectionMethods
        // Select box
        public void Select(int boxIndex)
        {
            Control box = null;
            // Indexes outside 1–4 leave box null, which acts like deselecting: SelectedBox becomes
            // null and the content column collapses.
            switch (boxIndex)
            {
                case 1:
                    box = Box1;
                    break;
                case 2:
                    box = Box2;
                    break;
                case 3:
                    box = Box3;
                    break;
                case 4:
                    box = Box4;
                    break;
            }

            // Toggle case: with Box2 open, Select(2) clears the selection and Select(3) switches
            // to Box3. Without the flag, Select(2) changes nothing because SelectedBox ignores an
            // unchanged value.
            if (IsNoSelectionAllowed)
            {
                if (SelectedBox == box)
                {
                    SelectedBox = null;
                }
                else
                {
                    SelectedBox = box;
                }
            }
            else
            {
                SelectedBox = box;
            }
        }


        // SelectedBox 
        public Control SelectedBox
        {
            get
            {
                // The selection is whatever MainArea displays; null when it is empty or its
                // content is not a Control.
                return MainArea.Content as Control;
            }
            set
            {
                // Early exit keeps repeated clicks on the open tab from touching layout or tab
                // state.
                if (value == MainArea.Content) return;

                // The column is widened only when going from empty to shown, and collapsed only
                // when going from shown to empty. Switching between two boxes leaves the width as
                // it is.
                if (value != null)
                {
                    // make value visible, then show main area
                    value.Visibility = Visibility.Visible;
                    if ( MainArea.Content == null ) ColumnContent.Width = new GridLength(1, GridUnitType.Star);
                }
                else
                {
                    // hide main area
                    if (MainArea.Content != null) ColumnContent.Width = new GridLength(0);
                }

                MainArea.Content = value;

                // Re-syncs each assigned tab against the new selection, marking the shown box's
                // tab and clearing the others; unassigned slots are skipped.
                if (Box1 != null) Tab1.IsSelected = this.IsBox1;
                if (Box2 != null) Tab2.IsSelected = this.IsBox2;
                if (Box3 != null) Tab3.IsSelected = this.IsBox3;
                if (Box4 != null) Tab4.IsSelected = this.IsBox4;
            }
        }

        /// <summary>
        /// True when BoxN is the displayed control. Also true for an unassigned slot while nothing
        /// is shown, since both sides are null.
        /// </summary>
        public bool IsBox1
        {
            get
            {
                return Box1 == SelectedBox;
            }
        }
        public bool IsBox2
        {
            get
            {
                return Box2 == SelectedBox;
            }
        }
        public bool IsBox3
        {
            get
            {
                return Box3 == SelectedBox;
            }
        }
        public bool IsBox4
        {
            get
            {
                return Box4 == SelectedBox;
            }
        }
        #endregion
        #region SetControlMethods
        // Set boxes and associated tabs
        void SetBox(int boxIndex, SideTab tab, Control box)
        {
            // New boxes start hidden; SelectedBox makes a box visible when it is shown.
            box.Visibility = Visibility.Hidden;
            tab.Visibility = Visibility.Visible;

            // Select box if row has just become visible
            if (MainArea.Content == null && DefaultTab == boxIndex)
                SelectedBox = box;

            // Subscribe to event to select tab when clicked
            tab.MouseDown += delegate(object sender, MouseButtonEventArgs e)
                {
                    // Matches the sender against each tab to recover its index, then routes
                    // through Select so the toggle rules apply. Each call to SetBox adds another
                    // handler to the tab.
                    if (sender == Tab1) 
                        Select(1);
                    if (sender == Tab2) 
                        Select(2);
                    if (sender == Tab3) 
                        Select(3);
                    if (sender == Tab4) 
                        Select(4);
                };
        }

        // Title properties
        public string Title1
        {
            // Titles pass straight through to the matching tab, whether or not its box is
            // assigned.
            get
            {
                return Tab1.Title;
            }
            set
            {
                Tab1.Title = value;
            }
        }
        public string Title2
        {
            get
            {
                return Tab2.Title;
            }
            set
            {
                Tab2.Title = value;
            }
        }
        public string Title3
        {
            get
            {
                return Tab3.Title;
            }
            set
            {
                Tab3.Title = value;
            }
        }
        public string Title4
        {
            get
            {
                return Tab4.Title;
            }
            set
            {
                Tab4.Title = value;
            }
        }

        // Tab properties
        public Control Box1 {
            get{
                return box1;
            }
            set{
                // Stores the box, then SetBox hides it, shows its tab, may open it per DefaultTab
                // and hooks the tab's click.
                box1 = value;

                SetBox(1, Tab1, value);
            }
        }
        public Control Box2{
            get{
                return box2;
            }
            set{
                box2 = value;

                SetBox(2, Tab2, value);

                // Box2–Box4 also give their row a star height and their spacer a 10-unit height so
                // the slot takes part in layout; Box1 changes no row sizes.
                Row2.Height = new GridLength(1, GridUnitType.Star);
                Spacer1.Height = new GridLength(10);
            }
        }
        public Control Box3{
            get{
                return box3;
            }
            set{
                box3 = value;

                SetBox(3, Tab3, value);

                Row3.Height = new GridLength(1, GridUnitType.Star);
                Spacer2.Height = new GridLength(10);
            }
        }
        public Control Box4{
            get{
                return box4;
            }
            set{
                box4 = value;

                SetBox(4, Tab4, value);

                Row4.Height = new GridLength(1, GridUnitType.Star);
                Spacer3.Height = new GridLength(10);
            }
        }
        #endregion
    }
}
