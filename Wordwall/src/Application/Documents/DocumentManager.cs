namespace MILATOR.Wordwall.Application.Documents
{
  #region USING...
  using System;
  using System.Collections.Generic; 
  using System.Collections.ObjectModel;
  using System.Windows.Input;
  using System.Windows.Media.Imaging;
  using System.Windows.Threading;
  using Managers;
  using Toolbox.Collections;
  using Template = Core.Templates.Template;
  using Conversion = Core.Conversion.ConversionManager;
  using IO = System.IO;
  using Forms = System.Windows.Forms;
  using Localization;
  using Toolbox.Threading;
  using View.Toolbox.Threading;
  using View.Edit.Main;
  using View.Edit.Popup;
  using Wwf;
  #endregion

  /// <summary>The entry point for manipulating all documents.</summary>
  public static class DocumentManager
  {
    /// <summary>Gets or sets the error.</summary>
    /// <value>The error.</value>
    public static string Error { get; set; }

    /// <summary>Moves the specified document to be at the top of the document list.</summary>
    /// <param name="document">The document.</param>
    public static void MoveToFirst(WordwallDocument document)
    {
      // Only a document already in the list is moved. An unknown document is not added, because
      // Insert runs only when Remove succeeds.
      if (Documents.Remove(document))
      {
        Documents.Insert(0, document);
      }
    }

    #region AUTOSAVE...

    /// <summary>
    /// Collapses repeated ready signals into one pending autosave, so only one delayed save thread
    /// is queued at a time.
    /// </summary>
    private static bool isAwaitingAutosave = false;
    /// <summary>Occurs if the entire document has been modified.</summary>
    public static EventHandler HasScreenshotAndThumbnailChanged;
    /// <summary>Occurs if the entire document has been modified.</summary>
    public static EventHandler ModifiedChanged;
    /// <summary>Occurs if auto save is possible or not.</summary>
    public static EventHandler IsAutoSaveReadyChanged;

    static DocumentManager()
    {
      Documents = new ObservableCollection<WordwallDocument>();
      ImportResources = new ObservableList<Resource>();
      IsAutoSaveReadyChanged += delegate(object sender, EventArgs e) { OnAutoSaveReady(); };
    }

    private static void OnAutoSaveReady()
    {
      if (!isAwaitingAutosave)
      {
        // Give it 20 seconds and then look for document changes
        isAwaitingAutosave = true;

        // Wait on a background thread, then execute the save routine on the UI thread
        ThreadManager autoSaveThread = new ThreadManager(
          ThreadEnum.DispatchToMain,
          20000,
          1,
          ThreadProtectionEnum.Application);
        // The flag is cleared only after the save has run. A ready signal raised during the 20
        // second wait is absorbed by the pending save, and one raised after the save starts a new
        // round.
        autoSaveThread.Execute += 
          delegate(Object s2, ThreadEventArgs e2) 
          {
            DoAutoSave();
            isAwaitingAutosave = false;
          };
        autoSaveThread.Start();
      }
    }

    /// <summary>Clears the tempory autosave files.</summary>
    public static void ClearAutoSave()
    {
      try
      {
        string[] FileList = IO.Directory.GetFiles(tempDirectory, "*.ww");
        foreach (string FileName in FileList)
        {
          IO.File.Delete(FileName);
        }
      }
      catch (Exception)
      {
        // Error handling is tricky in this critical area
      }
    }

    /// <summary>Deletes the autosave file if it exists.</summary>
    /// <param name="document">The document.</param>
    public static void DeleteAutoSave(WordwallDocument document)
    {
      try
      {
        // Must match the naming in DoAutoSave, or the autosave file survives the close and is
        // offered for recovery later.
        string fileName = tempDirectory + document.Guid + ".ww";
        IO.File.Delete(fileName);
      }
      catch (Exception)
      {
        // Error handling is tricky in this critical area
      }
    }

    private static string tempDirectory
    {
      get
      {
        // GetTempPath ends with a separator, so the folder names can be appended directly.
        return IO.Path.GetTempPath() + "wordwall3\\autosave\\"; 
      }
    }

    /// <summary>Gets a value indicating whether is autosave restorable.</summary>
    /// <value><c>true</c> if this instance is autosave restorable; otherwise, <c>false</c>.</value>
    public static bool IsAutoSaveRestorable
    {
      get
      {
        try
        {
          string[] FileList = IO.Directory.GetFiles(tempDirectory, "*.ww");
          // GetFiles throws when the folder has never been created. The catch turns that into
          // false.
          return FileList != null && FileList.Length > 0;
        }
        catch (Exception)
        {
          // Error handling is tricky in this critical area
          return false;
        }
      }
    }

    /// <summary>Restores the autosave.</summary>
    public static void RestoreAutoSave()
    {
      try
      {
        string[] fileList = IO.Directory.GetFiles(tempDirectory, "*.ww");
        int i = 0;
        foreach (string fileName in fileList)
        {
          // For a ".ww" path this sets TheDocument to the opened document, so the following lines
          // act on the recovered copy.
          OnFileOpen(fileName);
          // A recovered document points at its temp autosave file. This flag makes OnFileSave go
          // through Save As, so the user picks a real location.
          TheDocument.IsAutoSaveRecovered = true;
          // Recovered documents are numbered in list order. With three autosave files the titles
          // end in 1, 2 and 3.
          TheDocument.Title = Resources.FileRecoveryTitle + ++i;
          TheDocument.SetMajorModification();
        }
      }
      catch (Exception)
      {
        // Error handling is tricky in this critical area
      }
    }

    /// <summary>Does the auto save.</summary>
    private static void DoAutoSave()
    {
      try
      {
        foreach (WordwallDocument document in Documents)
        {
          if (document.IsAutoSaveReady)
          {
            IO.FileStream fileStream = null;
            try
            {
              String fileDirectory = tempDirectory;
              // Cleared before writing, so a failed write is not retried until the document is
              // marked ready again.
              document.IsAutoSaveReady = false;

              // Form the temp directory
              if (!IO.Directory.Exists(fileDirectory))
              {
                IO.Directory.CreateDirectory(fileDirectory);
              }

              // Form the temp file names
              String fileName = fileDirectory + document.Guid + ".ww";

              // Open the file
              fileStream = new IO.FileStream(fileName, IO.FileMode.Create);

              // Save the project
              document.Save(fileStream, false);
            }
            catch (Exception)
            {
              // Error handling is tricky in this critical area
            }
            finally
            {
              if (fileStream != null)
              {
                fileStream.Close();
              }
            }
          }
        }
      }
      catch (Exception)
      {
        // Error handling is tricky in this critical area
      }
    }

    #endregion

    #region DESERIALISED DOCUMENTS

    /// <summary>Gets the imported resources.</summary>
    public static ObservableList<Resource> ImportResources { get; private set; }

    private static WordwallDocument theDocument;

    /// <summary>Gets the TheDocument.</summary>
    /// <value>The the document.</value>
    public static WordwallDocument TheDocument
    {
      get { return theDocument;}
      set 
      {
        // Setting the same document again skips the window and stage refresh.
        if (value == theDocument)
        {
          return;
        }
        theDocument = value;
        WordwallApp.TheMainWindow.UpdateDocumentSelection();
        theDocument.UpdateStageVisibility();
      }
    }
      

    // The various open project documents.
    public static ObservableCollection<WordwallDocument> Documents { get; private set; }

    #endregion

    #region NEW...

    /// <summary>Called when [file new].</summary>
    public static void OnFileNew()
    {
      // If there's already a docuement with no title then use it. 
      foreach (WordwallDocument document in Documents)
      {
        // A document still at the Template stage is reused, so repeated New commands do not pile
        // up empty documents.
        if (document.FurthestStage == MainStageEnum.Template)
        {
          TheDocument = document;
          return;
        }
      }

      // Otherwise create a new document
      WordwallDocument newDocument = new WordwallDocument();
      newDocument.CurrentStage = MainStageEnum.Template;
      Documents.Add(newDocument);
      TheDocument = newDocument;
    }
    #endregion

    #region CLOSE...

    /// <summary>Called when [file close].</summary>
    public static void OnFileClose(WordwallDocument document)
    {
      // Captured before the document is removed, because afterwards it can no longer be compared
      // with TheDocument.
      bool closeCurrent = (document == TheDocument);

      // Check if the document needs prompting
      if (document.IsPromptToSaveNeeded)
      {
        MessageWindow messageWindow = new MessageWindow();
        messageWindow.IsYesNo = true;
        messageWindow.Icon = MessageEnum.Warning;
        messageWindow.Heading = Resources.MessageSaveHeading.Replace("{0}", document.Title);
        messageWindow.Body = Resources.MessageSaveBody.Replace("{0}", document.Title);
        messageWindow.ShowDialog();
        // A true result means save first. A null result means cancel, so the document stays open.
        // A false result falls through and closes without saving.
        if (messageWindow.YesNoCancelResult == true)
        {
          try
          {
            OnFileSave(document);
          }
          catch (UserCancelledException)
          {
            return;
          }
          catch (Exception e)
          {
            ServiceManager.RequestReportError(e.ToString());
            return;
          }
        }
        else if (messageWindow.YesNoCancelResult == null)
        {
          return;
        }
      }

      // Removing the autosave file stops a deliberately closed document from being offered for
      // recovery.
      DeleteAutoSave(document);

      // Delete the document
      Documents.Remove(document);
      // The list is never left empty. OnFileNew adds the new document at the end.
      if (Documents.Count == 0)
      {
        OnFileNew();
      }

      // If closing the current document then set a new current
      if (closeCurrent)
      {
        // The last document in the list becomes current. After an empty list this is the document
        // OnFileNew just created.
        TheDocument = Documents[Documents.Count - 1];
      }
    }

    /// <summary>Called when file close is requested AND it is ok to delete.</summary>
    public static void OnFileAbandon()
    {
      // Delete the document without prompting
      Documents.Remove(TheDocument);
      // OnFileNew may reuse an existing Template-stage document rather than add a new one.
      OnFileNew();
    }

    /// <summary>Called when file close is requested for 'the' document.</summary>
    public static void OnFileClose()
    {
      if (TheDocument != null)
      {
        try
        {
          OnFileClose(TheDocument);
        }
        catch (UserCancelledException)
        {
          // If the document is unchanged, or the system cancelled the operation then do nothing
        }
        catch (Exception e)
        {
          ServiceManager.RequestReportError(e.ToString());
        }
      }
    }

    /// <summary>Called when file close is requested all.</summary>
    public static void OnFileCloseAll()
    {
      // OnFileExit removes every document unless the user cancels a save prompt. A fresh document
      // is created only when all of them were removed.
      OnFileExit();
      if (Documents.Count == 0)
      {
        // Create an empty document
        OnFileNew();
      }
    }

    /// <summary>Closes all documents but one</summary>
    /// <param name="documentToStayOpen">The document to stay open.</param>
    public static void OnFileCloseAllButThis(WordwallDocument documentToStayOpen)
    {
      if (Documents == null || documentToStayOpen == null || !Documents.Contains(documentToStayOpen))
      {
        return;
      }

      // Tidy up all documents
      List<WordwallDocument> copyList = new List<WordwallDocument>();
      foreach (WordwallDocument document in Documents)
      {
        if (document != documentToStayOpen)
        {
          copyList.Add(document);
        }
      }

      foreach (WordwallDocument document in copyList)
      {
        // Check if the document needs prompting
        if (document.IsPromptToSaveNeeded)
        {
          // Made current before prompting, so the user sees the document the question refers to.
          TheDocument = document;
          MessageWindow messageWindow = new MessageWindow();
          messageWindow.IsYesNo = true;
          messageWindow.Icon = MessageEnum.Warning;
          messageWindow.Heading = Resources.MessageSaveHeading.Replace("{0}", document.Title);
          messageWindow.Body = Resources.MessageSaveBody.Replace("{0}", document.Title);
          messageWindow.ShowDialog();
          if (messageWindow.YesNoCancelResult == true)
          {
            try
            {
              OnFileSave(document);
            }
            catch (UserCancelledException)
            {
              // A cancel stops the loop. Documents already removed stay closed, and the rest stay
              // open.
              return;
            }
            catch (Exception e)
            {
              ServiceManager.RequestReportError(e.ToString());
              return;
            }
          }
          else if (messageWindow.YesNoCancelResult == null)
          {
            return;
          }
        }

        // Delete the document
        Documents.Remove(document);
      }

      // Only reached when every other document was closed, saved or discarded.
      TheDocument = documentToStayOpen;
    }

    /// <summary>Called when [file exit]. Returns false if exit cancelled</summary>
    public static bool OnFileExit()
    {
      // Repeat until all project documents have been removed
      while (Documents.Count != 0)
      {
        // Documents are handled from last to first, so RemoveAt always works on the end of the
        // list.
        int documentIndex = Documents.Count - 1;

        // Tidy up the document
        WordwallDocument document = Documents[documentIndex];
        if (document.IsPromptToSaveNeeded)
        {
          TheDocument = document;
          MessageWindow messageWindow = new MessageWindow();
          messageWindow.IsYesNo = true;
          messageWindow.Icon = MessageEnum.Warning;
          messageWindow.Heading = Resources.MessageSaveHeading.Replace("{0}", document.Title);
          messageWindow.Body = Resources.MessageSaveBody.Replace("{0}", document.Title);
          messageWindow.ShowDialog();
          if (messageWindow.YesNoCancelResult == true)
          {
            try
            {
              OnFileSave(document);
            }
            catch (UserCancelledException)
            {
              return false;
            }
            catch (Exception e)
            {
              ServiceManager.RequestReportError(e.ToString());
              return false;
            }
          }
          else if (messageWindow.YesNoCancelResult == null)
          {
            return false;
          }
        }

        // Delete the document
        Documents.RemoveAt(documentIndex);
      }

      return true;
    }


    #endregion

    #region SHARE...

    /// <summary>Called when the editor indicates the share option has been chosen</summary>
    public static void OnFileShare()
    {
      // Must have website access, be allowed to share, and we must have a game to share
      if (WordwallApp.IsSharingAllowed && TheDocument != null && TheDocument.IsShareable)
      {
        // Captured locally so the screenshot thread works on this document even if the current
        // document changes meanwhile.
        WordwallDocument document = TheDocument;
        document.ClearScreenshots();
        ThreadManager screenshotManager = new ThreadManager(
          ThreadEnum.SingleWorker,
          0,
          1,
          ThreadProtectionEnum.Page);
        screenshotManager.Execute +=
          delegate(Object sender, ThreadEventArgs args )
          {
            // Take the screenshots
            IO.MemoryStream screenshotOut;
            IO.MemoryStream thumbnailOut; 
            ScreenshotManager.GetScreenshot(document, out screenshotOut, out thumbnailOut,
              new System.Windows.Size(1024, 768), ScreenshotTypeEnum.Screenshot);

            // The streams are assigned on the main thread, since the document is owned by the UI
            // thread.
            ThreadManager.DispatchToMain(
              new Action(
                delegate
                {
                  // Put the stream result into the correct places
                  document.ScreenshotStream = screenshotOut;
                  document.ThumbnailStream = thumbnailOut;
                }),
              DispatcherPriority.Normal);
          };

        // Start the screenshot thread
        screenshotManager.Completed +=
          delegate(Object sender, EventArgs args)
          {
            // Runs when the thread completes, so the sharing page opens after the screenshots are
            // taken.
            WordwallApp.TheMainWindow.ShowCommunity();
            WordwallApp.TheMainWindow.CommunityTab.DisplaySharing();
          };
        screenshotManager.Start();
      }
    }

    #endregion

    #region SAVE...

    /// <summary>Called when [file save].</summary>
    /// <param name="document">The document.</param>
    public static void OnFileSave(WordwallDocument document)
    {
      // If the document is untitled then call the save as
      if (string.IsNullOrWhiteSpace(document.FilePath) || document.IsAutoSaveRecovered)
      {
        // Untitled and recovered documents always go through Save As. Save As also handles the
        // share prompt.
        OnFileSaveAs(document); 
        return;
      }

      if (!document.Save()) // If we do a save as we don't need to call the prompt for share because the save as will do it.
      {
        throw new UserCancelledException();
      }
    }

    /// <summary>Closes the just untitled blanks.</summary>
    private static void CloseUntitled()
    {
      // Do nothing if not enough documents
      if (Documents.Count < 2)
      {
        // A single document is never closed here, so at least one document stays open.
        return;
      }

      // Close untitled ones
      List<WordwallDocument> copyList = new List<WordwallDocument>();
      foreach (WordwallDocument document in Documents)
      {
        if (document.IsUntitled)
        {
          // Untitled blanks are collected first and removed afterwards, to avoid changing the
          // collection while enumerating it.
          copyList.Add(document);
        }
      }
      
      // Delete the list of empty untitled documents created during list opening
      foreach (WordwallDocument document in copyList)
      {
        Documents.Remove(document);
      }
    }

    /// <summary>Open a given stream, title, description, activity id, age band ids and subject ids.</summary>
    /// <param name="stream">The stream</param>
    /// <param name="title">The title, or <see langword="null"/> to use the file name</param>
    /// <param name="description">The description.</param>
    /// <param name="activityId">The activity id.</param>
    /// <param name="ageBandIds">The age band ids.</param>
    /// <param name="subjectIds">The subject ids.</param>
    public static void OnFileOpen(IO.Stream stream, string title, string description, int activityId, int[] ageBandIds, int[] subjectIds)
    {
      // Do nothing if the stream doesn't exist
      if (stream == null)
      {
        return;
      }

      // Create a document from the file path
      WordwallDocument document = new WordwallDocument();
      // Set options
      document.Title = string.IsNullOrWhiteSpace(title) ? null : title;

      // If it opens then add it
      if (document.Open(stream))
      {
        Documents.Add(document);

        // Then override settings WHICH WE WANT ONCE
        document.ActivityId = activityId;

        TheDocument = document;
        // Untitled blanks are closed only after the opened document has been added and made
        // current.
        CloseUntitled();

        // Open and save via inetrnet parameters
        document.Description = description;

        document.MetadataAgeBandIds.Clear();
        document.MetadataAgeBandIds.AddRange(ageBandIds);

        document.MetadataSubjectIds.Clear();
        document.MetadataSubjectIds.AddRange(subjectIds); 

        // Marks the document changed, because the description and metadata above differ from the
        // stored content.
        document.SetMinorModification();
      }
      else if (document.IsLicencingError)
      {
        WordwallApp.ShowLicenceError();
      }
      else
      {
        // Put up the open error
        WordwallApp.ShowMessage(Resources.MessageFileErrorHeading, Resources.MessageFileErrorBody,
          MessageEnum.Stop, false, true);
      }
    }

    /// <summary>
    /// Open a given stream, title, description, activity id, age band ids and subject ids.
    /// </summary>
    /// <param name="stream">The stream</param>
    /// <returns>The <see cref="WordwallDocument"/> or <see langword="null"/> if the stream is null.</returns>
    public static WordwallDocument OnFileOpen(IO.Stream stream)
    {
      // Do nothing if the stream doesn't exist
      if (stream == null)
      {
        return null;
      }

      // Create a document from the file path
      WordwallDocument document = new WordwallDocument();
      
      // If it opens then add it
      if (document.Open(stream))
      {
        return document;
      }

      return null;
    }


    /// <summary>Called when [file open].</summary>
    public static void OnFileOpen(string fileName)
    {
      // Ensure its not already open
      foreach (WordwallDocument document in Documents)
      {
        if (document.FilePath == fileName)
        {
          TheDocument = document;
          return;
        }
      }

      // Only exact "ww" and "wwf" extensions are recognised. Anything else gets the generic open
      // error.
      string extension = WordwallDocument.GetExtension(fileName);
      switch (extension)
      {
        case "ww":
          // Create a document from the file path
          WordwallDocument wwDocument = new WordwallDocument();
          wwDocument.FilePath = fileName;

          // If it opens then add it
          if (wwDocument.Open())
          {
            Documents.Add(wwDocument);
            TheDocument = wwDocument;
            wwDocument.CurrentTab.Stages.ContentStageButton.IsSkipped = wwDocument.TheTemplate.IsContentEntrySkipped;
              
            CloseUntitled();
          }
          else 
          {
            if (wwDocument.IsLicencingError)
            {
              WordwallApp.ShowLicenceError();
            }
            else
            {
              WordwallApp.ShowMessage(Resources.MessageFileErrorHeading, Resources.MessageFileErrorBody,
                MessageEnum.Stop, false, true);
            }
          }
          break;
        case "wwf":
          // The content is the 3rd step, unless its the survey which is a special case
          if (WwfImporter.Open(fileName))
          {
            // An imported activity whose template is invalid opens on the Content stage for
            // correction. Otherwise it opens ready to play on the Game stage.
            if (WwfImporter.TheDocument.TheTemplate.ValidityStatus == Core.Templates.Validity.ValidityEnum.BlockProgress)
            {
              WwfImporter.TheDocument.CurrentStage = MainStageEnum.Content;
            }
            else
            {
              WwfImporter.TheDocument.CurrentStage = MainStageEnum.Game;
            }

            Documents.Add(WwfImporter.TheDocument);
            TheDocument = WwfImporter.TheDocument;
            CloseUntitled();
          }
          else
          {
            // Put up the open error
            WordwallApp.ShowMessage(Resources.MessageFileErrorHeading, Resources.MessageFileErrorWwfBody,
              MessageEnum.Stop);
          }
          break;
        default:
          // Put up the open error
          WordwallApp.ShowMessage(Resources.MessageFileErrorHeading, Resources.MessageFileErrorBody,
            MessageEnum.Stop);
          break;
      }
    }

    /// <summary>Called when [file open].</summary>
    public static void OnFileOpen()
    {
      // Bring in a dialog which allows the selection of a file
      Forms.OpenFileDialog openFileDialog = new Forms.OpenFileDialog();
      openFileDialog.Filter = Resources.FileOpenWordwallFiles + " (*.ww;*.wwf)|*.ww;*.wwf|" + Resources.FileOpenAllFiles + " (*.*)|*.*";
      openFileDialog.FilterIndex = 1;

      if (openFileDialog.ShowDialog() == Forms.DialogResult.OK)
      {
        OnFileOpen(openFileDialog.FileName);
      }
      else
      {
        // Cancelling is signalled by UserCancelledException. Callers must catch it to tell a
        // cancel apart from a failure.
        throw new UserCancelledException();
      }
    }

    /// <summary>Called when [file save as]. Returns true if the save was successful.</summary>
    public static void OnFileSaveAs(WordwallDocument document)
    {
      // Bring in a dialog which allows the selection of a file
      Forms.SaveFileDialog saveFileDialog = new Forms.SaveFileDialog();

      // Select a file name
      saveFileDialog.FileName = document.Title;

      // Set the dialog options
      saveFileDialog.Filter = Resources.FileOpenWordwallFiles + " (*.ww)|*.ww|" + Resources.FileOpenAllFiles + " (*.*)|*.*";
      saveFileDialog.FilterIndex = 1;

      if (saveFileDialog.ShowDialog() == Forms.DialogResult.OK)
      {
        // The path is assigned before saving. When Save returns false the new path stays on the
        // document.
        document.FilePath = saveFileDialog.FileName;

        // Ensure that save was ok
        if (document.Save())
        {
          // Prompt for sharing
          if (document.ActivityId == 0 && document.IsShareable)
          {
            bool? result = WordwallApp.ShowMessage(Resources.ReviewShareLongTitle, Resources.MessageSharePromptBody,
                                                   MessageEnum.Question, true);
            if (result == true)
            {
              OnFileShare();
            }
          }
          // Cleared only after a successful save, so a failed save keeps forcing Save As.
          document.IsAutoSaveRecovered = false;
        }
        else
        {
          throw new UserCancelledException();
        }
      }
      else
      {
        throw new UserCancelledException();
      }
    }
    #endregion

    #region GRAPH...

    ///  <summary>Creates a graph of the session</summary>
    /// <param name="sourceDocument">The documet to convert</param>
    /// <param name="contextIndex">The zero based context index of the session</param>
    public static void OnFileGraph(WordwallDocument sourceDocument, int contextIndex)
    {
      if (sourceDocument == null || sourceDocument.TheTemplate == null || sourceDocument.TheGame == null)
      {
        return;
      }

      try
      {
        Template graphTemplate = sourceDocument.TheGame.CreateResultsGraph(contextIndex);
        if (graphTemplate!=null)
        {
          GameManager.StartResultsGraph(graphTemplate);
        }
      }
      catch (Exception exception)
      {
        ServiceManager.RequestReportError(exception.ToString());
      }
    }
    #endregion
    #region CONVERT...
    /// <summary>Converts a document to a new style of template which uses the game data of another</summary>
    /// <param name="sourceDocument">The documet to convert</param>
    /// <param name="targetTemplate">The new template</param>
    /// <param name="source">the source of the delete</param>
    public static void OnFileConvert(WordwallDocument sourceDocument, Template targetTemplate, Core.Conversion.ConvertSourceEnum source)
    {
      try
      {
        Core.Behaviours.Log.Data.LogData sourceLog = null;
        if (sourceDocument.TheGame!=null)
        {
          sourceLog = sourceDocument.TheGame.Log;
        }
        if (sourceLog == null)
        {
          sourceLog = sourceDocument.TheLog;
        }

        bool createNewFile = false;
        // Worked out before conversion, while the source title is still unchanged.
        bool retitle = sourceDocument.IsTitleAutogenerated();

        // If the the conversion involves an editor, use the data stored in the editor rather than the template
        if (sourceDocument.TheEditor != null)
        {
          // The editor's current data is pushed back before the conversion reads the template.
          sourceDocument.TheEditor.RetreiveData();
        }

        // Check if the subtemplate has to be chosen 
        Core.Conversion.ConversionAllowed conversionAllowed = Core.Conversion.ConversionManager.GetConversionAllowed(sourceDocument.TheTemplate, sourceDocument.TheGame, targetTemplate, source);
        int? selectionIndex = null;
        if (conversionAllowed.Allowed == Core.Templates.Conversion.ConversionAllowedEnum.SelectionRequired ||
            conversionAllowed.Allowed == Core.Templates.Conversion.ConversionAllowedEnum.SelectionAndMoreDataRequired)
        {

          ListWindow selectionDialog = new ListWindow();

          selectionDialog.Heading = Resources.MessageConversionSelectionRequiredHeading;
          selectionDialog.Body = Resources.MessageConversionSelectionRequiredBody;

          selectionDialog.List.ItemsSource = conversionAllowed.PickList;
          selectionDialog.List.SelectedIndex = 0;

          // With a single choice no dialog is shown, and index 0 is used.
          if (selectionDialog.List.Items.Count >= 2)
          {
            bool? result2 = selectionDialog.ShowDialog();
            if (result2 != true)
            {
              return;
            }
          }
          
          selectionIndex = selectionDialog.List.SelectedIndex;
          // Marks that the inverse choice has been made, so the converted template uses
          // selectionIndex.
          conversionAllowed.Allowed = Core.Templates.Conversion.ConversionAllowedEnum.NoProblem;
        }

        // Check for a message
        if (conversionAllowed.Allowed == Core.Templates.Conversion.ConversionAllowedEnum.MoreDataRequired ||
            conversionAllowed.Allowed == Core.Templates.Conversion.ConversionAllowedEnum.SelectionAndMoreDataRequired)
        {
          createNewFile = true;
        }

        //// The target template the default game data was transfered to
        Core.Templates.Template convertedTemplate = Core.Conversion.ConversionManager.CreateConvertedTemplate(sourceDocument.TheTemplate, sourceDocument.TheGame, targetTemplate, source, selectionIndex);

        // Check the validity
        Core.Templates.Validity.ValidityEnum convertedValidity =
          convertedTemplate != null ? convertedTemplate.ValidityStatus : Core.Templates.Validity.ValidityEnum.BlockProgressAndConversion;
        string convertedError = convertedTemplate != null ? convertedTemplate.ValidityError : null;

        switch (convertedValidity)
        {
          case Core.Templates.Validity.ValidityEnum.BlockProgress:
          case Core.Templates.Validity.ValidityEnum.BlockProgressAndConversion:
            MessageWindow messageWindow = new MessageWindow();
            messageWindow.Icon = MessageEnum.Stop;
            messageWindow.Heading = Resources.MessageBadActivityHeading;
            messageWindow.Body = convertedError;
            messageWindow.ShowDialog();
            // After an error the conversion still goes ahead, but createNewFile sends the new
            // document to the Content stage.
            createNewFile = true; ;
            break;
          case Core.Templates.Validity.ValidityEnum.RequiresConfirmation:
            messageWindow = new MessageWindow();
            messageWindow.Icon = MessageEnum.Warning;
            messageWindow.IsYesNo = true;
            messageWindow.Heading = Resources.MessageActivityIssueHeading;
            messageWindow.Body = convertedError + "\r\n\r\n" + Resources.MessageActivityIssueBodySuffix;
            messageWindow.ShowDialog();
            // A No answer keeps the conversion but sends the document to the Content stage for
            // editing.
            if (messageWindow.YesNoCancelResult == false)
            {
              createNewFile = true;
            }
            break;
          case Core.Templates.Validity.ValidityEnum.OK:
            break;
          case Core.Templates.Validity.ValidityEnum.OKButBlockConversion:
            break;
        }

        // Check the okay flag
        if (convertedValidity == Core.Templates.Validity.ValidityEnum.BlockProgressAndConversion)
        {
          // No action except to cancel the conversion
          return;
        }

        // Change the cursor
        Mouse.OverrideCursor = Cursors.Wait;

        // Evaluate the thumbnails so that the cyclic thumbnail deserialisation process is broken here
        foreach (Core.ContentDatas.Item item in convertedTemplate.ContentData.Items)
        {
          if (item.HasParentSketch)
          {
            item.Image = new ImageResource(item.Sketch);
          }
          foreach (Core.ContentDatas.Item subItem in item.Items)
          {
            if (subItem.HasParentSketch)
            {
              subItem.Image = new ImageResource(subItem.Sketch);
            }
          }
        }

        // Create a new document from the template
        OnFileNew();

        // Enter the same stage as the previous document was in
        TheDocument.FurthestStage = sourceDocument.FurthestStage;
        
        // Ensure that the user cannot press back and get the wrong title
        retitle = true;

        // Use like this
        TheDocument.SetMajorModification();
        // Set after SetMajorModification, so the document counts as changed with the new template.
        TheDocument.TheTemplate = convertedTemplate;

        // Overwrite who am I
        TheDocument.SelectedTheme = WordwallApp.DefaultTheme;
        TheDocument.ClearScreenshots();

        // Determine the next stage
        if (TheDocument.FurthestStage>MainStageEnum.Game && !createNewFile)
        {
          TheDocument.FurthestStage = MainStageEnum.Game;
          TheDocument.CurrentStage = MainStageEnum.Game;
        }
        else
        {
          TheDocument.FurthestStage = MainStageEnum.Content;
          TheDocument.CurrentStage = MainStageEnum.Content;
        }

        // Retitle the document if necessary
        if (retitle)
        {
          TheDocument.Title = null;
        }

        WordwallApp.TheMainWindow.CurrentTab.RefreshStage(true);
        WordwallApp.TheMainWindow.UpdateMenuEnabling();

        // The wait cursor is also reset in the catch, so a failure does not leave it stuck.
        Mouse.OverrideCursor = null;
      }
      catch (Exception exception)
      {
        // The cursor must be reset before the modal message, or the wait cursor stays over the
        // dialog.
        Mouse.OverrideCursor = null;
        MessageWindow messageWindow = new MessageWindow();
        messageWindow.Icon = MessageEnum.Stop;
        messageWindow.Heading = Resources.MessageBadActivityHeading;
        messageWindow.Body = "Unknown error";

        // Handle error
        messageWindow.ShowDialog();
        ServiceManager.RequestReportError(exception.ToString());
      }
    }
    #endregion

    #region IMPORT...

    /// <summary>Called when file import is requested</summary>
    public static void OnFileImport()
    {
      // Bring in a dialog which allows the selection of an image file
      Forms.OpenFileDialog openFileDialog = new Forms.OpenFileDialog();
      openFileDialog.Filter = Resources.FileImportImageFiles + "|*.jpeg;*.jpg;*.png;*.bmp;*.gif|" + Resources.FileImportAllFiles + "|*.*";
      openFileDialog.FilterIndex = 1;
      openFileDialog.Multiselect = true;

      if (openFileDialog.ShowDialog() == Forms.DialogResult.OK)
      {
        // Start the insertion
        int insertIndex = 0;

        Mouse.OverrideCursor = Cursors.Wait;
        foreach (string fileName in openFileDialog.FileNames)
        {
          // Only successful images displayed
          try
          {
            BitmapImage bitmapImage = new BitmapImage();
            bitmapImage.BeginInit();
            bitmapImage.UriSource = new Uri(fileName);
            // EndInit loads from the Uri, so an unreadable file throws here and ImportResources is
            // left unchanged for that file.
            bitmapImage.EndInit();

            ImageResource imageResource = new ImageResource(bitmapImage);
            ImportResources.Insert(insertIndex++, imageResource);
          }
          catch (Exception)
          {
            // Put up a messsage
            MessageWindow messageWindow = new MessageWindow();
            messageWindow.Icon = MessageEnum.Stop;
            messageWindow.Heading = Resources.FileImportErrorHeading;
            messageWindow.Body = Resources.FileImportErrorBody.Replace("{0}", fileName);
            messageWindow.ShowDialog();
            // The first failing file stops the import. Images added before it are kept.
            break;
          }
        }
        // Reset only after the loop. An exception outside the inner try would leave the wait
        // cursor in place.
        Mouse.OverrideCursor = null;
      }
    }
    #endregion
  }
}
