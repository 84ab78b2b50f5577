/*
 * Holds one activity document as a WPF element and reads or writes it as an OPC package. The
 * document's state includes the template, screenshot and thumbnail images, metadata, title, stage
 * progress and modification flags. Open(Stream) sorts package parts by URI into metadata,
 * template, thumbnail, results and numbered image resources, then checks that the template is
 * available, rebinds item images to resources by index and picks a starting stage. Save(Stream,
 * bool) pulls the editor's data, renumbers images by walking the item tree, and writes the parts
 * back under the same URIs. Modification, stage and image changes are reported through static
 * DocumentManager events and refresh the main window.
 */
namespace MILATOR.Wordwall.Application.Documents
{
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Drawing;
    using System.IO;
    using System.IO.Packaging;
    using System.Text;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Documents;
    using System.Windows.Ink;
    using System.Windows.Media.Imaging;
    using System.Xml;
    using MILATOR.Wordwall.Core.Behaviours.Log.Data;
    using MILATOR.Wordwall.Core.ContentDatas;
    using MILATOR.Wordwall.Core.Templates;
    using MILATOR.Wordwall.Core.Templates.Validity;
    using MILATOR.Wordwall.Localization;
    using MILATOR.Wordwall.Properties;
    using MILATOR.Wordwall.Services;
    using MILATOR.Wordwall.View.Edit.Document;
    using MILATOR.Wordwall.View.Edit.Editors;
    using MILATOR.Wordwall.View.Edit.Main;
    using MILATOR.Wordwall.View.Play;
    using MILATOR.Wordwall.View.Play.Themes;
    using MILATOR.Wordwall.View.Toolbox.Threading;

    public class WordwallDocument : FrameworkElement
    {
        #region Properties
        /// <summary>
        /// Image resource parts are named with this prefix, then the resource index, then ".jpg",
        /// e.g. "/res3.jpg"; Open parses the number between the prefix and the first dot, and Save
        /// builds the same form.
        /// </summary>
        private const string resourceUriStart = "/res";
        private const string imageType = "image/jpeg";
        private const string imageExtension = "jpg";
        private const string xmlType = "text/xml";
        /// <summary>
        /// Open matches these fixed part URIs by equality and Save creates parts under them, so a
        /// package part stored under any other name is treated as a possible resource or ignored.
        /// </summary>
        private static readonly Uri thumbnailUri = new Uri("/thumb.jpg", UriKind.Relative);
        private static readonly Uri templateUri = new Uri("/template.xml", UriKind.Relative);
        private static readonly Uri metadataUri = new Uri("/metadata.xml", UriKind.Relative);
        private static readonly Uri resultsUri = new Uri("/results.xml", UriKind.Relative);

        // modication
        private bool isMinorModified = false;
        /// <summary>
        /// A major change makes IsPromptToSaveNeeded true and clears the screenshots; a minor
        /// change only makes IsReadyToSave true. Both flags are reset together, and only after a
        /// successful Save().
        /// </summary>
        private bool isMajorModified = false;

        // The current app version
        private string applicationVersion;

        // the user id
        private int userId;

        // the template
        private Template theTemplate = null;

        // the screenshot
        private MemoryStream screenshotStream = null;

        // the thumbnail
        private MemoryStream thumbnailStream = null;

        // The screenshot of the template
        public static readonly DependencyProperty ScreenshotImageProperty =
            DependencyProperty.Register(
                "ScreenshotImage",
                typeof(BitmapSource),
                typeof(WordwallDocument));

        // The thumbnail of the template
        public static readonly DependencyProperty ThumbnailImageProperty =
            DependencyProperty.Register(
                "ThumbnailImage",
                typeof(BitmapSource),
                typeof(WordwallDocument));

        // can be closed
        public static readonly DependencyProperty CanBeClosedProperty =
            DependencyProperty.Register(
                "CanBeClosed",
                typeof(bool),
                typeof(WordwallDocument));

        // description
        public static readonly DependencyProperty DescriptionProperty =
            DependencyProperty.Register(
                "Description",
                typeof(string),
                typeof(WordwallDocument),
                new FrameworkPropertyMetadata(string.Empty, null, null));

        // keep track of auto-generated titles so as to ensure duplicates are not created
        private static List<string> titlesAlreadyUsed = new List<string>();

 
        // The title of the document
        public static readonly DependencyProperty TitleProperty =
            DependencyProperty.Register(
                "Title",
                typeof(string),
                typeof(WordwallDocument),
                new FrameworkPropertyMetadata(AutogenerateTitle(null), OnTitleChanged));

        // current stage
        private MainStageEnum currentStage;

        // file path
        private string filePath;

        // the locale
        private int localeId;
        #endregion Properties
        #region Constructors
        /// <summary>
        /// Every new document gets a fresh Guid, which ReadMetadata replaces when the opened file
        /// stores one. The metadata id lists start empty rather than null.
        /// </summary>
        public WordwallDocument()
        {
            Guid = Guid.NewGuid();
            this.CurrentTab = new DocumentTab();
            this.MetadataAgeBandIds = new List<int>();
            this.MetadataSubjectIds = new List<int>();
            this.CurrentTab.Stages.TemplateStageButton.IsSkipped = false;
       }
        #endregion Constructors
        #region Methods
        #region Properties methods
        /// <summary>
        /// Depends only on whether a template is assigned, not on Title, so a document with a file
        /// name but no template still counts as untitled.
        /// </summary>
        public bool IsUntitled
        {
            get
            {
                return this.TheTemplate == null;
            }
        }

        public MILATOR.Wordwall.View.Play.Themes.Theme SelectedTheme
        {
            get;
            set;
        }

