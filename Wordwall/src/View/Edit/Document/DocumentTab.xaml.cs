/*
 * Shows the editor's stage pages inside PageContainer and switches between them when a stage
 * button is clicked, working on the shared DocumentManager.TheDocument. The constructor adds a
 * TemplatePage and subscribes to Stages.StageClicked. Clicking Template prunes the template
 * content and either abandons or keeps the file. Clicking any other stage runs
 * PreStageChangeActions for the stage being left, stores the new CurrentStage, then runs
 * PostStageChangeActions for the stage entered. RefreshStage syncs the stage bar with the document
 * and shows the matching page, creating it on first use and collapsing the others.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using MILATOR.Wordwall.Application;
using MILATOR.Wordwall.Application.Documents;
using MILATOR.Wordwall.View.Edit.Main;

namespace MILATOR.Wordwall.View.Edit.Document
{
    public partial class DocumentTab : UserControl
    {
        public DocumentTab()
        {
            InitializeComponent();
            // A TemplatePage is added at construction, so the container already holds a page
            // before any RefreshStage call.
            TemplatePage templatePage = new TemplatePage();
            PageContainer.Children.Add(templatePage);
            templatePage.Visibility = Visibility.Visible;
            Stages.StageClicked += new MainStageEventHandler(
            delegate(Object sender, MainStageEventArgs e)
            {
                if (sender == null || e == null)
                    return;

                if (e.Stage == MainStageEnum.Template)
                {
                    // TheEditor can be null; when it exists its data is pulled back first, so the
                    // pruning and emptiness test below see the latest edits.
                    if (DocumentManager.TheDocument.TheEditor != null)
                    {
                        DocumentManager.TheDocument.TheEditor.RetreiveData();
                    }

                    // Prune runs before the IsEmpty check, so the decision to abandon or keep the
                    // file is made on the pruned content.
                    DocumentManager.TheDocument.TheTemplate.ContentData.Prune();
                    if (DocumentManager.TheDocument.TheTemplate.ContentData.IsEmpty)
                    {
                        // Completely revert to template stage and abandon unused file
                        DocumentManager.OnFileAbandon();
                    }
                    else
                    {
                        // Keep file
                        DocumentManager.OnFileNew();
                    }
                    // The click is marked blocked, and this branch never assigns CurrentStage
                    // itself.
                    e.IsBlocked = true;
                }
                else
                {
                    // Let stages change as normal depending on where the document thinks its at
                    PreStageChangeActions();
                    // PreStageChangeActions must run before this assignment because it checks
                    // CurrentStage to decide which page is being left.
                    DocumentManager.TheDocument.CurrentStage = e.Stage;
                    // The flag is true only when the new stage equals FurthestStage; for example,
                    // with FurthestStage at Review, clicking Content passes false.
                    PostStageChangeActions(DocumentManager.TheDocument.FurthestStage == DocumentManager.TheDocument.CurrentStage);
                }
            });
        }

        public T GetPage<T>() where T : UIElement
        {
            // Returns null when no page of type T has been added to the container yet.
            T page = this.GetControl<T>();
            return (page);
        }

        // Actions which happen before the current DocumentStage changes
        public void PreStageChangeActions()
        {
            // Update Content on changing away from the Content Page
            if (DocumentManager.TheDocument.CurrentStage == MainStageEnum.Content)
            {
                // CurrentStage still holds the stage being left here, so the Content page's data
                // is saved and pruned before the switch.
                EnterContent.ContentPage page = this.GetControl<EnterContent.ContentPage>();
                page.RetreiveAndPruneData();
            }

            // Update Wordpad on changing away from the Wordpad Page
            if (DocumentManager.TheDocument.CurrentStage == MainStageEnum.Wordpad)
            {
                WordpadSetup.WordpadPage page = this.GetControl<WordpadSetup.WordpadPage>();
                page.RetreiveAndPruneData();
            }

            // Stop the preview of a previous game when leaving games page
            if (DocumentManager.TheDocument.CurrentStage == MainStageEnum.Game)
            {
                ChooseGame.GamePage gamePage = this.GetControl<ChooseGame.GamePage>();
                // The game preview is stopped so it does not keep running after the Game page is
                // left.
                gamePage.Preview.Stop();
            }
        }

        public void UpdateAvailableGames()
        {
            ChooseGame.GamePage page = this.GetControl<ChooseGame.GamePage>();
            // The Game page is created only when that stage is first shown, so it may not exist
            // yet.
            if (page != null)
                page.UpdateAvailableGames();
        }

        private void UpdateGamePage()
        {
            ChooseGame.GamePage page = this.GetControl<ChooseGame.GamePage>();
            if (page != null)
                page.Update();
        }

        // Actions which will happen after the current DocumentStage has just changed and the was the action that caused it to change
        public void PostStageChangeActions(bool isOnLastStage)
        {
            // Update the game library and achievements when jumping to the review
            if (DocumentManager.TheDocument.CurrentStage == MainStageEnum.Review)
            {
                // Review and Game both return early, so isOnLastStage is ignored for them and the
                // steps further down never run for these stages.
                UpdateAvailableGames();
                UpdateGamePage();
                DocumentManager.TheDocument.UpdateAchievements();
                return;
            }

            // Pre-populate the game library when jumping to the game library
            if (DocumentManager.TheDocument.CurrentStage == MainStageEnum.Game)
            {
                UpdateAvailableGames();
                UpdateGamePage();
                return;
            }

            // When the user has gone back to an earlier stage, Content only gets a preview
            // refresh, and every other stage skips the rest of this method.
            if (!isOnLastStage)
            {
                // Hack to update existing Content, incase the document was just opened
                if (DocumentManager.TheDocument.CurrentStage == MainStageEnum.Content)
                {
                    if (DocumentManager.TheDocument.TheEditor != null)
                        DocumentManager.TheDocument.TheEditor.UpdatePreview();
                }
                // Unless everything up to now has been completed, don't update
                return;
            }

            if (DocumentManager.TheDocument.CurrentStage == MainStageEnum.Content)
            {
                if (DocumentManager.TheDocument.TheEditor != null)
                {
                    // On the furthest stage, Content first resets the editor selection and then
                    // refreshes the preview.
                    DocumentManager.TheDocument.TheEditor.ResetSelection();
                    DocumentManager.TheDocument.TheEditor.UpdatePreview();                    
                }
            }

            // Only Wordpad and Webgame set the player mode from the game.
            if (DocumentManager.TheDocument.CurrentStage == MainStageEnum.Wordpad || DocumentManager.TheDocument.CurrentStage == MainStageEnum.Webgame)            
                ClassManager.SetPlayerModeFromGame();

            // Manual UI update
            WordwallApp.TheMainWindow.UpdateEditor();
        }

        /// <summary>
        /// Linear scan that returns the first child assignable to T, so a subclass of T also
        /// matches.
        /// </summary>
        private T GetControl<T>() where T : UIElement
        {
            foreach (UIElement element in PageContainer.Children)
            {
                if (element is T)
                    return (element as T);
            }
            return null;
        }

        public void RefreshStage(bool clearStagePages)
        {
            if (clearStagePages)
            {
                // Clearing discards every cached page, so the page for the current stage is
                // rebuilt by the creation step below.
                PageContainer.Children.Clear();
            }

            MainStageEnum stage = MainStageEnum.Template;

            // With no open document, the stage bar falls back to Template and the template,
            // content and game achievement labels are blanked.
            if (DocumentManager.TheDocument != null)
            {
                Stages.FurthestStage = DocumentManager.TheDocument.FurthestStage;
                Stages.CurrentStage = DocumentManager.TheDocument.CurrentStage;
                stage = DocumentManager.TheDocument.CurrentStage;
                DocumentManager.TheDocument.UpdateAchievements();
            }
            else
            {
                Stages.FurthestStage = stage;
                Stages.CurrentStage = stage;
                Stages.TemplateStageButton.Achievement = string.Empty;
                Stages.ContentStageButton.Achievement = string.Empty;
                Stages.GameStageButton.Achievement = string.Empty;
            }

            // If we are at the play stage, just start up the runtime in the Game window
            if (stage == MainStageEnum.Play)
            {
                // Play starts the game runtime and returns before any page visibility is touched,
                // so the previously shown page stays as it was.
                GameManager.Start();
                return;
            }

            bool found = false;
            foreach (UIElement element in PageContainer.Children)
            {
                // Every child is visited. Matching pages are made visible and all others are
                // collapsed, so if two pages of the matching type exist, both are shown.
                if ((element is TemplatePage && stage == MainStageEnum.Template)
                    || (element is EnterContent.ContentPage && stage == MainStageEnum.Content)
                    || (element is ChooseGame.GamePage && stage == MainStageEnum.Game)
                    || (element is WordpadSetup.WordpadPage && stage == MainStageEnum.Wordpad)
                    || (element is WebgameSetup.WebgamePage && stage == MainStageEnum.Webgame)
                    || (element is ReviewPage && stage == MainStageEnum.Review))
                {
                    element.Visibility = Visibility.Visible;
                    found = true;
                }
                else
                {
                    element.Visibility = Visibility.Collapsed;
                }
            }

            // No page of the current stage's type is loaded yet, so one is created here and kept
            // for later visits.
            if (!found)
            {
                UIElement element = null;
                if (stage == MainStageEnum.Template)
                    element = new TemplatePage();
                if (stage == MainStageEnum.Content)
                    element = new EnterContent.ContentPage();
                if (stage == MainStageEnum.Game)
                    element = new ChooseGame.GamePage();
                if (stage == MainStageEnum.Wordpad)
                    element = new WordpadSetup.WordpadPage();
                if (stage == MainStageEnum.Webgame)
                    element = new WebgameSetup.WebgamePage();
                if (stage == MainStageEnum.Review)
                    element = new ReviewPage();

                // Play was handled earlier, so this throws only for a stage value with no page
                // mapping.
                if (element == null)
                    throw new NotImplementedException();

                PageContainer.Children.Add(element);
                element.Visibility = Visibility.Visible;
            }
        }        
    }
}
