/*
 * User control whose code-behind only loads its XAML content via InitializeComponent.
 */
using System.Windows.Controls;

namespace MILATOR.Wordwall.View.Edit.Document.ChooseGame
{
    public partial class GameTimerBox : UserControl
    {
        public GameTimerBox()
        {
            InitializeComponent();
        }
    }
}