        /// <summary>
        /// All three must hold: the Game stage has been reached at some point (FurthestStage, not
        /// CurrentStage), a template exists, and the template itself allows sharing.
        /// </summary>
        public bool IsShareable
        {
            get
            {
                return this.FurthestStage >= MainStageEnum.Game &&
                    this.TheTemplate != null &&
                    this.TheTemplate.IsShareable;
            }
        }

        /// <summary>
        /// At most one of the two stages becomes visible, because each flag compares the selected
        /// game's player mode with a different value; with no template or no selected game both are
        /// hidden. Returns without changes when the tab or its stage control is missing.
        /// </summary>
        public void UpdateStageVisibility()
        {
            if (this.CurrentTab == null || this.CurrentTab.Stages == null)
            {
                return;
            }

            if (this.TheTemplate != null && this.TheTemplate.SelectedGame != null)
            {
                this.CurrentTab.Stages.IsWordpadStageVisible =
                    this.TheTemplate.SelectedGame.PlayerMode == Core.Registers.PlayerModeEnum.Wordpad;
                this.CurrentTab.Stages.IsWebgameStageVisible =
                    this.TheTemplate.SelectedGame.PlayerMode == Core.Registers.PlayerModeEnum.Webgame;
            }
            else
            {
                this.CurrentTab.Stages.IsWordpadStageVisible = false;
                this.CurrentTab.Stages.IsWebgameStageVisible = false;
            }
        }
        #endregion Properties methods
        #region modification
        public bool IsReadyToSave
        {
            get
            {
                return this.isMajorModified || this.isMinorModified;
            }
        }

        /// <summary>
        /// Minor changes never trigger a prompt, and neither do major ones while the template's
        /// content is empty, so a document with no entered content can be discarded silently.
        /// </summary>
        public bool IsPromptToSaveNeeded
        {
            get
            {
                return this.isMajorModified && this.TheTemplate != null && !this.TheTemplate.ContentData.IsEmpty;
            }
        }

        /// <summary>
        /// The event is static on DocumentManager and passes this document as the sender, so a
        /// handler must check which document changed. The null check skips the call when no handler
        /// is attached.
        /// </summary>
        private void InvokeModifiedChanged()
        {
            if (DocumentManager.ModifiedChanged != null)
            {
                DocumentManager.ModifiedChanged(this, EventArgs.Empty);
            }
        }

        /// <summary>
        /// Called only by Save() after the file has been written, so a failed save keeps the
        /// document marked as modified.
        /// </summary>
        private void ClearModificationTracking()
        {
            this.isMajorModified = false;
            this.isMinorModified = false;
            this.InvokeModifiedChanged();
        }

        public void SetMinorModification()
        {
            this.isMinorModified = true;
            this.InvokeModifiedChanged();
        }

        /// <summary>
        /// Clearing the screenshot and thumbnail makes HasScreenshotAndThumbnail false, and Save
        /// then writes no thumbnail part until a new image is set. Autosave readiness is raised as
        /// well, and its own event is signalled after the modified event.
        /// </summary>
        public void SetMajorModification()
        {
            this.isMajorModified = true;
            this.InvokeModifiedChanged();
            this.ClearScreenshots();
            this.IsAutoSaveReady = true;
            if (DocumentManager.IsAutoSaveReadyChanged != null)
            {
                DocumentManager.IsAutoSaveReadyChanged(this, EventArgs.Empty);
            }
        }

        public bool IsAutoSaveRecovered
        {
            get;
            set;
        }

        public bool IsAutoSaveReady
        {
            get;
            set;
        }
        #endregion modification
        #region Metadata
        /// <summary>
        /// When no version has been assigned, the first read stores the running application's
        /// version. ReadMetadata does not read a stored version, so an opened and re-saved file
        /// carries the current version unless something sets this property.
        /// </summary>
        public string ApplicationVersion
        {
            get
            {
                if (this.applicationVersion == null)
                {
                    this.applicationVersion = WordwallApp.ApplicationVersion;
                }

                return this.applicationVersion;
            }

            set
            {
                this.applicationVersion = value;
            }
        }

        /// <summary>
        /// Zero means unset: a read while the field is 0 fetches and caches WordwallApp.UserId. A
        /// file whose metadata holds user 0, or an explicit set to 0, therefore ends up reporting
        /// the current user.
        /// </summary>
        public int UserId
        {
            get
            {
                if (this.userId == 0)
                {
                    this.userId = WordwallApp.UserId;
                }

                return this.userId;
            }

            set
            {
                this.userId = value;
            }
        }

        /// <summary>
        /// The setter only stores the value; it does not regenerate the title, update stage
        /// visibility or mark the document modified, so callers must do those steps themselves.
        /// </summary>
        public Template TheTemplate
        {
            get
            {
                return this.theTemplate;
            }

            set
            {
                this.theTemplate = value; 
            }
        }

        public int ActivityId
        {
            get;
            set;
        }

        public MILATOR.Wordwall.View.Edit.Editors.ContentEditor TheEditor
        {
            get;
            set;
        }

        /// <summary>
        /// The setter is private; ReadMetadata replaces the whole list instead of filling it.
        /// </summary>
        public List<int> MetadataAgeBandIds
        {
            get;
            private set;
        }

        public List<int> MetadataSubjectIds
        {
            get;
            private set;
        }

        public DocumentTab CurrentTab
        {
            get;
            private set;
        }

        public LogData TheLog
        {
            get;
            set;
        }

        public MILATOR.Wordwall.Core.Games.WordwallGame TheGame
        {
            get;
            set;
        }

        public WordwallView TheView
        {
            get;
            set;
        }
        #endregion Metadata
        #region Images
        /// <summary>
        /// Setting the streams to null returns early in their setters, so ScreenshotImage and
        /// ThumbnailImage keep their last bitmaps; only the streams, and with them
        /// HasScreenshotAndThumbnail and the saved thumbnail part, are cleared.
        /// </summary>
        public void ClearScreenshots()
        {
            this.ScreenshotStream = null;
            this.ThumbnailStream = null;
        }

