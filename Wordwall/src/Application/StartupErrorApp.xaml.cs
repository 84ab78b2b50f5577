using System.Windows;

namespace MILATOR.Wordwall.Application
{
    /// <summary>
    /// The application run instead of Wordwall when the install check fails: it says which file is
    /// missing or has the wrong version, then exits.
    /// </summary>
    public partial class StartupErrorApp : System.Windows.Application
    {
        public void OnApplicationStartUp(object sender, StartupEventArgs e)
        {
            string message = "Wordwall cannot start because its installation is damaged or incomplete.\r\n\r\nPlease reinstall Wordwall.";
            if (!string.IsNullOrWhiteSpace(WordwallApp.CorruptInstallDetail))
            {
                message += "\r\n\r\n" + WordwallApp.CorruptInstallDetail;
            }
            MessageBox.Show(message, "Wordwall", MessageBoxButton.OK, MessageBoxImage.Stop);
            Shutdown();
        }
    }
}
