using System.Windows;
using System.Windows.Controls;

namespace MILATOR.Wordwall.View.Edit.Controls.ItemBoxes
{
    /// <summary>
    /// Interaction logic for Pin.xaml
    /// </summary>
    public partial class Pin : UserControl
    {
        /// <summary>
        /// PinOverlay writes the one-based item number into Label.
        /// </summary>
        public Pin()
        {
            InitializeComponent();
        }
    }
}
