/*
 * A user control with no logic of its own beyond loading its markup; WebgamePage uses its named
 * parts directly.
 */
using System.Windows.Threading;
using System.Windows;
using MILATOR.Wordwall.Localization;
using System.Windows.Controls;

namespace MILATOR.Wordwall.View.Edit.Document.WebSetup
{
    public partial class WebgameTools : UserControl
    {
        #region Constructor

        public WebgameTools()
        {
            InitializeComponent();
        }
   
        #endregion
    }
}
