/*
 * Shows one community content page. UpdateDocument turns content XML into a flow document, and
 * once that document has loaded, its resource buttons are wired so that a press opens the linked
 * activity. Hyperlinks and resource buttons both go through GoToContentLink with the Page source.
 * The back button is shown only while the community tab can go back, and this is rechecked
 * whenever the page's visibility changes.
 */
using System;
using System.CodeDom.Compiler;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Navigation;
using System.Windows.Threading;
using MILATOR.Wordwall.Application;
using MILATOR.Wordwall.View.Toolbox.Xml;

namespace MILATOR.Wordwall.View.Edit.Community
{
    public partial class DocumentPage
    {
        public DocumentPage()
        {
            InitializeComponent();
            IsVisibleChanged += (sender, e) => BackButton.Visibility = WordwallApp.TheMainWindow.CommunityTab.CanGoBack ? Visibility.Visible : Visibility.Collapsed;
            BackButton.Click += (sender, e) => WordwallApp.TheMainWindow.CommunityTab.GoBack();
        }

        private void OnHyperlinkRequestNavigate(object sender, RequestNavigateEventArgs e)
        {
            // OriginalString passes on the link text exactly as written in the XML, not the
            // normalised Uri form.
            WordwallApp.TheApplication.GoToContentLink(e.Uri.OriginalString, 0, Services.SourceEnum.Page, null);
        }

        private void UpdateResourceHyperlinks()
        {
            var buttons = ContentXmlHelper.FindResourceButtons(DocumentViewer.Document);
            foreach (var button in buttons)
            {
                // Removing the handler before adding it leaves exactly one handler per button,
                // because this runs on every Loaded of the document.
                button.PreviewMouseDown -= OnHyperlinkClick;
                button.PreviewMouseDown += OnHyperlinkClick;
            }
        }
        private void OnHyperlinkClick(object sender, MouseButtonEventArgs e)
        {
            var button = (Button)sender;
            var item = button.DataContext as ResourceItem;
            WordwallApp.TheApplication.GoToContentLink("activity://" + item.Id, 0, Services.SourceEnum.Page, null);
        }

        public void UpdateDocument(string contentXml)
        {
            try
            {
                DocumentViewer.Document = ContentXmlHelper.ContentXmlToFlowDocument(contentXml);
                DocumentViewer.Document.Loaded += (s, e) => UpdateResourceHyperlinks();
            }
            catch (Exception ex)
            {
                ServiceManager.RequestReportError(ex.ToString());
            }
        }

    }
}