        /// <summary>
        /// The field is stored at once on the calling thread, so HasScreenshotAndThumbnail and Save
        /// see the new stream immediately, while the bitmap appears only after the dispatched
        /// decode has run.
        /// </summary>
        public MemoryStream ScreenshotStream
        {
            get
            {
                return this.screenshotStream;
            }

            set
            {
                this.screenshotStream = value;
                if (value == null)
                {
                    return;
                }

                // The stream is decoded on the main thread because the image is set through a
                // dependency property. The field is read again inside the callback, so a later
                // assignment before dispatch decodes the newer stream. If the field has become
                // null by then, nothing is decoded.
                ThreadManager.DispatchToMain(
                    () =>
                    {
                        if (this.screenshotStream == null)
                        {
                            return;
                        }

                        // Rewinding is needed because the stream is usually positioned at its end
                        // after being written or copied, and the decoder reads from the current
                        // position.
                        this.screenshotStream.Seek(0, SeekOrigin.Begin);
                        // OnLoad decodes all pixels immediately, so the resulting bitmap no longer
                        // needs the stream once the constructor returns.
                        JpegBitmapDecoder decoder = new JpegBitmapDecoder(
                            this.screenshotStream,
                            BitmapCreateOptions.PreservePixelFormat,
                            BitmapCacheOption.OnLoad);

                        // Only the first frame is used; the decoded frame goes into the dependency
                        // property, and the shared event is raised so listeners can refresh.
                        this.ScreenshotImage = decoder.Frames[0];
                        if (DocumentManager.HasScreenshotAndThumbnailChanged != null)
                        {
                            DocumentManager.HasScreenshotAndThumbnailChanged(this, EventArgs.Empty);
                        }
                    }, 
                    System.Windows.Threading.DispatcherPriority.Normal);
            }
        }

        public BitmapSource ScreenshotImage
        {
            get
            {
                return (BitmapSource)this.GetValue(ScreenshotImageProperty);
            }

            set
            {
                this.SetValue(ScreenshotImageProperty, value);
            }
        }

        /// <summary>
        /// Follows the same pattern as ScreenshotStream: the field is stored immediately and
        /// decoding is dispatched to the main thread, reading the field again when the callback
        /// runs.
        /// </summary>
        public MemoryStream ThumbnailStream
        {
            get
            {
                return this.thumbnailStream;
            }

            set
            {
                this.thumbnailStream = value;
                if (value == null)
                {
                    return;
                }

                ThreadManager.DispatchToMain(
                    () =>
                    {
                        // Open fills the thumbnail with CopyTo, which leaves the position at the
                        // end, so without this seek the decoder would find no data.
                        this.thumbnailStream.Seek(0, SeekOrigin.Begin);
                        JpegBitmapDecoder decoder = new JpegBitmapDecoder(
                            this.thumbnailStream,
                            BitmapCreateOptions.PreservePixelFormat,
                            BitmapCacheOption.OnLoad);

                        this.ThumbnailImage = decoder.Frames[0];
                        if (DocumentManager.HasScreenshotAndThumbnailChanged != null)
                        {
                            DocumentManager.HasScreenshotAndThumbnailChanged(this, EventArgs.Empty);
                        }
                    }, 
                    System.Windows.Threading.DispatcherPriority.Normal);
            }
        }

        /// <summary>
        /// Both streams must be present. Open sets only the thumbnail and explicitly nulls the
        /// screenshot, so a freshly opened document reports false here.
        /// </summary>
        public bool HasScreenshotAndThumbnail
        {
            get
            {
                return this.thumbnailStream != null && this.screenshotStream != null;
            }
        }

        public BitmapSource ThumbnailImage
        {
            get
            {
                return (BitmapSource)this.GetValue(ThumbnailImageProperty);
            }

            set
            {
                this.SetValue(ThumbnailImageProperty, value);
            }
        }
        #endregion Images
        #region Close handling
        /// <summary>
        /// The CurrentStage setter recomputes this on every assignment: it is true exactly when the
        /// current stage is later than Template.
        /// </summary>
        public bool CanBeClosed
        {
            get
            {
                return (bool)this.GetValue(CanBeClosedProperty);
            }

            set
            {
                this.SetValue(CanBeClosedProperty, value); 
            }
        }

        /// <summary>
        /// Filled from metadata on Open. Save writes the theme and game from SelectedTheme and the
        /// template's selected game instead, so these two keep the values that were loaded.
        /// </summary>
        public int SavedGameId
        {
            get;
            set;
        }

        public int SavedThemeId
        {
            get;
            set;
        }

        /// <summary>
        /// Cleared at the start of each Open(Stream) and set only when the template is missing or
        /// unavailable and the application also reports that it cannot handle that template id.
        /// </summary>
        public bool IsLicencingError
        {
            get;
            private set;
        }
        #endregion Close handling
        #region Title
        public string Description
        {
            get
            {
                return (string)this.GetValue(DescriptionProperty);
            }

            set
            {
                this.SetValue(DescriptionProperty, value); 
            }
        }

        /// <summary>
        /// Applies the static check to this document's current title and template.
        /// </summary>
        public bool IsTitleAutogenerated()
        {
            return IsTitleAutogenerated(this.Title, this.TheTemplate);
        }

        public static bool IsTitleAutogenerated(string title, Template template)
        {
            if (title == MILATOR.Wordwall.Localization.Resources.PickUntitled)
            {
                return true;
            }

            if (template != null)
            {
                if (template.ReadableName != null)
                {
                    // This length guard keeps Substring from throwing when the title is shorter
                    // than the template name.
                    if (template.ReadableName.Length <= title.Length)
                    {
                        if (title.Substring(0, template.ReadableName.Length) == template.ReadableName)
                        {
                            string potential = title.Substring(template.ReadableName.Length);
                            int temp;
                            bool isNumeric = int.TryParse(potential, out temp);
                            if (string.IsNullOrWhiteSpace(potential) || isNumeric)
                            {
                                return true;
                            }
                        }
                    }
                }
            }

            return false;
        }

