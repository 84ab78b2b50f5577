using System.Linq;
using MILATOR.Wordwall.Application.Documents;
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
        /// The theme that activities are drawn in for printing and print previews; null until the
        /// themes are loaded.
        /// </summary>
        public static Theme PrintTheme
        {
            get
            {
                if (WordwallApp.Themes == null)
                {
                    return null;
                }

                return WordwallApp.Themes.FirstOrDefault(theme => theme.IsPrintTheme);
            }
        }

        /// <summary>
        /// Opens the print preview of the current document. Does nothing when no document is open.
        /// </summary>
        public static void OnFilePrint()
        {
            if (DocumentManager.TheDocument == null)
            {
                return;
            }

            var window = new PrintPreviewWindow();
            window.ShowDialog();
        }
    }
}
