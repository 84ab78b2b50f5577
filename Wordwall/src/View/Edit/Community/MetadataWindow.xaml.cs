/*
 * Lets the user edit the title, description, age bands and subjects of an activity held in an
 * ActivityResponse. The window fills its controls from that object after loading. When Submit is
 * pressed it writes the edited values back into the same object, and it closes with DialogResult
 * true only if ShowMetadataMessage does not keep it open. Age bands and subjects are check boxes
 * inside list box item templates. Each one is reached through the list's item container and a
 * search of its children, matched by id against WordwallApp's metadata lists.
 */
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;

using MILATOR.Wordwall.Application;
using MILATOR.Wordwall.Services;
using MILATOR.Wordwall.View.Toolbox.UI;

namespace MILATOR.Wordwall.View.Edit.Community
{
    /// <summary>
    /// Interaction logic for MetadataWindow.xaml
    /// </summary>
    public partial class MetadataWindow : Window
    {
        // ------------- Construction ---------------

        private ActivityResponse activityResponse;

        public MetadataWindow(ActivityResponse activityResponse)
        {
            InitializeComponent();
            this.activityResponse = activityResponse;
            AgeBandsList.ItemsSource = WordwallApp.MetadataAgeBands;
            SubjectsList.ItemsSource = WordwallApp.MetadataSubjects;
            // Filling is deferred to Loaded because the list boxes create their item containers
            // only after layout. Before that, ContainerFromItem gives null and no check box could
            // be found.
            Loaded += (sender, e) => UpdateMetadata();
            WordwallApp.AttachOwner(this);
            SubmitButton.Click += (sender, e) => OnSubmitClick();
        }

        // ---------------------- Controls -----------------------

        private void UpdateMetadata()
        {
            TitleBox.Text = activityResponse.Title;
            DescriptionBox.Text = activityResponse.Description;

            // See: http://stackoverflow.com/questions/22228706/wpf-and-listbox-finding-controls-in-a-listboxitemtemplate

            if (activityResponse.AgeBandIds != null)
                foreach (var id in activityResponse.AgeBandIds)
                {
                    var checkbox = GetCheckBoxFromAgeBandId(id);
                    if (checkbox != null)
                        checkbox.IsChecked = true;
                }

            if (activityResponse.SubjectIds != null)
                foreach (var id in activityResponse.SubjectIds)
                {
                    var checkbox = GetCheckBoxFromSubjectId(id);
                    if (checkbox != null)
                        checkbox.IsChecked = true;
                }
        }

        /// <summary>
        /// Finds the check box for the first subject with the given id. It returns null for an id
        /// that is not in MetadataSubjects, and UpdateMetadata skips that id.
        /// </summary>
        private CheckBox GetCheckBoxFromSubjectId(int id)
        {
            foreach (var item in WordwallApp.MetadataSubjects)
                if (item.Id == id)
                {
                    var listBoxItem = (ListBoxItem)SubjectsList.ItemContainerGenerator.ContainerFromItem(item);
                    return listBoxItem.TryFindChild<CheckBox>();
                }

            return null;
        }


        /// <summary>
        /// Same lookup as for subjects, done against the age band list and its list box.
        /// </summary>
        private CheckBox GetCheckBoxFromAgeBandId(int id)
        {
            foreach (var item in WordwallApp.MetadataAgeBands)
                if (item.Id == id)
                {
                    var listBoxItem = (ListBoxItem)AgeBandsList.ItemContainerGenerator.ContainerFromItem(item);
                    return listBoxItem.TryFindChild<CheckBox>();
                }

            return null;
        }

        /// <summary>
        /// Rebuilds both id lists from scratch by visiting every listed item, so unchecked ids are
        /// dropped. Both arrays end up non-null, though possibly empty, and OnSubmitClick then
        /// reads their Length.
        /// </summary>
        private void RetreiveMetadata()
        {
            var ageBandIds = new List<int>();
            var subjectIds = new List<int>();

            activityResponse.Title = TitleBox.Text;
            activityResponse.Description = DescriptionBox.Text;

            // See: http://stackoverflow.com/questions/22228706/wpf-and-listbox-finding-controls-in-a-listboxitemtemplate

            foreach (var item in WordwallApp.MetadataAgeBands)
            {
                var listBoxItem = (ListBoxItem)AgeBandsList.ItemContainerGenerator.ContainerFromItem(item);
                var checkbox = listBoxItem.TryFindChild<CheckBox>();
                if (checkbox.IsChecked == true)
                    ageBandIds.Add(item.Id);
            }

            foreach (var item in WordwallApp.MetadataSubjects)
            {
                var listBoxItem = (ListBoxItem)SubjectsList.ItemContainerGenerator.ContainerFromItem(item);
                var checkbox = listBoxItem.TryFindChild<CheckBox>();
                if (checkbox.IsChecked == true)
                    subjectIds.Add(item.Id);
            }

            activityResponse.AgeBandIds = ageBandIds.ToArray();
            activityResponse.SubjectIds = subjectIds.ToArray();
        }

        private void OnSubmitClick()
        {
            RetreiveMetadata();

            // Empty subject or age band arrays are passed as flags. A true result keeps the window
            // open, while activityResponse already holds the edited values.
            if (WordwallApp.ShowMetadataMessage(activityResponse.Title, activityResponse.TemplateId, activityResponse.Description, activityResponse.SubjectIds.Length == 0, activityResponse.AgeBandIds.Length == 0))
                return;

            DialogResult = true;
            Close();
        }

        public override void OnApplyTemplate()
        {
            base.OnApplyTemplate();
            var closeButton = GetTemplateChild("Part_CloseButton") as Button;
            if (closeButton != null)
                closeButton.Click += (sender, e) =>
                {
                    // Closing through the template's close button reports false. It leaves
                    // activityResponse unchanged unless an earlier Submit attempt already wrote
                    // the edited values into it.
                    this.DialogResult = false;
                    Close();
                };
        }

    }
}