        /// <summary>
        /// Without a template, returns the untitled placeholder and records nothing. Otherwise
        /// appends the smallest positive number not yet recorded: with "Quiz1" and "Quiz2"
        /// recorded, the result is "Quiz3". The static list is shared by all documents in the
        /// process and only grows, so names are not reused after a document closes. Titles set by
        /// hand or through FilePath are never recorded.
        /// </summary>
        private static string AutogenerateTitle(Template template)
        {
            bool notUnique;
            int uniqueNumber;
            if (template == null)
            {
                return MILATOR.Wordwall.Localization.Resources.PickUntitled;
            }

            // Ensure overall uniqueness
            uniqueNumber = 0;
            string newTitle;
            do
            {
                uniqueNumber++;
                newTitle = template.ReadableName + uniqueNumber.ToString();
                notUnique = titlesAlreadyUsed.FindIndex(t => t == newTitle) >= 0;
            } while (notUnique);

            titlesAlreadyUsed.Add(newTitle);
            return newTitle;
        }

        public Guid Guid
        {
            get;
            set;
        }

        public string Title
        {
            get
            {
                return (string)this.GetValue(TitleProperty);
            }

            set
            {
                this.SetValue(TitleProperty, value);
            }
        }

        /// <summary>
        /// Assigning null to Title swaps in a generated title for the current template. That
        /// assignment re-enters this callback with a non-null value, which ends the recursion.
        /// </summary>
        private void OnTitleChanged(string newValue)
        {
            if (newValue == null)
            {
                this.Title = AutogenerateTitle(this.TheTemplate);
            }
        }

        /// <summary>
        /// The property metadata needs a static callback, so this one forwards to the instance
        /// method.
        /// </summary>
        private static void OnTitleChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            ((WordwallDocument)d).OnTitleChanged((string)e.NewValue);
        }
        #endregion Title
        #region Stage handling
        /// <summary>
        /// The setter is public: Open writes it directly to Review, bypassing the CurrentStage
        /// logic that only ever raises it.
        /// </summary>
        public MainStageEnum FurthestStage { get; set; }

        public MainStageEnum CurrentStage
        {
            get
            {
                return this.currentStage;
            }

            set
            {
                // This is computed from the old values before the assignment: it is true when the
                // previous current stage was the furthest one, and it is passed on to
                // PostStageChangeActions.
                bool stageUnchanged = this.FurthestStage == this.CurrentStage;
                this.currentStage = value;
                // The furthest stage only moves forward. For example, with furthest Content,
                // setting Game raises furthest to Game, while going back to Template leaves it at
                // Game.
                if (this.currentStage >= this.FurthestStage)
                {
                    this.FurthestStage = this.currentStage;
                }

                // Only the document held as DocumentManager.TheDocument refreshes its tab and the
                // main window's editor and menus; other documents just record the stage.
                if (this == DocumentManager.TheDocument)
                {
                    DocumentManager.TheDocument.CurrentTab.RefreshStage(false);
                    DocumentManager.TheDocument.CurrentTab.PostStageChangeActions(stageUnchanged);
                    WordwallApp.TheMainWindow.UpdateEditor();
                    WordwallApp.TheMainWindow.UpdateMenuEnabling();
                }

                this.CanBeClosed = this.CurrentStage > MainStageEnum.Template;
            }
        }

        public bool QueryUsefulnessOnExit { get; set; }

        /// <summary>
        /// Moves to whichever is earlier, the furthest stage reached or Game. A document that has
        /// only reached Content goes to Content, and one that reached a later stage goes to Game.
        /// </summary>
        public void MoveToFirstViewStage()
        {
            if (this.FurthestStage < MainStageEnum.Game)
            {
                this.CurrentStage = this.FurthestStage;
            }
            else
            {
                this.CurrentStage = MainStageEnum.Game;
            }
        }
        #endregion Stage handling
        #region Achievements
        public string TemplateAchievement
        {
            get;
            set;
        }

        public string ContentAchievement
        {
            get;
            set;
        }

        public string GameAchievement
        {
            get;
            set;
        }

        public string WordpadAchievement
        {
            get;
            set;
        }

        public string WebgameAchievement
        {
            get;
            set;
        }

