/*
 * Wordwall.View.Play.Builders.TemplateBuilder.cs
 * Contains specific build procedures for templates. A TemplateBuilder can create parts
 * of a view for a template, or the entire view.
 * 
 * The different parts are:
 * 
 * - LayerManager, the FrameworkElement from which the entire structure is built.
 * - ObjectPanel, a list of panels that render a subset of the objects in the ObjectLayer.
 * - ObjectLayer, the views of the objects that are visible during gameplay.
 * - ChipPanel, which depending on template either renders chips in panels, or in the AbsoluteChipPanel.
 * 
 * The reason why the builders are static classes, rather than instantiated ones,
 * is that the objects they build are often used independently from one another elsewhere.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Resources;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Markup;
using MILATOR.Wordwall.Application;
using MILATOR.Wordwall.Application.Documents;
using MILATOR.Wordwall.Core.Games;
using MILATOR.Wordwall.Core.ObjectDatas;
using MILATOR.Wordwall.Core.Registers;
using MILATOR.Wordwall.Core.Templates;
using MILATOR.Wordwall.Localization;
using MILATOR.Wordwall.Toolbox.Threading;
using MILATOR.Wordwall.View.Play;
using MILATOR.Wordwall.View.Play.Layers;
using MILATOR.Wordwall.View.Play.Panels;
using MILATOR.Wordwall.View.Play.Panels.Object;
using MILATOR.Wordwall.View.Play.Themes;
using MILATOR.Webgames.Shared;
using AppContext = MILATOR.Wordwall.Application.WordwallApp;


namespace MILATOR.Wordwall.View.Play.Builders
{
    /// <summary>
    /// Contains specific build procedures for templates. A TemplateBuilder can create parts
    /// of a view for a template, or the entire view.
    /// The different parts are:
    /// - LayerManager, the FrameworkElement from which the entire structure is built.
    /// - ObjectPanel, a list of panels that render a subset of the objects in the ObjectLayer.
    /// - ObjectLayer, the views of the objects that are visible during gameplay.
    /// - ChipPanel, which depending on template either renders chips in panels, or in the AbsoluteChipPanel.
    /// The reason why the builders are static classes, rather than instantiated ones,
    /// is that the objects they build are often used independently from one another elsewhere.
    /// </summary>
    public static class TemplateBuilder
    {
        /// <summary>
        /// Last theme used for display 
        /// </summary>
        private static Theme lastUsedTheme;

        /// <summary>
        /// The last used game
        /// </summary>
        private static WordwallGame lastUsedGame;

        /// <summary>
        /// The last used template
        /// </summary>
        private static Template lastUsedTemplate;

        /// <summary>
        /// The value of the MergedDictionaries-index, from where we start removing dictionaries when trying to clean up
        /// </summary>
        private static int mergeDictionaryIndex;

        /// <summary>
        /// Gets the last theme used for display 
        /// </summary>
        /// <value>The last used theme.</value>
        public static Theme LastUsedTheme
        {
            get { return lastUsedTheme; }
        }

        /// <summary>
        /// Builds the user's view of the template specified, for the game specified, on the given page number for the given theme.
        /// </summary>
        /// <param name="template">The template to build.</param>    
        /// <param name="game">The game to build.</param>    
        /// <param name="pageIndex">The page number.</param>
        /// <param name="theme">The theme to use.</param>   
        public static void BuildForPlayWindow(Template template, WordwallGame game, int pageIndex, Theme theme, Theme defaultTheme)
        {
            Build(template, game, pageIndex, theme, defaultTheme, AppContext.ThePlayWindow.Scroller, AppContext.ThePlayWindow.AbsoluteChipPanelPresenter, AppContext.ThePlayWindow, DocumentManager.TheDocument);
        }

        /// <summary>
        /// Builds the user's view for preview.
        /// </summary>
        /// <param name="template">The template.</param>    
        /// <param name="game">The game.</param>    
        /// <param name="pageIndex">The page number.</param>
        /// <param name="theme">The theme.</param>
        /// <param name="defaultTheme">The default theme.</param>
        /// <param name="scrollerOverride">The override to use as the outermost ScrollViewer (exists for preview).</param>
        /// <param name="absoluteChipPanelOverride">The override to use as the outermost ContentPresenter (for AbsoluteChipPanel content).</param>
        public static void BuildForPreview(Template template, WordwallGame game, int pageIndex, Theme theme, Theme defaultTheme, ScrollViewer scrollerOverride, ContentPresenter absoluteChipPanelOverride)
        {
            Build(
                template,
                game,
                pageIndex,
                theme,
                defaultTheme,
                scrollerOverride,
                absoluteChipPanelOverride,
                null,
                DocumentManager.TheDocument);
        }

        public static void BuildForBatch(WordwallDocument document, Theme theme)
        {
            var defaultTheme = AppContext.DefaultTheme;
            var selectedTheme = theme;

            Build(
                document.TheTemplate,
                document.TheGame,
                0,
                selectedTheme,
                defaultTheme,
                null,
                null,
                null,
                document);
        }

        /// <summary>
        /// Build the user's view of the template specified, for the game specified, on the given page number for the given theme.
        /// </summary>
        /// <param name="game">The game to build.</param>    
        private static void Build(
            Template template,
            WordwallGame game,
            int pageIndex,
            Theme theme,
            Theme defaultTheme,
            ScrollViewer scrollerOverride,
            ContentPresenter absoluteChipPanelOverride,
            PlayWindow playWindow,
            WordwallDocument document)
        {
            LayerManager.IgnoreForScreenShot = false;

            // These statics are read later by BuildPage, which builds further pages with the same
            // theme.
            lastUsedTheme = theme;
            lastUsedTemplate = template;
            lastUsedGame = game;

            // Background workers are stopped before the old view is disposed, so none of them
            // keeps working against views that are about to be replaced.
            AppContext.AbortWorkers();
            
            if (document != null)
            {
                // The previous view is disposed and cleared before the new one is built, so the
                // document never refers to a disposed view.
                if (document.TheView != null)
                {
                    document.TheView.Dispose();
                    document.TheView = null;
                }
            }

            // Order matters: the object layer reads its canvas size and unbounded flags from the
            // layer manager, and the chip panel is attached to the object layer and panels, so
            // each step needs the result of the one before.
            LayerManager layerManager = BuildLayerManager(template, theme, defaultTheme);
            var objectPanels = BuildObjectPanels(game, theme);
            var objectLayer = BuildObjectLayer(template, game, pageIndex, theme, layerManager, objectPanels);
            var chipPanel = BuildChipPanel(game, absoluteChipPanelOverride, objectLayer, objectPanels);

            // The layer manager is initialized with the finished object layer before the layer is
            // attached to it as its parent.
            layerManager.Initialize(objectLayer, scrollerOverride);
            objectLayer.AttachToParent(layerManager);

            // Batch and preview builds may pass a null document or play window; the view is
            // created only when there is a document, and its PlayWindow may then be null.
            if (document != null)
            {
                document.TheView = CreateWordwallView(game, layerManager, playWindow);
                // This is set again after CreateWordwallView because that method copies the object
                // layer's ChipPanel, which stays unset when the chip panel went into the
                // absolute-position presenter.
                document.TheView.ChipPanel = chipPanel;
            }
        }

        /// <summary>
        /// Builds the layer manager.
        /// </summary>    
        /// <param name="theme">The theme.</param>    
        public static LayerManager BuildLayerManager(Template template, Theme theme, Theme defaultTheme)
        {
            // Collecting and waiting for finalizers before loading a new visual tree releases the
            // views dropped by the previous build.
            GC.Collect();
            GC.WaitForPendingFinalizers();

            Stream contentStream = GetXamlStream(theme.ViewerUri, template);
            LayerManager layerManager;

            try
            {
                // The "as" cast yields null when the root element is not a LayerManager, and the
                // property sets below would then throw NullReferenceException.
                layerManager = XamlReader.Load(contentStream) as LayerManager;
            }
            catch (XamlParseException xpe)
            {
                // On a parse failure the stream is rewound and its full XAML text is carried as
                // the inner exception's message, so the failing markup can be inspected; the
                // original exception is replaced, not rethrown.
                contentStream.Seek(0, SeekOrigin.Begin);

                using (StreamReader streamReader = new StreamReader(contentStream))
                {
                    string inputText = streamReader.ReadToEnd();
                    throw new XamlParseException(xpe.Message, new Exception(inputText));
                }
            }

            layerManager.AppliedTheme = theme;
            layerManager.DefaultTheme = defaultTheme;
            layerManager.UpdateLayout();
            // The stream is closed only on success; in the failure path the StreamReader disposes
            // it.
            contentStream.Close();
            return layerManager;
        }

        /// <summary>
        /// Builds the object panels.
        /// </summary>        
        public static List<ObjectPanel> BuildObjectPanels(WordwallGame game, Theme theme)
        {
            var objectPanels = PanelBuilder.CreateObjectPanels(
                game,
                theme,
                LayerManager.ScreenAspectRatio);

            return objectPanels;
        }

        /// <summary>
        /// Builds the object layer.
        /// </summary>        
        public static ObjectLayer BuildObjectLayer(
            Template template,
            WordwallGame game,
            int pageIndex,
            Theme theme,
            LayerManager layerManager,
            List<ObjectPanel> objectPanels)
        {
            var mainPage = (ObjectPanel)game.GetObjectPanel(pageIndex);

            var objectLayer = new ObjectLayer(
                objectPanels,
                mainPage,
                true,
                true)
            {
                Width = layerManager.DefaultCanvasSize.Width,
                Height = layerManager.DefaultCanvasSize.Height,
                GestureMode = game.InputMode,
                IsBackgroundDraggable = game.IsBackgroundDraggable,
                IsHorizontallyUnbounded = layerManager.IsHorizontallyUnbounded,
                IsVerticallyUnbounded = layerManager.IsVerticallyUnbounded
            };

            // build viewmodel for the game without pooling objects while maintaining the old one
            template.ViewModel = game.BuildAllPages(theme.Capabilities, isWebgameBuild: false);
            // The game and its view model keep the same page index, so later page builds start
            // from the page shown here.
            game.PageIndex = game.ViewModel.PageIndex = pageIndex;
            game.Theme = theme;

            // build all objects from the viewmodel into the object layer
            // need to build actual objects here, since later we build preview thumbnails
            ObjectBuilder.CreateObjectsFromViewModel(template.ViewModel, theme, objectLayer, template, isWebgame: false);
            return objectLayer;
        }

        /// <summary>
        /// Builds the chip panel.
        /// </summary>        
        public static ChipPanel BuildChipPanel(
            WordwallGame game,
            ContentPresenter absoluteChipPanelOverride,
            ObjectLayer objectLayer,
            List<ObjectPanel> objectPanels)
        {
            var chipPanel = PanelBuilder.CreateChipPanel(game, objectLayer);

            if (chipPanel != null)
            {
                // An absolutely positioned chip panel goes into the outer presenter, and only when
                // one is given. Otherwise the layer and every object panel share the same chip
                // panel, and any stale presenter content is cleared.
                if (chipPanel.IsAbsolutePosition && absoluteChipPanelOverride != null)
                {
                    // set the chip panel to be the content of the content presenter
                    absoluteChipPanelOverride.Content = chipPanel;
                }
                else
                {
                    objectLayer.ChipPanel = chipPanel;

                    foreach (var objectPanel in objectPanels)
                    {
                        objectPanel.ChipPanel = chipPanel;
                    }

                    if (absoluteChipPanelOverride != null)
                    {
                        absoluteChipPanelOverride.Content = null;
                    }
                }
            }
            else if (absoluteChipPanelOverride != null)
            {
                absoluteChipPanelOverride.Content = null;
            }

            return chipPanel;
        }

        #region Building game pages

        /// <summary>
        /// Builds the specified page of the current document.
        /// </summary>
        public static void BuildPage(int pageIndex)
        {
            var objectLayer = DocumentManager.TheDocument.TheView.LayerManager.ObjectLayer as ObjectLayer;

            AppContext.AbortWorkers();

            var viewModel = DocumentManager.TheDocument.TheTemplate.ViewModel;
            viewModel.PageIndex = pageIndex;

            // A page that was built before is reused rather than rebuilt; only the highlight flags
            // are reset.
            if (viewModel.GetPageBuilt(pageIndex))
            {
                // need to do this to make sure they are set even when going backward
                var allObjects = viewModel.GetAllObjects();

                foreach (var objectData in allObjects)
                {
                    objectData.IsHighlighted = false;
                }
            }
            else
            {
                // clear objects so that the new ones are added again at the end of the collection
                viewModel.ClearPage();

                // add new current page objects to view model
                DocumentManager.TheDocument.TheGame.BuildPage(pageIndex, lastUsedTheme.Capabilities, isWebgameBuild: false);
                viewModel.SetPageBuilt(pageIndex,true);
            }

            // remove all objectviews in the objectlayer, so that it can add the new ones
            objectLayer.ClearObjects();
            viewModel.PageIndex = pageIndex;

            // add new object data in the view model as objects in the objectlayer
            ObjectBuilder.CreateObjectsFromViewModel(viewModel, lastUsedTheme, objectLayer, DocumentManager.TheDocument.TheTemplate, isWebgame: false);

            // for multipage games
            objectLayer.ObjectPanel.Invalidate();

            GC.Collect();
            GC.WaitForPendingFinalizers();
        }

        #endregion

        #region Building other stuff

        /// <summary>
        /// Attaches a registry to the game, if the settings for attaching registry also justify that.
        /// </summary>
        /// <param name="game">The game.</param>
        /// <param name="view">The view.</param>
        public static void AttachRegister(WordwallGame game, WordwallView view)
        {
            game.Register = ClassManager.Register;
            ClassManager.SetPlayerModeFromGame();

            if (view != null)
            {
                var register = game.Register;
                {
                    // Each assignment replaces any earlier handler rather than adding one. The
                    // lambdas read game.Register when they run, not the register captured here.
                    register.JoinedChanged = (sender, e) =>
                    {
                        view.OnGameEventDisplayProgress(Resources.GameMessagePlayersJoin.Replace("{0}", game.Register.Joined.ToString()), DisplayProgressEnum.HighPriorityPermanent);
                    };
                }

                // Pick and Text modes each set StartedChanged with their own message; in other
                // modes it is left unchanged.
                if (game.Register.NameEntryMode == NameModeEnum.Pick)
                {
                    var register1 = game.Register;
                    {
                        register1.StartedChanged = (sender, e) =>
                        {
                            view.OnGameEventDisplayProgress(Resources.GameMessagePlayersPick.Replace("{0}", game.Register.Started.ToString()), DisplayProgressEnum.HighPriorityPermanent);
                        };
                    }
                }

                if (game.Register.NameEntryMode == NameModeEnum.Text)
                {
                    var register2 = game.Register;
                    {
                        register2.StartedChanged = (sender, e) =>
                        {
                            view.OnGameEventDisplayProgress(Resources.GameMessagePlayersText.Replace("{0}", game.Register.Started.ToString()), DisplayProgressEnum.HighPriorityPermanent);
                        };   
                    }
                }
            }
        }

        /// <summary>
        /// Needs to be called after all the objects from a game have been created. It initializes
        /// objects that need to somehow evaluate the objects of it's game or interact with them,
        /// and can therefore not be initialized before all the game objects have been created.
        /// that's also the reason for placing them here, in the TemplateBuilder.
        /// </summary>
        /// <param name="game">The game.</param>
        /// <param name="view">The view.</param>
        /// <param name="isResuming">if set to <c>true</c> it has been attempted that this game be resumed from an aborted session.</param>
        public static void InitializeReadouts(IWordwallGame game, WordwallView view, bool isResuming)
        {
            // Without a play window, as in preview or batch builds, nothing is wired and the view
            // keeps whatever progress display and timer it had.
            if (AppContext.ThePlayWindow != null)
            {
                AppContext.ThePlayWindow.Game = game;
                AppContext.ThePlayWindow.SketchTools.Game = game;
                view.ProgressDisplay = AppContext.ThePlayWindow.ProgressDisplay;
                view.PlayTimer = AppContext.ThePlayWindow.PlayTimer;
            }
        }

        public static ObjectLayer CreateWebgameTileLayer(
            Template template,
            WordwallGame game,
            Theme theme,
            int pageIndex,
            double width,
            double height)
        {
            var viewModel = game.ViewModel;
            // The panel's aspect ratio is width divided by height, so a zero height gives an
            // infinite or NaN ratio.
            var objectPanel = PanelBuilder.CreateWebgameObjectPanel(game, theme, width / height);
            var objectPanels = new List<ObjectPanel>();
            objectPanels.Add((ObjectPanel)objectPanel);

            var objectLayer = new ObjectLayer(objectPanels, (ObjectPanel)objectPanel, false, false)
            {
                Width = width,
                Height = height
            };

            // build viewmodel for the multipage game without pooling objects
            var editorViewModel = game.BuildAllPages(theme.Capabilities, isWebgameBuild: true);
            game.PageIndex = game.ViewModel.PageIndex = pageIndex;
            game.Theme = theme;

            // build all objects from the viewmodel into the object layer
            // need to build actual objects here, since later we build preview thumbnails
            ObjectBuilder.CreateObjectsFromViewModel(editorViewModel, theme, objectLayer, template, isWebgame: true);

            game.ViewModel = viewModel;
            return objectLayer;
        }

        private static WordwallView CreateWordwallView(
            WordwallGame game,
            LayerManager layerManager,
            PlayWindow playWindow)
        {
            var view = new WordwallView();
            GameManager.Game = game;
            GameManager.View = view;

            view.LayerManager = layerManager;
            // The "as" cast gives null if the layer manager holds another ObjectLayer type, and
            // the next line would then throw.
            view.ObjectLayer = layerManager.ObjectLayer as ObjectLayer;
            view.ObjectPanel = view.ObjectLayer.ObjectPanel;
            view.ChipPanel = view.ObjectLayer.ChipPanel;

            view.Game = game;
            game.View = view;
            view.LayerManager.Game = game;
            view.ObjectLayer.Game = game;
            view.ObjectLayer.View = view;
            view.ObjectPanel.Game = game;
            view.ObjectPanel.View = view;

            view.PlayWindow = playWindow;
            return view;
        }

        private static Stream GetXamlStream(string uriText, Template template)
        {
            Stream contentStream = null;

            try
            {
                // Resource lookup falls back from most to least specific:
                // "<name>_<templateName>_<gameName>.xaml", then "<name>_<templateName>.xaml", then
                // the plain URI. Any exception from a more specific attempt moves on to the next;
                // only a failure of the plain URI reaches the caller.
                var uri = new Uri(uriText.Replace(".xaml", "_" + template.InternalName + "_" + template.SelectedGame.InternalName + ".xaml"), UriKind.Absolute);
                contentStream = System.Windows.Application.GetResourceStream(uri).Stream;
                // Position is reset so the caller always reads from the start of the resource
                // stream.
                contentStream.Position = 0;
            }
            catch (Exception)
            {
                try
                {
                    var uri = new Uri(uriText.Replace(".xaml", "_" + template.InternalName + ".xaml"), UriKind.Absolute);
                    contentStream = System.Windows.Application.GetResourceStream(uri).Stream;
                    contentStream.Position = 0;
                }
                catch (Exception)
                {
                    // This last attempt is not guarded, so a missing base resource throws out of
                    // GetXamlStream.
                    var uri = new Uri(uriText, UriKind.Absolute);
                    contentStream = System.Windows.Application.GetResourceStream(uri).Stream;
                    contentStream.Position = 0;
                }
            }

            return contentStream;
        }

        #endregion

        #region Locating and loading applial XAML files that might *not* be resources

        /// <summary>
        /// Determines whether the resource exists in the executing assembly.
        /// </summary>
        /// <param name="resourcePath">The resource path.</param>
        /// <returns>
        ///   <c>true</c> if the specified resource path contains resource; otherwise, <c>false</c>.
        /// </returns>
        public static bool ResourceExists(string resourcePath)
        {
            var currentAssembly = System.Reflection.Assembly.GetExecutingAssembly();
            return ResourceExists(currentAssembly, resourcePath);
        }

        /// <summary>
        /// Determines whether the resource exists in the executing assembly.
        /// </summary>
        /// <param name="assembly">The assembly.</param>
        /// <param name="resourcePath">The resource path.</param>
        /// <returns>
        ///   <c>true</c> if the specified resource path contains resource; otherwise, <c>false</c>.
        /// </returns>
        public static bool ResourceExists(System.Reflection.Assembly assembly, string resourcePath)
        {
            return GetResourcePaths(assembly).Contains(resourcePath);
        }

        /// <summary>
        /// Gets the paths of the resources compiled into the assembly.
        /// </summary>
        /// <param name="assembly">The assembly.</param>
        /// <returns></returns>
        public static IEnumerable<object> GetResourcePaths(System.Reflection.Assembly assembly)
        {
            System.Globalization.CultureInfo culture = System.Threading.Thread.CurrentThread.CurrentCulture;
            // WPF compiles XAML and other resources into the "<assembly name>.g" resource set,
            // which is what this enumerates.
            var resourceName = assembly.GetName().Name + ".g";
            var resourceManager = new ResourceManager(resourceName, assembly);

            try
            {
                // Second parameter is create if doesn't exist
                ResourceSet resourceSet = resourceManager.GetResourceSet(culture, true, true);

                // As an iterator this runs lazily: the resource manager is created when
                // enumeration starts and released in finally when it ends or is disposed. Keys are
                // returned as objects, so ResourceExists compares by object equality.
                foreach (System.Collections.DictionaryEntry resource in resourceSet)
                    yield return resource.Key;
            }
            finally
            {
                resourceManager.ReleaseAllResources();
            }
        }

        private static void LoadDynamicStyles(Theme theme, Template template)
        {
            var dynamicStyleDictionaries = new List<ResourceDictionary>();
            Stream contentStream = GetXamlStream(theme.StylesUri, template);

            using (StreamReader streamReader = new StreamReader(contentStream))
            {
                int i = 0;
                string text = streamReader.ReadToEnd();

                while (true)
                {
                    // Searching starts at i + 1, so a match at position zero is never found. Each
                    // hit is taken to be followed by a path that ends at the next double quote;
                    // the 9 skips the length of "component".
                    i = text.IndexOf("component", i + 1);
                    if (i < 0)
                    {
                        break;
                    }

                    int comp = text.IndexOf('"', i);
                    string uri = text.Substring(i + 9, comp - i - 9);

                    // The path is relative to the working directory, not to any resource, so it
                    // depends on where the process starts.
                    var stylesPath = "../../../Themes." + theme.InternalName + uri;

                    using (Stream stream = new FileStream(stylesPath, FileMode.Open))
                    {
                        var dynamicStyles = XamlReader.Load(stream) as ResourceDictionary;
                        dynamicStyleDictionaries.Add(dynamicStyles);
                    }
                }
            }

            // On the first call the current count of merged dictionaries is recorded as the
            // boundary. On later calls everything added after that boundary is removed before the
            // new styles are merged, so dynamic styles do not pile up. If the count was zero at
            // the first call, the boundary stays zero and later calls record it again instead of
            // removing anything.
            if (mergeDictionaryIndex == 0)
            {
                mergeDictionaryIndex = WordwallApp.TheApplication.Resources.MergedDictionaries.Count;
            }
            else
            {
                while (WordwallApp.TheApplication.Resources.MergedDictionaries.Count > mergeDictionaryIndex)
                {
                    WordwallApp.TheApplication.Resources.MergedDictionaries.RemoveAt(WordwallApp.TheApplication.Resources.MergedDictionaries.Count - 1);
                }
            }

            foreach (var dictionary in dynamicStyleDictionaries)
            {
                WordwallApp.TheApplication.Resources.MergedDictionaries.Add(dictionary);
            }
        }

        #endregion
    }
}
