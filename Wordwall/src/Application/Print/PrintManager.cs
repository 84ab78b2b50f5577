using System.Linq;
using MILATOR.Wordwall.View.Edit.Popup;
using MILATOR.Wordwall.View.Play.Themes;

namespace MILATOR.Wordwall.Application.Print
{
    /// <summary>
    /// Printing of the current activity: File, Print opens the print preview, which renders the
    /// activity in the print theme (black on white) and sends it to a printer.
    /// </summary>
    public static class PrintManager
    {
        /// <summary>
        /// The theme that activities are drawn in for printing and print previews.
        /// </summary>
        public static Theme PrintTheme
        {
            get
            {
                return WordwallApp.Themes.FirstOrDefault(theme => theme.IsPrintTheme);
            }
        }

        /// <summary>
        /// Opens the print preview of the current document.
        /// </summary>
        public static void OnFilePrint()
        {
            var window = new PrintPreviewWindow();
            window.ShowDialog();
        }
    }
}
