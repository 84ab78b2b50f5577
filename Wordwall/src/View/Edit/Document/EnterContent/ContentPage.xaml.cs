/*
 * Builds a content editor for the current document's template, shares it with the document and the
 * app, and hosts it on this page. Whether the user presses Next or Back, the page first pulls the
 * editor's data into the template and prunes it. Next then branches on the template's validity: it
 * moves on to the game stage, shows a stop message, or asks for confirmation. Back abandons the
 * file right away when the content is empty, and otherwise only after the user says yes to a
 * warning. Ctrl key shortcuts send undo, redo and clipboard actions to the shared editor.
 */
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Media.Animation;
using MILATOR.Wordwall.Application;
using MILATOR.Wordwall.Application.Documents;
using MILATOR.Wordwall.Core;
using MILATOR.Wordwall.Core.Exceptions;
using MILATOR.Wordwall.Core.Templates;
using MILATOR.Wordwall.Core.Templates.Validity;
using MILATOR.Wordwall.Localization;
using MILATOR.Wordwall.View.Edit.Controls.Properties;
using MILATOR.Wordwall.View.Edit.Controls.Tabs;
using MILATOR.Wordwall.View.Edit.Controls.Waiting;
using MILATOR.Wordwall.View.Edit.Editors;
using MILATOR.Wordwall.View.Edit.Popup;
using MILATOR.Wordwall.View.Toolbox;
using MILATOR.Wordwall.View.Edit.Main;
using MILATOR.Wordwall.Core.Templates.ContentEditors;

namespace MILATOR.Wordwall.View.Edit.Document.EnterContent
{
	public partial class ContentPage : UserControl
	{
        private List<PropertyControl> properties = new List<PropertyControl>();
        private WordwallGameBuildException _wordwallGameBuildException;