        /// <summary>
        /// Stage progress is taken from the main window's current tab rather than this document's
        /// own tab. Each string is written both to this document and to the matching stage button.
        /// Stages not yet reached get null for template, content and game, but an empty string for
        /// wordpad and webgame.
        /// </summary>
        public void UpdateAchievements()
        {
            if (WordwallApp.TheMainWindow == null || WordwallApp.TheMainWindow.CurrentTab == null)
            {
                return;
            }

            MainStageControl stages = WordwallApp.TheMainWindow.CurrentTab.Stages;
            // The webgame URL is offered only when a template with a selected game exists;
            // otherwise the webgame achievement is empty even when that stage has been reached.
            string webgameUrl = this.TheTemplate != null && this.TheTemplate.SelectedGame != null ?
                WebgameManager.DisplayUrl : string.Empty;
            this.TemplateAchievement = stages.TemplateStageButton.Achievement = stages.FurthestStage > MainStageEnum.Template ?
                this.TheTemplate.ReadableName : null;
            // Content gets an achievement only when the template has content data and it is not
            // empty.
            this.ContentAchievement = stages.ContentStageButton.Achievement = (this.TheTemplate != null && this.TheTemplate.ContentData != null && !this.TheTemplate.ContentData.IsEmpty) ?
                this.TheTemplate.ContentData.Achievement : null;
            this.GameAchievement = stages.GameStageButton.Achievement = (this.TheTemplate != null && this.TheTemplate.SelectedGame != null && stages.FurthestStage >= MainStageEnum.Game) ?
                this.TheTemplate.SelectedGame.ReadableName : null;
            this.WordpadAchievement = stages.WordpadStageButton.Achievement = stages.FurthestStage >= MainStageEnum.Wordpad ?
                ClassManager.Achievement : string.Empty;
            this.WebgameAchievement = stages.WebStageButton.Achievement = stages.FurthestStage >= MainStageEnum.Webgame ?
                webgameUrl : string.Empty;
        }
        #endregion Achievements
        #region Filename
        /// <summary>
        /// Assigning a path also renames the document to the file name without its extension. A
        /// null or empty path, for which the file name is null or empty, leaves the title
        /// unchanged.
        /// </summary>
        public string FilePath
        {
            get
            {
                return this.filePath;
            }

            set
            {
                this.filePath = value;
                string filename = Path.GetFileNameWithoutExtension(value);
                if (!string.IsNullOrWhiteSpace(filename))
                {
                    this.Title = filename;
                }
            }
        }
        #endregion Filename
        #region File I/O
        /// <summary>
        /// Returns false when no path is set. Failures, such as a missing file for FileMode.Open,
        /// are stored in DocumentManager.Error, reported and turned into false, and the finally
        /// block closes the file even when Open(Stream) returns normally.
        /// </summary>
        public bool Open()
        {
            FileStream fileStream = null;
            if (this.FilePath == null)
            {
                return false;
            }

            try
            {
                fileStream = new FileStream(this.FilePath, FileMode.Open);
                return this.Open(fileStream);
            }
            catch (Exception e)
            {
                DocumentManager.Error = e.ToString();
                ServiceManager.RequestReportError(e.ToString());
            }
            finally
            {
                if (fileStream != null)
                {
                    fileStream.Close();
                }
            }

            return false;
        }

        /// <summary>
        /// With XmlResolver set to null, the reader does not fetch external DTDs or entities
        /// referenced by the package XML.
        /// </summary>
        private static XmlTextReader CreateReader(Stream stream)
        {
            XmlTextReader reader = new XmlTextReader(stream);
            reader.XmlResolver = null;
            return reader;
        }

        /// <summary>
        /// Parts can arrive in any order. Image resources are only collected during the loop and
        /// bound to items after all parts are read, so the template part may come before or after
        /// the images. Any exception, including from the template or metadata readers, is recorded
        /// and makes the method return false.
        /// </summary>
        public bool Open(Stream stream)
        {
            List<ImageResource> resources = new List<ImageResource>();
            this.IsLicencingError = false;
            Package pkg = null;
            XmlTextReader xml = null;
            try
            {
                pkg = Package.Open(stream, FileMode.Open);
                foreach (PackagePart part in pkg.GetParts())
                {
                    if (part.Uri == metadataUri)
                    {
                        xml = CreateReader(part.GetStream());
                        this.ReadMetadata(xml);
                    }
                    else if (part.Uri == templateUri)
                    {
                        xml = CreateReader(part.GetStream());
                        this.TheTemplate = this.ReadTemplate(xml);
                    }
                    else if (part.Uri == thumbnailUri)
                    {
                        // The thumbnail is copied into memory so it outlives the package, which is
                        // closed in the finally block. The screenshot is nulled so it is not
                        // paired with an older image.
                        MemoryStream thumbStream = new MemoryStream();
                        part.GetStream().CopyTo(thumbStream);
                        this.ThumbnailStream = thumbStream;
                        this.ScreenshotStream = null;
                    }
                    else if (part.Uri == resultsUri)
                    {
                        // A results part that cannot be read is dropped silently: the log becomes
                        // null and the document still opens.
                        try
                        {
                            this.TheLog = this.ReadResults(CreateReader(part.GetStream()));
                        }
                        catch (Exception)
                        {
                            this.TheLog = null;
                        }
                    }
                    else 
                    {
                        // Worked case "/res12.jpg": the extension is "jpg" and the prefix matches;
                        // the first dot is at 7, so the index text is Substring(4, 3) = "12".
                        // Parts that do not start with the prefix are ignored.
                        string uri = part.Uri.ToString();
                        string extension = GetExtension(uri);
                        string beginning = uri;
                        // The guard keeps Substring from throwing for URIs shorter than the
                        // prefix; such a URI is compared whole and cannot match.
                        if (beginning.Length > resourceUriStart.Length)
                        {
                            beginning = uri.Substring(0, resourceUriStart.Length);
                        }

                        if (resourceUriStart == beginning)
                        {
                            int end = uri.IndexOf('.');
                            if (end < 0)
                            {
                                end = uri.Length;
                            }

                            // A non-numeric index makes int.Parse throw, which the outer catch
                            // turns into a failed open.
                            int index = int.Parse(uri.Substring(resourceUriStart.Length, end - resourceUriStart.Length));
                            // Every extension reaches the same branch, so each resource part
                            // becomes an ImageResource keyed by its parsed index.
                            switch (extension)
                            {
                                case imageExtension:
                                default:
                                    ImageResource resource = new ImageResource(index, part.GetStream());
                                    resources.Add(resource);
                                    break;
                            }
                        }
                    }
                }

                // The loaded template's id must belong to an installed template that is available.
                // Otherwise the open fails, and it counts as a licensing problem only when the
                // application cannot handle that id at all.
                Template foundTemplate = WordwallApp.Templates.Find(t => t.TemplateId == this.TheTemplate.TemplateId);
                if (foundTemplate == null || !foundTemplate.IsAvailable)
                {
                    bool isCapableOfTemplate = WordwallApp.TheApplication.IsCapableOfTemplate(this.TheTemplate.TemplateId);
                    if (!isCapableOfTemplate)
                    {
                        this.IsLicencingError = true;
                    }

                    return false;
                }

                // Image placeholders read from the template XML are replaced by the collected
                // resources with matching indices, and then the content's own indices are
                // refreshed.
                this.InstantiateResources(this.TheTemplate.ContentData, resources);
                this.TheTemplate.ContentData.UpdateIndices();
                // A template whose validity blocks progress opens on the Content stage so its
                // content can be corrected. Otherwise it opens on Game, and FurthestStage is first
                // set to Review when a non-empty results log was loaded.
                if (this.TheTemplate.ValidityStatus == ValidityEnum.BlockProgress ||
                     this.TheTemplate.ValidityStatus == ValidityEnum.BlockProgressAndConversion)
                {
                    this.CurrentStage = MainStageEnum.Content;
                }
                else
                {
                    if (this.TheLog != null && !this.TheLog.IsEmpty)
                    {
                        this.FurthestStage = MainStageEnum.Review;
                    }

                    this.CurrentStage = MainStageEnum.Game;
                }
            }
            catch (Exception e)
            {
                DocumentManager.Error = e.ToString();
                ServiceManager.RequestReportError(e.ToString());
                return false;
            }
            finally
            {
                if (xml != null)
                {
                    xml.Close();
                }

                if (pkg != null)
                {
                    pkg.Close();
                }
            }

            return true;
        }

