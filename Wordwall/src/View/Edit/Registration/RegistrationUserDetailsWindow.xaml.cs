using System;
using System.CodeDom.Compiler;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using MILATOR.Wordwall.Application;
using MILATOR.Wordwall.Localization;
using MILATOR.Wordwall.Services;
using MILATOR.Wordwall.View.Edit.Popup;
using MILATOR.Wordwall.View.Toolbox.UI;

namespace MILATOR.Wordwall.View.Edit.Registration
{
    /// <summary>
    /// Captures the forename/surname at the end of a registration process.
    /// </summary>
    public partial class RegistrationUserDetailsWindow : System.Windows.Window
    {
        public RegistrationUserDetailsWindow(bool isStaged)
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

            SectionTitle.Text = MILATOR.Wordwall.Localization.Resources.RegistrationStageUser;

            NextButton.Click += (sender, e) =>
                        {
                            ReadPreferences();
                            string message = Validate();
                            if (message==null)
                            {
                                Stage = StageWindowEnum.Next;
                                Close();
                            }
                            else
                            {
                                WordwallApp.ShowMessage(null, message, MessageEnum.Stop);
                            }
                        };

            OkButton.Click += (sender, e) =>
            {
                ReadPreferences();
                string message = Validate();
                if (message == null)
                {
                    Stage = StageWindowEnum.Next;
                    Close();
                }
                else
                {
                    WordwallApp.ShowMessage(null, message, MessageEnum.Stop);
                }
            };

            this.BackButton.Click += (sender, e) => { Stage = StageWindowEnum.Back; Close(); };
            
            // Can't pre-check the checkboxes earlier because the item generator isn't set up because
            // it waits for the collection to be assigned.
            Loaded += (sender, e) =>
                          {
                              //*** Pre-check any previous preferences. ***
                              if (subjectIds != null)
                              {
                                  foreach (IdNamePair person in SubjectsList.ItemsSource)
                                  {
                                      ListBoxItem lbItem = (ListBoxItem)SubjectsList.ItemContainerGenerator.ContainerFromItem(person);

                                      CheckBox thisCheckBox = lbItem.TryFindChild<CheckBox>();
                                      
                                      foreach (int id in subjectIds)
                                      {
                                          if (id == person.Id)
                                          {
                                              thisCheckBox.IsChecked = true;
                                              break;
                                          }
                                      }
                                  }
                              }

                              if (ageBandIds != null)
                              {
                                  foreach (IdNamePair person in AgeBandsList.ItemsSource)
                                  {
                                      ListBoxItem lbItem = (ListBoxItem)AgeBandsList.ItemContainerGenerator.ContainerFromItem(person);
                                      CheckBox thisCheckBox = lbItem.TryFindChild<CheckBox>();
                                      foreach (int id in ageBandIds)
                                      {
                                          if (id == person.Id)
                                          {
                                              thisCheckBox.IsChecked = true;
                                              break;
                                          }
                                      }
                                  }
                              }
                          };  
        }

        /// <summary>
        /// Set by the constructor.  If true then shows the left/right buttons to indicate
        /// that this is a staged registration workflow.
        /// </summary>
        public bool IsStaged { get; set; }

        /// <summary>
        /// Once the window has closed check this value to see what the wizard wants the user to do.  
        /// The in progress registration might end or cancel. Also used instead of DialogResult now 
        /// because the tricks I'm doing with staged windows were conflicting with .DialogResult;
        /// </summary>
        public StageWindowEnum Stage { get; private set; }

        /// <summary>
        /// Basic validation that all fields have been filled in.  The detailed part is that
        /// a default jobId of 0 is not allowed as a server side triggered error.
        /// </summary>
        /// <returns></returns>
        private string Validate()
        {
            if (isJobsAvailable && Job == 0) return MILATOR.Wordwall.Localization.Resources.RegistrationPreferencesMissingJob;
            if (AgeBands.Count == 0) return MILATOR.Wordwall.Localization.Resources.RegistrationPreferencesMissingAgeBand;
            if (Subjects.Count == 0) return MILATOR.Wordwall.Localization.Resources.RegistrationPreferencesMissingSubject;

            if (string.IsNullOrWhiteSpace(this.Forename)) return MILATOR.Wordwall.Localization.Resources.RegistrationUserMissingForename;
            if (string.IsNullOrWhiteSpace(this.Surname)) return MILATOR.Wordwall.Localization.Resources.RegistrationUserMissingSurname;
            return null;
        }

