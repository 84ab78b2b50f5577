/*
 * Lists the templates the current document can be converted to and starts a conversion when one is
 * clicked. The Source selector picks the conversion source; its index is cast straight to
 * ConvertSourceEnum. Changing it re-filters WordwallApp.Templates through
 * ConversionManager.IsConversionAllowed. Update must run before filtering does anything, because
 * it creates the list that the template list displays.
 */
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using MILATOR.Wordwall.Application.Documents;
using MILATOR.Wordwall.Core.Behaviours.Log.Data;
using MILATOR.Wordwall.Core.Conversion;
using MILATOR.Wordwall.Core.Templates;
using MILATOR.Wordwall.Application;

namespace MILATOR.Wordwall.View.Edit.Document.Review
{
    public partial class ConvertBox : UserControl
    {
        public static readonly DependencyProperty SelectedTemplateProperty = DependencyProperty.Register("SelectedTemplate", typeof(Template), typeof(ConvertBox));

        public Template SelectedTemplate
        {
            set { SetValue(SelectedTemplateProperty, value); }
            get { return (Template)GetValue(SelectedTemplateProperty); }
        }

        public List<Template> ConvertTemplates { set; get; }

        public ConvertBox()
        {
            InitializeComponent();
            // Index 0 or 1 of Source becomes the ConvertSourceEnum value used for filtering and
            // for the conversion itself.
            Source.SelectionChanged += (s, e) => { UpdateTemplates(); };
        }


        public void Update()
        {
            ConvertTemplates = new List<Template>();
            SmallTemplateList.ItemsSource = ConvertTemplates;

            SelectedTemplate = DocumentManager.TheDocument.TheTemplate;


            UpdateTemplates();

            LogData log = DocumentManager.TheDocument.TheLog;
            // Starts on source 1 only when the document has a log that can be converted. If this
            // changes the index, SelectionChanged filters the templates again for that source.
            Source.SelectedIndex = log != null && log.IsConvertable ? 1 : 0;
        }

        private void UpdateTemplates()
        {
            // Source may change before Update has created the list; until then there is nothing to
            // fill.
            if (ConvertTemplates == null)
            {
                return;
            }

            ConvertTemplates.Clear();

            if (DocumentManager.TheDocument != null)
            {
                foreach (Template template in WordwallApp.Templates)
                {
                    if (ConversionManager.IsConversionAllowed(DocumentManager.TheDocument.TheTemplate, DocumentManager.TheDocument.TheGame, template, (ConvertSourceEnum)Source.SelectedIndex))
                    {
                        ConvertTemplates.Add(template);
                    }
                }
            }

            // ConvertTemplates is a plain List, which sends no change notice, so the bound list
            // must be refreshed after it is refilled.
            SmallTemplateList.Items.Refresh();

            NoTemplates.Visibility = ConvertTemplates.Count == 0 ? Visibility.Visible : Visibility.Collapsed;
        }

        private void OnTemplateClick(object sender, RoutedEventArgs e)
        {
            if (((FrameworkElement)sender).DataContext != null)
            {
                DocumentManager.OnFileConvert(DocumentManager.TheDocument, (Template)((FrameworkElement)sender).DataContext, (ConvertSourceEnum)Source.SelectedIndex);
            }
        }
    }
}