        /// <summary>
        /// Reads the log and returns null when it holds nothing, so an empty results part leaves
        /// TheLog null.
        /// </summary>
        protected LogData ReadResults(XmlTextReader xml)
        {
            LogData data = new LogData();
            data.Read(xml);
            if (data.IsEmpty)
            {
                return null;
            }

            return data;
        }

        /// <summary>
        /// Starting from the reader's current node, scans to the first template element and parses
        /// its type attribute as an id. Registered templates are tried in order, and the first one
        /// that either has that id or can import it wins, so an importer listed earlier beats an
        /// exact match listed later. A fresh instance of that template's runtime type reads the
        /// XML; an imported one then converts its data.
        /// </summary>
        protected Template ReadTemplate(XmlTextReader xml)
        {
            if (WordwallApp.Templates == null)
            {
                WordwallApp.InitializeTemplatesGamesAndThemes();
            }

            do
            {
                if (xml.NodeType == XmlNodeType.Element && xml.Name == Xml.TemplateElement)
                {
                    int templateId;
                    if (int.TryParse(xml.GetAttribute(Xml.TypeAttribute), out templateId))
                    {
                        foreach (Template current in WordwallApp.Templates)
                        {
                            if (current.TemplateId == templateId)
                            {
                                // Activator.CreateInstance needs a public parameterless
                                // constructor on every registered template type.
                                Template newTemplate = (Template)Activator.CreateInstance(current.GetType());
                                newTemplate.Read(xml);
                                return newTemplate;
                            }
                            else if (current.CanImport(templateId))
                            {
                                Template newTemplate = (Template)Activator.CreateInstance(current.GetType());
                                newTemplate.Read(xml);
                                newTemplate.ConvertImportedData(templateId);
                                return newTemplate;
                            }
                        }
                    }

                    // Reached for an id that is not numeric, reported as 0 in the message, or for
                    // an id no template accepts.
                    throw new XmlException("template id=" + templateId + " not recognised");
                }
            }
            while (xml.Read());

            // The whole stream held no template element.
            throw new XmlException("data format not as expected");
        }

        public bool Save()
        {
            bool saved = false;
            FileStream fileStream = null;
            if (this.FilePath == null)
            {
                return false;
            }

            try
            {
                // The package is built in memory first, so an existing file is replaced only after
                // a complete package exists; a failed Save(Stream, bool) leaves the file on disk
                // untouched.
                MemoryStream buffer = new MemoryStream();
                saved = this.Save(buffer, false);
                // The file is replaced and tracking cleared only when the package was written.
                if (saved)
                {
                    fileStream = new FileStream(this.FilePath, FileMode.Create);
                    buffer.WriteTo(fileStream);
                    this.ClearModificationTracking();
                }
            }
            catch (Exception e)
            {
                DocumentManager.Error = e.ToString();
                ServiceManager.RequestReportError(e.ToString());
                return false;
            }
            finally
            {
                if (fileStream != null)
                {
                    fileStream.Close();
                }
            }

            return saved;
        }

        /// <summary>
        /// Walks the top-level items; Items must really be a List&lt;Item&gt;, because the cast
        /// throws for any other collection type.
        /// </summary>
        private void InstantiateResources(ContentData data, List<ImageResource> resources)
        {
            if (data.Items != null)
            {
                foreach (Item item in (List<Item>)data.Items)
                {
                    this.InstantiateResources(item, resources);
                }
            }
        }

        /// <summary>
        /// Each image placeholder is replaced by the resource with the same Index, or by null when
        /// no part carried that index. Child items are handled recursively, depth first.
        /// </summary>
        private void InstantiateResources(Item item, List<ImageResource> resources)
        {
            if (item.Image != null)
            {
                item.Image = resources.Find(i => i.Index == (item.Image).Index);
            }

            if (item.Items != null)
            {
                foreach (Item i in (List<Item>)item.Items)
                {
                    this.InstantiateResources(i, resources);
                }
            }
        }

        /// <summary>
        /// Starts the depth-first walk that gives every distinct image its position in the list as
        /// its new Index.
        /// </summary>
        private void ListResources(ContentData data, ref List<IResource> resources)
        {
            if (data.Items == null)
            {
                return;
            }

            foreach (Item item in (List<Item>)data.Items)
            {
                this.ListResources(item, ref resources);
            }
        }