        public ContentPage()
        {
            InitializeComponent();

            // The first side tab can only be used when the app status is not Offline.
            SideTabs.Tab1.IsEnabled = (WordwallApp.Status != WordwallApp.StatusEnum.Offline);
            // The constructor builds a new editor on each call and stores the same instance in
            // WordwallApp.TheEditor and on the document, so the keyboard handler and
            // RetreiveAndPruneData act on the editor that is shown.
            WordwallApp.TheEditor = DocumentManager.TheDocument.TheEditor = EditorBuilder.Build(DocumentManager.TheDocument.TheTemplate);

            ContentTools.ActiveTools = this.ContentTools;
            if (ContentTools.ActiveTools != null)
            {
                ContentTools.ActiveTools.UpdateButtons();
            }

            // The side tabs are hidden only when the editor's ImageBank is DontUse. With
            // HighQuality, the search box is also switched over, which needs Box1 to be a
            // ContentSearchBox for the cast.
            bool isSearchBoxVisible = (DocumentManager.TheDocument.TheEditor.ImageBank != Wordwall.Core.Templates.ContentEditors.ImageBankEnum.DontUse);

            SideTabs.Visibility = isSearchBoxVisible ? Visibility.Visible : Visibility.Collapsed;

            if (DocumentManager.TheDocument.TheEditor.ImageBank == Wordwall.Core.Templates.ContentEditors.ImageBankEnum.HighQuality)
            {
                ((ContentSearchBox)SideTabs.Box1).SetToHighQuality();
            }

            // The drag layer is handed to the editor before the editor is added to the container.
            DocumentManager.TheDocument.TheEditor.DragLayer = DragLayer;
            // The container is cleared first so that it holds only the editor just built.
            EditorContainer.Children.Clear();
            EditorContainer.Children.Add(DocumentManager.TheDocument.TheEditor);

            // Next
            NextButton.Click += delegate
            {
                // Pulling and pruning the data before reading ValidityStatus makes the status
                // reflect the user's latest edits.
                RetreiveAndPruneData();

                ValidityEnum validity = DocumentManager.TheDocument.TheTemplate.ValidityStatus;
                // This runs after the validity value has been copied, so it cannot change which
                // branch is taken below.
                DocumentManager.TheDocument.TheEditor.EnsureDataNotBlank ();

                // The switch has no default, so any validity value not listed leaves the page
                // where it is.
                switch(validity)
                {
                    case ValidityEnum.OK:
                    // This status still lets the user advance.
                    case ValidityEnum.OKButBlockConversion :
                        GoToNextStage();
                        break;
                    case ValidityEnum.BlockProgress :
                    case ValidityEnum.BlockProgressAndConversion :
                        WordwallApp.ShowMessage (Localization.Resources.MessageBadActivityHeading, DocumentManager.TheDocument.TheTemplate.ValidityError, MessageEnum.Stop, false, false);
                        break;
                    case ValidityEnum.RequiresConfirmation :
							            // The warning offers a yes/no choice, and the page
							            // advances only when the result is exactly true. A false
							            // or null result keeps the user on this page.
							            bool? result = WordwallApp.ShowMessage (Localization.Resources.MessageActivityIssueHeading, DocumentManager.TheDocument.TheTemplate.ValidityError + "\r\n\r\n" + Localization.Resources.MessageActivityIssueBodySuffix, MessageEnum.Warning, true, false);

							            if (result == true)
							            {
							                GoToNextStage();
							            }

                        break;
                }
            };

			// Back
		    BackButton.Click += delegate
            {
				// The edits are saved before the IsEmpty check so that the check sees what the
				// user actually entered.
				RetreiveAndPruneData ();

				if (DocumentManager.TheDocument.TheTemplate.ContentData.IsEmpty)
				{
					DocumentManager.OnFileAbandon ();
					return;
				}

				MessageWindow messageWindow = new MessageWindow();
				messageWindow.Icon = MessageEnum.Warning;
				messageWindow.Heading = Localization.Resources.MessageBackToStartHeading;
				messageWindow.Body = Localization.Resources.MessageBackToStartBody;
				messageWindow.IsYesNo = true;
				messageWindow.ShowDialog ();

				// Only an explicit Yes abandons the file. Any other answer keeps the user here.
				if (messageWindow.YesNoCancelResult == true)
				{
					DocumentManager.OnFileAbandon ();
				}
			};

			// Keyboard
			this.PreviewKeyDown += new KeyEventHandler (delegate(object sender, KeyEventArgs e)
			{
				// Modifiers must equal Control exactly, so combinations such as Ctrl+Shift+Z do
				// not match. Setting Handled stops the key from being routed any further.
				if (e.KeyboardDevice.Modifiers == ModifierKeys.Control && WordwallApp.TheEditor != null)
				{
					if (e.Key == Key.Z) { WordwallApp.TheEditor.OnEditUndo (); e.Handled = true; }
					if (e.Key == Key.Y) { WordwallApp.TheEditor.OnEditRedo (); e.Handled = true; }
					if (e.Key == Key.C) { WordwallApp.TheEditor.OnEditCopy (); e.Handled = true; }
					if (e.Key == Key.X) { WordwallApp.TheEditor.OnEditCut (); e.Handled = true; }
					if (e.Key == Key.V) { WordwallApp.TheEditor.OnEditPaste (); e.Handled = true; }
				}
			});

        }

		public void GoToNextStage()
		{
			DocumentManager.TheDocument.CurrentStage = MainStageEnum.Game;
		}

        /// <summary>
        /// The order matters: the editor's data is retrieved, updated and re-indexed, the preview
        /// is stopped, and only then is the template content pruned, so the prune works on the data
        /// just pulled.
        /// </summary>
        public void RetreiveAndPruneData()
		{
			DocumentManager.TheDocument.TheEditor.RetreiveData();
            DocumentManager.TheDocument.TheEditor.UpdateData();
            DocumentManager.TheDocument.TheEditor.UpdateIndices();
		    DocumentManager.TheDocument.TheEditor.StopPreview();

			DocumentManager.TheDocument.TheTemplate.ContentData.Prune ();
		}
	}
}
