/*
 * Shows the results of a community search: a list of activity buttons and an optional content
 * document. UpdateSearch stores the search id, stops the waiting indicator, and shows or hides
 * each part depending on whether it has data. That id is then sent with every hyperlink and
 * activity request made from this page, tagged Search or SearchLink. The back button is visible
 * only while the community tab can go back.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Navigation;

using MILATOR.Wordwall.Application;
using MILATOR.Wordwall.Services;
using MILATOR.Wordwall.View.Edit.Controls.Waiting;
using MILATOR.Wordwall.View.Toolbox.Xml;

namespace MILATOR.Wordwall.View.Edit.Community
{
    /// <summary>
    /// Interaction logic for SearchPage.xaml
    /// </summary>
    public partial class SearchPage
    {
        // ---------------------- Construction ----------------------

        public SearchPage()
        {
            InitializeComponent();
            IsVisibleChanged += (sender, e) => BackButton.Visibility = WordwallApp.TheMainWindow.CommunityTab.CanGoBack ? Visibility.Visible : Visibility.Collapsed;
            BackButton.Click += (sender, e) => WordwallApp.TheMainWindow.CommunityTab.GoBack();
        }

        // ---------------- Search ------------------

        private void OnHyperlinkRequestNavigate(object sender, RequestNavigateEventArgs e)
        {
            WordwallApp.TheApplication.GoToContentLink(e.Uri.ToString(), searchId, SourceEnum.Search, null);
        }

        private void OnActivityClick(object sender, RoutedEventArgs e)
        {
            var button = sender as Button;
            if ((button != null) && button.DataContext is SearchItem)
            {
                var item = (SearchItem)button.DataContext;
                ServiceManager.RequestActivity(item.ActivityId, searchId, SourceEnum.SearchLink, SearchWaiting);
                // Marks the click handled so it stops bubbling once the activity request has been
                // made.
                e.Handled = true;
            }
        }

        /// <summary>
        /// Set only by UpdateSearch, so links used before any search carry the default 0.
        /// </summary>
        private int searchId;

        public void UpdateSearch(SearchItem[] items, string contentXml, int searchId)
        {
            this.searchId = searchId;

            SearchWaiting.IsWaiting = false;

            SearchResults.Visibility = (items == null) ? Visibility.Collapsed : Visibility.Visible;
            SearchResults.ItemsSource = items;

            if (contentXml == null)
                SearchDocumentViewer.Visibility = Visibility.Collapsed;
            else
            {
                // On a parse failure the error is reported, and the viewer is still made visible,
                // showing whatever document it held before.
                try
                {
                    SearchDocumentViewer.Document = ContentXmlHelper.ContentXmlToFlowDocument(contentXml);
                }
                catch (Exception ex)
                {
                    ServiceManager.RequestReportError(ex.ToString());
                }
                SearchDocumentViewer.Visibility = Visibility.Visible;
            }
        }
    }
}
