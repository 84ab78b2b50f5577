/*
 * Lets the user fill in sharing metadata (age bands and subjects) for one open document and submit
 * it for upload, and switch to any other shareable open document. The page's DataContext is the
 * document being edited, and Update rebuilds everything from it: the list of other documents, the
 * checkbox lists and the submit action. The checkboxes live inside generated ListBox item
 * containers, so ticks are restored from the document on Loaded and read back into the document
 * only on submit, by mapping each IdNamePair to its container's CheckBox.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using MILATOR.Wordwall.Services;
using MILATOR.Wordwall.Application;
using MILATOR.Wordwall.View.Toolbox.UI;
using MILATOR.Wordwall.Application.Documents;
using MILATOR.Wordwall.View.Edit.Controls.Waiting;

namespace MILATOR.Wordwall.View.Edit.Community
{
    public partial class SharePage : UserControl
    {
        public SharePage()
        {
            InitializeComponent();

            // Starts on the current document; OnDocumentLinkClick can replace this with another
            // document later.
            this.DataContext = DocumentManager.TheDocument;

            Update();
        }

        public void Update()
        {
            // Holds every open document that is shareable, except the one now shown. For example,
            // with three shareable documents open and the second selected, the list holds the
            // first and third.
            List<WordwallDocument> documents = new List<WordwallDocument>();

            foreach (WordwallDocument document in DocumentManager.Documents)
            {
                if (document != DataContext && document.IsShareable)
                {
                    documents.Add(document);
                }
            }

            DocumentList.ItemsSource = documents;
            // Hides the whole switcher when no other shareable document is open.
            DocumentListContainer.Visibility = documents.Count > 0 ? Visibility.Visible : Visibility.Collapsed;

            UpdateMetadata();

            AgeBandsList.ItemsSource = WordwallApp.MetadataAgeBands;
            SubjectsList.ItemsSource = WordwallApp.MetadataSubjects;

            // Assigned rather than added, so each Update replaces the previous submit action.
            SubmitButton.Click = new EventHandler((object sender, EventArgs e) =>
            {
                WordwallDocument document = (WordwallDocument)DataContext;
                // Copies the ticked boxes into the document first, so the prompt and the upload
                // both see the current choices.
                RetreiveMetadata();

                // The last two arguments tell the prompt whether no subject or no age band is
                // chosen. The upload is requested only when ShowMetadataMessage returns false.
                if (!WordwallApp.ShowMetadataMessage(document.Title, document.TheTemplate.TemplateId, document.Description, document.MetadataSubjectIds.Count == 0, document.MetadataAgeBandIds.Count == 0))
                {
                    MILATOR.Wordwall.Application.ServiceManager.RequestActivityUpload(document, SubmitButton);
                }
            });
        }
        private void OnDocumentLinkClick(object sender, RoutedEventArgs e)
        {
            // The link's DataContext is the WordwallDocument bound to that row of DocumentList.
            object dataContext = ((FrameworkElement)sender).DataContext;

            // Clicking the document already shown does nothing; any other choice rebuilds the
            // page, which also drops it from the switcher list.
            if (DataContext != dataContext)
            {
                DataContext = dataContext;
                Update();
            }
        }

        /// <summary>
        /// Ticks the boxes for the ids already stored on the document. This waits until each list's
        /// Loaded event, because before that the item containers holding the checkboxes may not
        /// exist.
        /// </summary>
        private void UpdateMetadata()
        {
            AgeBandsList.Loaded += (s, e) =>
            {
                if (((WordwallDocument)DataContext).MetadataAgeBandIds != null)
                {
                    foreach (int id in ((WordwallDocument)DataContext).MetadataAgeBandIds)
                    {
                        CheckBox tempCheckBox = GetCheckBoxFromAgeBandId(id);

                        if (tempCheckBox != null)
                        {
                            tempCheckBox.IsChecked = true;
                        }
                    }
                }
            };

            SubjectsList.Loaded += (s, e) =>
            {
                if (((WordwallDocument)DataContext).MetadataSubjectIds != null)
                {
                    foreach (int id in ((WordwallDocument)DataContext).MetadataSubjectIds)
                    {
                        CheckBox tempCheckBox = GetCheckBoxFromSubjectId(id);

                        if (tempCheckBox != null)
                        {
                            tempCheckBox.IsChecked = true;
                        }
                    }
                }
            };
        }

        /// <summary>
        /// Returns null when no subject has this id, so stored ids missing from
        /// WordwallApp.MetadataSubjects are skipped.
        /// </summary>
        private CheckBox GetCheckBoxFromSubjectId(int id)
        {
            foreach (IdNamePair subject in WordwallApp.MetadataSubjects)
            {
                if (subject.Id == id)
                {
                    ListBoxItem item = (ListBoxItem)SubjectsList.ItemContainerGenerator.ContainerFromItem(subject);
                    return item.TryFindChild<CheckBox>();
                }
            }
            return null;
        }

        /// <summary>
        /// Same lookup as GetCheckBoxFromSubjectId, against the age band list.
        /// </summary>
        private CheckBox GetCheckBoxFromAgeBandId(int id)
        {
            foreach (IdNamePair ageBand in WordwallApp.MetadataAgeBands)
            {
                if (ageBand.Id == id)
                {
                    ListBoxItem item = (ListBoxItem)AgeBandsList.ItemContainerGenerator.ContainerFromItem(ageBand);
                    return item.TryFindChild<CheckBox>();
                }
            }
            return null;
        }

        /// <summary>
        /// Rebuilds both id lists on the document from the checkbox states. Clearing first drops
        /// any id whose box was unticked. For example, if age bands 1, 2 and 3 exist and only 1 and
        /// 3 are ticked, MetadataAgeBandIds becomes [1, 3].
        /// </summary>
        private void RetreiveMetadata()
        {
            WordwallDocument document = this.DataContext as WordwallDocument;

            document.MetadataAgeBandIds.Clear();

            foreach (IdNamePair ageBand in WordwallApp.MetadataAgeBands)
            {
                ListBoxItem item = (ListBoxItem)AgeBandsList.ItemContainerGenerator.ContainerFromItem(ageBand);
                CheckBox tempCheckBox = item.TryFindChild<CheckBox>();
                if (tempCheckBox != null && tempCheckBox.IsChecked == true)
                {
                    document.MetadataAgeBandIds.Add(ageBand.Id);
                }
            }

            document.MetadataSubjectIds.Clear();

            foreach (IdNamePair subject in WordwallApp.MetadataSubjects)
            {
                ListBoxItem item = (ListBoxItem)SubjectsList.ItemContainerGenerator.ContainerFromItem(subject);
                CheckBox tempCheckBox = item.TryFindChild<CheckBox>();
                if (tempCheckBox != null && tempCheckBox.IsChecked == true)
                {
                    document.MetadataSubjectIds.Add(subject.Id);
                }
            }
        }
    }
}