        /// <summary>
        /// Images are numbered 0, 1, 2 in order of first appearance, and one that is already listed
        /// is skipped. For example, items A(X), B(Y), C(X) give X index 0 and Y index 1, and C
        /// keeps sharing X. The Index is written on the image object itself, which is what makes
        /// the resource URIs match the template XML written afterwards.
        /// </summary>
        private void ListResources(Item item, ref List<IResource> resources)
        {
            if (item.Image != null && !resources.Contains(item.Image))
            {
                item.Image.Index = resources.Count;
                resources.Add(item.Image);
            }

            if (item.Items != null)
            {
                foreach (Item i in (List<Item>)item.Items)
                {
                    this.ListResources(i, ref resources);
                }
            }
        }

        /// <summary>
        /// Returns false without writing anything when there is no template or no content. The
        /// editor's pending data is copied into the template on the main thread, and this method
        /// waits for that before serialising. A public save leaves out the results part; any
        /// failure is recorded and returns false.
        /// </summary>
        public bool Save(Stream fileStream, bool isPublic)
        {
            if (this.TheTemplate == null)
            {
                return false;
            }

            if (this.TheTemplate.ContentData == null)
            {
                return false;
            }

            if (this.TheEditor != null)
            {
                ThreadManager.DispatchToMainAndWait(() => this.TheEditor.RetreiveData());
            }

            Package pkg = null;
            XmlTextWriter xml = null;
            try
            {
                pkg = Package.Open(fileStream, FileMode.Create);
                // The thumbnail part is written only when a thumbnail stream exists, rewound first
                // because reading it earlier may have left it at the end.
                if (this.thumbnailStream != null)
                {
                    PackagePart part = pkg.CreatePart(thumbnailUri, imageType);
                    this.thumbnailStream.Seek(0, SeekOrigin.Begin);
                    this.thumbnailStream.CopyTo(part.GetStream());
                }

                // required to re-numbered the indices of all resources
                List<IResource> resources = new List<IResource>();

                if (this.TheTemplate != null && this.TheTemplate.ContentData != null)
                {
                    this.ListResources(this.TheTemplate.ContentData, ref resources);
                }

                foreach (IResource current in resources)
                {
                    // This produces names such as "/res0.jpg", the form Open's resource parsing
                    // expects. Every resource is written with the JPEG content type.
                    Uri resourceUri = new Uri(resourceUriStart + current.Index.ToString() + "." + imageExtension, UriKind.Relative);
                    PackagePart resourcePart = pkg.CreatePart(resourceUri, imageType);
                    current.CopyTo(resourcePart.GetStream());
                }
 
                // The template XML must be written after ListResources, because it serialises the
                // image indices that the walk has just assigned.
                PackagePart templatePart = pkg.CreatePart(templateUri, xmlType, CompressionOption.Normal);
                Stream templateStream = templatePart.GetStream();
                // UTF8Encoding(false) writes UTF-8 without a byte order mark.
                xml = new XmlTextWriter(templateStream, new UTF8Encoding(false));
                xml.Formatting = Formatting.Indented;
                xml.WriteStartDocument();
                this.TheTemplate.Write(xml);
                xml.WriteEndDocument();
                xml.Close();
                // Each writer is closed and then nulled before the next part is created, so the
                // finally block closes only a writer that an exception left open.
                xml = null;
                PackagePart metadataPart = pkg.CreatePart(metadataUri, xmlType, CompressionOption.Normal);
                Stream metadataStream = metadataPart.GetStream();
                xml = new XmlTextWriter(metadataStream, new UTF8Encoding(false));
                xml.Formatting = Formatting.Indented;
                xml.WriteStartDocument();
                this.WriteMetadata(xml);
                xml.WriteEndDocument();
                xml.Close();
                xml = null;
                // The results log is private: it is saved only in non-public saves, and only when
                // it has entries.
                if (!isPublic && this.TheLog != null && !this.TheLog.IsEmpty)
                {
                    PackagePart resultsPart = pkg.CreatePart(resultsUri, xmlType, CompressionOption.Normal);
                    Stream resultsStream = resultsPart.GetStream();
                    xml = new XmlTextWriter(resultsStream, new UTF8Encoding(false));
                    xml.Formatting = Formatting.Indented;
                    xml.WriteStartDocument();
                    this.TheLog.Write(xml);
                    xml.WriteEndDocument();
                    xml.Close();
                    xml = null;
                }
            }
            catch (Exception e)
            {
                DocumentManager.Error = e.ToString();
                ServiceManager.RequestReportError(e.ToString());
                return false;
            }
            finally
            {
                if (xml != null)
                {
                    xml.Close();
                }

                if (pkg != null)
                {
                    pkg.Close();
                }
            }

            return true;
        }

        /// <summary>
        /// The first loop skips non-element nodes and requires the first element to be the metadata
        /// root; any other root throws. The second loop checks each element against the known
        /// names; unknown ones, such as the version elements, are ignored. A malformed Guid or a
        /// non-numeric integer element throws, which fails Open.
        /// </summary>
        private void ReadMetadata(XmlTextReader xml)
        {
            while (xml.Read())
            {
                if (xml.NodeType != XmlNodeType.Element)
                {
                    continue;
                }

                if (xml.Name == Xml.MetadataElement)
                {
                    break;
                }

                throw new XmlException("root element not as expected");
            }

            // Each ReadElementContentAs call consumes the whole element, including its end tag,
            // before the do-while reads the next node.
            do
            {
                if (xml.NodeType != XmlNodeType.Element)
                {
                    continue;
                }

                if (xml.Name == Xml.DescriptionElement)
                {
                    this.Description = xml.ReadElementContentAsString();
                }
                else if (xml.Name == Xml.ThemeElement)
                {
                    this.SavedThemeId = xml.ReadElementContentAsInt();
                }
                else if (xml.Name == Xml.GameElement)
                {
                    this.SavedGameId = xml.ReadElementContentAsInt();
                }
                else if (xml.Name == Xml.LocaleElement)
                {
                    this.LocaleId = xml.ReadElementContentAsInt();
                }
                else if (xml.Name == Xml.UserElement)
                {
                    this.UserId = xml.ReadElementContentAsInt();
                }
                else if (xml.Name == Xml.ActivityElement)
                {
                    this.ActivityId = xml.ReadElementContentAsInt();
                }
                else if (xml.Name == Xml.SearchElement)
                {
                    this.SearchId = xml.ReadElementContentAsInt();
                }
                else if (xml.Name == Xml.SubjectsElement)
                {
                    this.MetadataSubjectIds = this.StringToIntList(xml.ReadElementContentAsString());
                }
                else if (xml.Name == Xml.AgebandsElement)
                {
                    this.MetadataAgeBandIds = this.StringToIntList(xml.ReadElementContentAsString());
                }
                else if (xml.Name == Xml.GuidElement)
                {
                    this.Guid = Guid.Parse(xml.ReadElementContentAsString());
                }
                else if (xml.Name == Xml.SourceElement)
                {
                    this.Source = (SourceEnum)xml.ReadElementContentAsInt();
                }
            }
            while (xml.Read());
        }
 
