/*
 * Shows the signed-in user's name and the community actions open to them. Refresh splits the
 * localized "logged in" text around its placeholder, fills in the name and sets which buttons
 * show. The constructor wires the buttons and re-checks whether sharing is possible each time the
 * document collection changes.
 */
using System;
using System.Windows;
using System.Windows.Controls;

namespace MILATOR.Wordwall.View.Edit.Community
{
  using Application;
  using Localization;
  
  public partial class CommunityUserBox : UserControl
  {
    public void Refresh()
    {
      string loggedIn = Localization.Resources.CommunityUserLoggedIn;
      // Takes the text before '{' and after '}': "Logged in as {0}." gives "Logged in as " and
      // ".". The resource must contain '{', or Substring gets -1 and throws.
      PreDisplayName.Text = loggedIn.Substring(0, loggedIn.IndexOf('{'));
      PostDisplayName.Text = loggedIn.Substring(loggedIn.IndexOf('}') + 1);
      DisplayName.Text = WordwallApp.DisplayName;
      
      HomeButton.Visibility = Visibility.Visible;

      // Sharing needs an open document that reports itself shareable; the same test runs in the
      // handler below.
      ShareButton.IsEnabled = (Application.Documents.DocumentManager.TheDocument != null) && (Application.Documents.DocumentManager.TheDocument.IsShareable);

      // Both listing buttons are shown only to fully registered users.
      ListForUserButton.Visibility = (WordwallApp.Status == WordwallApp.StatusEnum.FullyRegistered) ? Visibility.Visible : Visibility.Collapsed;
      ListForLicenceButton.Visibility = (WordwallApp.Status == WordwallApp.StatusEnum.FullyRegistered) ? Visibility.Visible : Visibility.Collapsed;
    }
    
    public CommunityUserBox()
    {
      InitializeComponent();
      
      Application.Documents.DocumentManager.Documents.CollectionChanged += (s, e) => {
        ShareButton.IsEnabled = (Application.Documents.DocumentManager.TheDocument != null) && (Application.Documents.DocumentManager.TheDocument.IsShareable);
      };
      
      ShareButton.Click += (sender, e) => {
        Application.Documents.DocumentManager.OnFileShare();
      };
      
      ListForUserButton.Click += (sender, e) => {
        // An empty query with the user id as the only filter lists that user's activities; the
        // licence button does the same with the licence id.
        Application.ServiceManager.RequestActivitySearch(string.Empty, WordwallApp.UserId, 0, 0, 0, 0, null);
      };
      
      ListForLicenceButton.Click += (sender, e) => {
        Application.ServiceManager.RequestActivitySearch(string.Empty, 0, WordwallApp.LicenceId, 0, 0, 0, null);
      };
      
      LogOutButton.Click += (sender, e) =>
      {
        WordwallApp.TheApplication.OnLogOut();
      };
    }
  }
}
