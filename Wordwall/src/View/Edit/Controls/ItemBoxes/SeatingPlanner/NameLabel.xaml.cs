/*
 * A user control showing one name in the seating plan; it keeps the Item it was built from, so
 * drag handlers can read and move its seat.
 */
using MILATOR.Wordwall.Core.ContentDatas;
using System.Windows;
using System.Windows.Controls;

namespace MILATOR.Wordwall.View.Edit.Controls.ItemBoxes.SeatingPlanner
{
    /// <summary>
    /// Interaction logic for NameLabel.xaml
    /// </summary>
    public partial class NameLabel : UserControl
    {
        public NameLabel(Item item)
        {
            InitializeComponent();
            this.Item = item;
        }

        public Item Item { get; set; }
    }
}