        /// <summary>
        /// Same lazy default as UserId: a 0 value is replaced by the application's locale the first
        /// time it is read.
        /// </summary>
        public int LocaleId
        {
            get
            {
                if (this.localeId == 0)
                {
                    this.localeId = WordwallApp.LocaleId;
                }

                return this.localeId;
            }

            set
            {
                this.localeId = value;
            }
        }
 
        public int SearchId
        {
            get;
            set;
        }

        public SourceEnum Source
        {
            get;
            set;
        }

        /// <summary>
        /// This is a fixed constant; WriteMetadata stores WordwallApp.DocumentVersion, not this
        /// value.
        /// </summary>
        public static string Version
        {
            get
            {
                return "1.0";
            }
        }

        /// <summary>
        /// Guid, application version, document version, user and locale are always written.
        /// Description, subjects, age bands, search, activity, source, theme and game are written
        /// only when set or non-default, so a zero SearchId or ActivityId is left out and reads
        /// back as 0.
        /// </summary>
        private void WriteMetadata(XmlTextWriter xml)
        {
            xml.WriteStartElement(Xml.MetadataElement);
            xml.WriteElementString(Xml.GuidElement, this.Guid.ToString());
            xml.WriteElementString(Xml.AppVersionElement, this.ApplicationVersion);
            xml.WriteElementString(Xml.DocumentVersionElement, WordwallApp.DocumentVersion);
            xml.WriteElementString(Xml.UserElement, this.UserId.ToString());
            xml.WriteElementString(Xml.LocaleElement, this.LocaleId.ToString());
            if (!string.IsNullOrWhiteSpace(this.Description))
            {
                xml.WriteElementString(Xml.DescriptionElement, this.Description);
            }

            if (this.MetadataSubjectIds != null && this.MetadataSubjectIds.Count > 0)
            {
                xml.WriteElementString(Xml.SubjectsElement, this.IntListToString(this.MetadataSubjectIds));
            }

            if (this.MetadataAgeBandIds != null && this.MetadataAgeBandIds.Count > 0)
            {
                xml.WriteElementString(Xml.AgebandsElement, this.IntListToString(this.MetadataAgeBandIds));
            }

            if (this.SearchId != 0)
            {
                xml.WriteElementString(Xml.SearchElement, this.SearchId.ToString());
            }

            if (this.ActivityId != 0)
            {
                xml.WriteElementString(Xml.ActivityElement, this.ActivityId.ToString());
            }

            if (this.Source != SourceEnum.Unknown)
            {
                xml.WriteElementString(Xml.SourceElement, ((int)this.Source).ToString());
            }

            if (this.SelectedTheme != null)
            {
                // The theme and game come from the live selections and are read back into
                // SavedThemeId and SavedGameId, not into SelectedTheme or the template.
                xml.WriteElementString(Xml.ThemeElement, this.SelectedTheme.ThemeId.ToString());
            }

            if (this.TheTemplate != null && this.TheTemplate.SelectedGame != null)
            {
                xml.WriteElementString(Xml.GameElement, this.TheTemplate.SelectedGame.InternalGameId.ToString());
            }

            xml.WriteEndElement();
        }

        /// <summary>
        /// Splits on commas and keeps only the pieces that parse as integers, so "3,x, 5" gives [3,
        /// 5] because int.TryParse allows surrounding whitespace. An empty string gives an empty
        /// list.
        /// </summary>
        private List<int> StringToIntList(string value)
        {
            List<int> list = new List<int>();
            string[] parts = value.Split(new char[] { ',' });
            int n;
            foreach (string part in parts)
            {
                if (int.TryParse(part, out n))
                {
                    list.Add(n);
                }
            }

            return list;
        }

        /// <summary>
        /// Joins with commas and no spaces: [3, 5] gives "3,5", and a null or empty list gives "".
        /// The output parses back to the same list with StringToIntList.
        /// </summary>
        private string IntListToString(List<int> array)
        {
            string build = null;
            if (array == null || array.Count == 0)
            {
                return string.Empty;
            }

            foreach (int old in array)
            {
                if (build == null)
                {
                    build = old.ToString();
                }
                else
                {
                    build += ",";
                    build += old.ToString();
                }
            }

            return build;
        }

        /// <summary>
        /// Returns the text after the last dot, e.g. "jpg" for "/res12.jpg", or null when there is
        /// no dot. The result keeps its case, so "JPG" is returned as written.
        /// </summary>
        public static string GetExtension(string uriText)
        {
            int point = uriText.LastIndexOf('.');
            if (point >= 0)
            {
                return uriText.Substring(point + 1);
            }

            return null;
        }
        #endregion File I/O
        #endregion Methods
    }
}
