/*
 * Code-behind for a user control whose constructor only loads its XAML layout.
 */
using System.Windows.Controls;

namespace MILATOR.Wordwall.View.Edit.Controls.Properties
	{
	public partial class UpDownButton : UserControl
		{
		public UpDownButton()
		    {
		    this.InitializeComponent();
		    }
		}
	}
