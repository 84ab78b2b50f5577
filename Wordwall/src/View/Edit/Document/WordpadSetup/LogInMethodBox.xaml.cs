/*
 * Lets the user choose how names are entered, binding a shared option list to
 * ClassManager.Register.NameEntryMode. A selection that differs from the register's mode writes
 * it, notifies WordpadManager, updates the current document's achievements and selects the same
 * option in the mode boxes of other documents' Wordpad pages. ClassManager events enable or
 * disable the Pick option, and switch the mode to Pick or away from it when the pick-name default
 * changes.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Media.Animation;
using MILATOR.Webgames.Shared;
using MILATOR.Wordwall.Application;
using MILATOR.Wordwall.Application.Documents;
using MILATOR.Wordwall.View.Edit.Document.Shared;

namespace MILATOR.Wordwall.View.Edit.Document.WordpadSetup
{
    public partial class LogInMethodBox : UserControl
    {
        #region Private Variables

        /// <summary>
        /// Static, so every box binds the same option objects and an IsEnabled change appears in
        /// all of them.
        /// </summary>
        private static List<ClassModeOption> classModeOptions;

        #endregion


        #region Constructors
        
        public LogInMethodBox()
        {
            InitializeComponent();

            // Create options

            if (classModeOptions == null)
            {
                classModeOptions = ClassModeOption.CreateList();
            }

            // Events
            
            ModeList.ItemsSource = classModeOptions;
            ModeList.SelectionChanged += delegate(object sender, SelectionChangedEventArgs e)
            {
                // When another box pushes its selection here, the mode already matches, so the
                // propagation does not repeat or loop.
                if(ClassManager.Register.NameEntryMode != ((ClassModeOption)ModeList.SelectedItem).Mode)
                {
                        // Set entry mode

                        ClassManager.Register.NameEntryMode = ((ClassModeOption)ModeList.SelectedItem).Mode;

                        // fire message
                        
                        WordpadManager.OnNameEntryModeChanged(ClassManager.Register.NameEntryMode);

                        // update document achievements

                        DocumentManager.TheDocument.UpdateAchievements();

                        // Adjust other documents

                        ClassModeOption option = classModeOptions.Find(o => o.Mode == ClassManager.Register.NameEntryMode);

                        // Example: with three documents open, the two that are not current and
                        // show a Wordpad page get the option selected, and their handlers stop at
                        // the guard.
                        foreach(WordwallDocument wd in DocumentManager.Documents)
                        {
                            // Documents without a current tab, or whose tab holds no WordpadPage,
                            // are skipped.
                            if(wd != DocumentManager.TheDocument && wd.CurrentTab != null)
                            {
                                Edit.Document.DocumentTab tab = wd.CurrentTab;

                                WordpadPage page = tab.GetPage<WordpadPage>();

                                if(page != null)
                                {
                                    page.Mode.ModeList.SelectedItem = option;
                                }
                            }
                        }
                }
            };

            // externals

            ClassManager.PickNameAvailabilityChanged += delegate(object s, EventArgs e)
            {
                if (classModeOptions != null)
                {
                    foreach(ClassModeOption option in classModeOptions)
                    {
                        // Only the Pick option follows pick-name availability; every other option
                        // keeps its state.
                        if (option.Mode == NameModeEnum.Pick)
                        {
                            option.IsEnabled = ClassManager.IsPickNameAvailable;
                        }
                    }
                }
            };

            // Every constructed box subscribes to this static event, so each box runs this handler
            // when it fires.
            ClassManager.PickNameDefaultChanged += delegate(object s, EventArgs e)
            {
                if (ClassManager.IsPickNameDefault)
                {
                    ClassManager.Register.NameEntryMode = NameModeEnum.Pick;
                    WordpadManager.OnNameEntryModeChanged(ClassManager.Register.NameEntryMode);

                    UpdateSelection();
                }
                else
                {
                    // When the default is switched off, only a Pick mode is changed, and it falls
                    // back to Anon; other modes stay as they are.
                    if (ClassManager.Register.NameEntryMode == NameModeEnum.Pick)
                    {
                        ClassManager.Register.NameEntryMode = NameModeEnum.Anon;
                        WordpadManager.OnNameEntryModeChanged(ClassManager.Register.NameEntryMode);

                        UpdateSelection();
                    }
                }
            };
            // The selection handler is already attached, but it finds the mode unchanged and does
            // nothing.
            UpdateSelection();
        }
        #endregion

        #region Public Methods

        public void UpdateSelection()
        {
            // Find returns null when no option matches, which leaves the list with nothing
            // selected.
            ModeList.SelectedItem = classModeOptions.Find(c => c.Mode == ClassManager.Register.NameEntryMode);
        }

        #endregion
    }
}
