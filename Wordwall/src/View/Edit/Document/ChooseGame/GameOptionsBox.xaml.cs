/*
 * User control whose code-behind only loads its XAML content through InitializeComponent.
 */
using System.Windows;
using System.Windows.Controls;

namespace MILATOR.Wordwall.View.Edit.Document.ChooseGame
{
    public partial class GameOptionsBox : UserControl
    {
        public GameOptionsBox()
        {
            InitializeComponent();
        }
    }
}