        public override void OnApplyTemplate()
        {
            base.OnApplyTemplate();

            var closeButton = this.GetTemplateChild("Part_CloseButton") as Button;
            closeButton.Click += (sender, e) => { Stage = StageWindowEnum.Cancel; Close(); };
        }

        /// <summary>
        /// Passed back to the caller.
        /// </summary>
        public string Forename
        {
            get { return ForenameBox.Text;}
            set { ForenameBox.Text = value;}
        }

        /// <summary>
        /// Passed back to the caller.
        /// </summary>
        public string Surname
        {
            get { return SurnameBox.Text;}
            set { SurnameBox.Text = value; }
        }

        /// <summary>
        /// Passed back to the caller, who will generally store it as a semi-colon
        /// delimited string.
        /// </summary>
        public List<int> AgeBands { get; private set; }

        /// <summary>
        /// Passed back to the caller, who will generally store it as a semi-colon
        /// delimited string.
        /// </summary>
        public List<int> Subjects { get; private set; }

        private bool isJobsAvailable;
        private int[] ageBandIds;
        private int[] subjectIds;

        /// <summary>
        /// Passed back to the caller.
        /// </summary>
        public int Job { get; private set; }

        /// <summary>
        /// If an already registered user is coming back to registration to edit their preferences then
        /// this lets us preset the saved values.
        /// </summary>
        /// <param name="jobId"></param>
        /// <param name="subjectIds"></param>
        /// <param name="ageBandIds"></param>
        /// <param name="jobs"></param>
        /// <param name="subjects"></param>
        /// <param name="ageBands"></param>
        public void SetPreferenceChoices(int jobId, int[] subjectIds, int[] ageBandIds, IdNamePair[] jobs, IdNamePair[] subjects, IdNamePair[] ageBands)
        {
            if (jobs == null || jobs.Length == 0)
            {
                JobsRoot.Visibility = Visibility.Collapsed;
                isJobsAvailable = false;
            }
            else
            {
                JobsList.ItemsSource = jobs;
                foreach (IdNamePair job in jobs)
                {
                    if (job.Id == jobId) 
                    {
                        JobsList.SelectedItem = job;
                        break;
                    }
                }
                JobsRoot.Visibility = Visibility.Visible;
                isJobsAvailable = true;
            }

            SubjectsList.ItemsSource = subjects;
            AgeBandsList.ItemsSource = ageBands;
            this.ageBandIds = ageBandIds;
            this.subjectIds = subjectIds;
        }

        /// <summary>
        /// Stores the chosen preferences in the local variables. Search through the lists
        /// for items that are checked.  The second loop needs to be done via containers because
        /// the UI has not yet initialised the list.
        /// </summary>
        private void ReadPreferences()
        {
            // try find all items in the lists that are checked. (Job is a combo)
            if (JobsList.SelectedItem == null)
            {
                Job = 0;
            }
            else
            {
                Job = ((IdNamePair)JobsList.SelectedItem).Id;
            }

            AgeBands = new List<int>();
            foreach (IdNamePair idNamePair in AgeBandsList.ItemsSource)
            {
                ListBoxItem lbItem = (ListBoxItem)AgeBandsList.ItemContainerGenerator.ContainerFromItem(idNamePair);
                CheckBox thisCheckBox = lbItem.TryFindChild<CheckBox>();
                if (thisCheckBox.IsChecked == true) AgeBands.Add(idNamePair.Id);
            }

            Subjects = new List<int>();
            foreach (IdNamePair idNamePair in SubjectsList.ItemsSource)
            {
                ListBoxItem lbItem = (ListBoxItem)SubjectsList.ItemContainerGenerator.ContainerFromItem(idNamePair);
                CheckBox thisCheckBox = lbItem.TryFindChild<CheckBox>();
                if (thisCheckBox.IsChecked == true) Subjects.Add(idNamePair.Id);
            }
        }
    }
}
