using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using MILATOR.Wordwall.Application;
using MILATOR.Wordwall.Localization;
using MILATOR.Wordwall.Services;
using MILATOR.Wordwall.View.Edit.Popup;
using MILATOR.Wordwall.View.Play;

namespace MILATOR.Wordwall.View.Edit.Registration
{
    /// <summary>
    ///     The user has the option to skip selecting a school, which they can do later.
    /// </summary>
    public partial class RegistrationPickSchoolWindow : System.Windows.Window
    {
        public RegistrationPickSchoolWindow(bool isStaged)
        {
            InitializeComponent();
            WordwallApp.AttachOwner(this);
            IsStaged = isStaged;
            NextButton.Visibility = IsStaged ? Visibility.Visible : Visibility.Collapsed;
            BackButton.Visibility = IsStaged ? Visibility.Visible : Visibility.Collapsed;
            OkButton.Visibility = IsStaged ? Visibility.Collapsed : Visibility.Visible;

            // For Dragging the Window
            MouseDown += (sender, e) =>
                             {
                                 if (e.LeftButton == MouseButtonState.Pressed)
                                     this.DragMove();
                             };

            SectionTitle.Text = MILATOR.Wordwall.Localization.Resources.RegistrationStageSchool;
            
            SearchButton.Click += (s, e) => Go();
            AddSchool.Click += (s, e) => { SearchResults.SelectedItem = null; Stage = StageWindowEnum.Next; Close(); };
            SearchText.PreviewKeyDown += (s, e) => { if(e.Key == Key.Enter || e.Key == Key.Return || e.Key == Key.Down) Go(); };
            BackButton.Click += (s, e) => { Stage = StageWindowEnum.Back; Close(); };
            NextButton.Click += (s, e) => { if (Validate()) { Stage = StageWindowEnum.Next; Close(); } };
            OkButton.Click += (sender, e) => { if (Validate()) { Stage = StageWindowEnum.Next; Close(); } };
            NextButton.IsEnabled = SchoolId != 0;
            OkButton.IsEnabled = SchoolId != 0;
            SearchResults.SelectionChanged += (s, e) => { NextButton.IsEnabled = SchoolId != 0; OkButton.IsEnabled = SchoolId != 0; };
            AddSchool.Visibility = Visibility.Visible;
        }

        /// <summary>
        /// True to show the next and previous buttons so that the window can be called from other 
        /// windows to create a registration workflow.  Called indirectly from the constructor so
        /// don't use anything from here unless you are confident it's been set up.
        /// </summary>
        public bool IsStaged { get; set; }

        /// <summary>
        /// Once the window has closed check this value to see what the wizard wants the user to do.  
        /// The in progress registration might end or cancel. Also used instead of DialogResult now 
        /// because the tricks I'm doing with staged windows were conflicting with .DialogResult;
        /// </summary>
        public StageWindowEnum Stage { get; private set; }

        public override void OnApplyTemplate()
        {
            base.OnApplyTemplate();

            var closeButton = this.GetTemplateChild("Part_CloseButton") as Button;
            closeButton.Click += (sender, e) => { Stage = StageWindowEnum.Cancel; Close(); };
        }

        /// <summary>
        /// False if the unique school identifier hasn't been chosen.
        /// </summary>
        /// <returns></returns>
        private bool Validate()
        {
            return SchoolId != 0;
        }

        /// <summary>
        /// Returns the id of the school that has been selected in the list results list.
        /// </summary>
        public int SchoolId
        {
            get
            {
                IdNamePair thisSchool = SearchResults.SelectedItem as IdNamePair;
                if (thisSchool == null) return 0;
                return thisSchool.Id;
            }
        }
    
        /// <summary>
        /// Searches for schools and displays results.
        /// </summary>
        private void Go()
        {
            SchoolSearchResponse response = ServiceManager.RequestSchoolSearch(SettingsManager.AppKey, SearchText.Text);
            SearchResults.ItemsSource = response==null?null:response.Schools;
            bool hasResults = response != null && response.Schools != null && response.Schools.Length > 0;
            SearchResults.Visibility = hasResults ? Visibility.Visible : Visibility.Collapsed;
            SearchError.Visibility = hasResults ? Visibility.Collapsed : Visibility.Visible; 
        }
    }
}
