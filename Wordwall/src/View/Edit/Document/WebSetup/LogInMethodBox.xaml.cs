/*
 * Lets the user pick the class register's name-entry mode from an option list that every instance
 * of this box shares, and keeps other open documents' web game pages showing the same choice. A
 * selection change writes the mode to the register and passes it with the identities to the web
 * game manager. It then sets the matching option on each other document's page. The equality check
 * at the top stops those pages from repeating the work. A change in pick-name availability enables
 * or disables the Pick option.
 */
using System.Collections.Generic;
using System.Windows.Controls;
using MILATOR.Wordwall.Application;
using MILATOR.Wordwall.Application.Documents;
using MILATOR.Webgames.Shared;
using HorizontalAlignment=System.Windows.HorizontalAlignment;
using MILATOR.Wordwall.View.Edit.Document.Shared;

namespace MILATOR.Wordwall.View.Edit.Document.WebSetup
{
    public partial class LogInMethodBox : UserControl
    {
        /// <summary>
        /// Static, so every box lists the same option objects; an option found here can therefore
        /// be assigned directly as SelectedItem in another document's box.
        /// </summary>
        private static List<ClassModeOption> classModeOptions;

        public LogInMethodBox()
        {
            InitializeComponent();

            if (classModeOptions == null)
            {
                classModeOptions = ClassModeOption.CreateList();
            }
            ModeList.ItemsSource = classModeOptions;

            ModeList.SelectionChanged += delegate(object sender, SelectionChangedEventArgs e)
            {
                if (ClassManager.Register.NameEntryMode != ((ClassModeOption)ModeList.SelectedItem).Mode)
                {
                    ClassManager.Register.NameEntryMode = ((ClassModeOption)ModeList.SelectedItem).Mode;

                    WebgameManager.SetNameMode(ClassManager.Register.NameEntryMode, ClassManager.Register.Identities);

                    ClassModeOption classModeOption = classModeOptions.Find(delegate(ClassModeOption o) { return o.Mode == ClassManager.Register.NameEntryMode; });

                    foreach (WordwallDocument document in DocumentManager.Documents)
                    {
                        if (document != DocumentManager.TheDocument)
                        {
                            if (document.CurrentTab != null)
                            {
                                WebgameSetup.WebgamePage page = document.CurrentTab.GetPage<WebgameSetup.WebgamePage>();
                                if (page != null)
                                {
                                    page.Mode.ModeList.SelectedItem = classModeOption;
                                }
                            }
                        }
                    }
                }
            };

            // Each box adds its own handler to this static event, and because the options are
            // shared, every handler updates the same Pick option.
            ClassManager.PickNameAvailabilityChanged += delegate
            {
                if (classModeOptions != null)
                {
                    foreach (ClassModeOption classModeOption in classModeOptions)
                    {
                        if (classModeOption.Mode == NameModeEnum.Pick)
                        {
                            classModeOption.IsEnabled = ClassManager.IsPickNameAvailable;
                        }
                    }
                }
            };

            ClassManager.PickNameDefaultChanged += delegate
            {
            };

            // Runs after the selection handler is attached, so the initial selection goes through
            // it; nothing is written because the register already holds that mode.
            UpdateSelection();
        }

        public void UpdateSelection()
        {
            ModeList.SelectedItem = classModeOptions.Find(delegate(ClassModeOption c) { return c.Mode == ClassManager.Register.NameEntryMode; });
        }
    }
}
