/*
 * Runs the application's whole lifetime: start-up, login or offline licensing, building the main
 * window, and shutdown. Main first verifies the install (file presence and version numbers), then
 * starts a single instance whose Startup handler reads the command-line switches, validates the
 * key and proxy settings, and either plays a file directly or logs the user in. Each login path
 * (remembered, interactive, offline fallback) fills the capability arrays that the IsCapableOf
 * methods consult. StartMainWindow runs only after those arrays are filled, because it uses them
 * to mark templates, games, themes and languages as available. Most state is static and shared
 * with the rest of the program through the The* properties, and OnApplicationExit tears it down in
 * a fixed order.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Management;
using System.Net;
using System.Net.NetworkInformation;
using System.Reflection;
using System.Security.Principal;
using System.Threading;
using System.Windows;
using Microsoft.Win32;
using MILATOR.Response.Core;
using MILATOR.Response.Webfeed.Device;
using MILATOR.Response.Webgame.Device.Offline;
using MILATOR.Response.Webgame.Device.Online;
using MILATOR.Response.Wordpad.Device;
using MILATOR.Wordwall.Application.Documents;
using MILATOR.Wordwall.Application.Sound;
using MILATOR.Wordwall.Core.Games;
using MILATOR.Wordwall.Core.GameOptions;
using MILATOR.Wordwall.Core.Registers;
using MILATOR.Wordwall.Core.Templates;
using MILATOR.Wordwall.Core.Threading;
using MILATOR.Wordwall.Localization;
using MILATOR.Wordwall.Services;
using MILATOR.Wordwall.Toolbox.Collections;
using MILATOR.Wordwall.Toolbox.Error;
using MILATOR.Wordwall.Toolbox.Threading;
using MILATOR.Wordwall.View.Edit;
using MILATOR.Wordwall.View.Edit.Controls.Waiting;
using MILATOR.Wordwall.View.Edit.Editors;
using MILATOR.Wordwall.View.Edit.Main;
using MILATOR.Wordwall.View.Edit.Popup;
using MILATOR.Wordwall.View.Edit.Registration;
using MILATOR.Wordwall.View.Play;
using MILATOR.Wordwall.View.Play.Rendering;
using MILATOR.Wordwall.View.Play.Themes;
using MILATOR.Wordwall.View.Toolbox.Threading;
using Resources=MILATOR.Wordwall.Localization.Resources;

namespace MILATOR.Wordwall.Application
{
	/// <summary>
	/// This class represents the Wordwall application.
	/// </summary>
	public partial class WordwallApp : System.Windows.Application, IDisposable, IExceptionReporter
	{
        #region Variables
        /// <summary>
        /// Selects what GoToHelp adds after the redirect tag: None adds nothing, Locale adds the
        /// lower-case culture name, and Full adds an encrypted query carrying the licence, user,
        /// locale and key.
        /// </summary>
        public enum HelpUrlEnum { None, Locale, Full };
        /// <summary>
        /// Play is the only mode that skips login entirely, and in that mode every IsCapableOf
        /// check returns true. Normal and Open both log in; Open also opens the file named on the
        /// command line.
        /// </summary>
        public enum StartupModeEnum { Normal, Open, Play };
        /// <summary>
        /// RememberNextTime is set from the login dialog's checkbox and causes the Windows account
        /// to be registered after a successful login. SuccessfullyRemembered marks a start-up login
        /// that succeeded through the Windows account alone.
        /// </summary>
        public enum RememberMeEnum { DontRemember, RememberNextTime, SuccessfullyRemembered };
        /// <summary>
        /// The Status property derives this from UserId and LicenceId; it is never stored.
        /// </summary>
        public enum StatusEnum { Offline, QuickRegistered, FullyRegistered };

        /// <summary>
        /// Guards Main so that the Startup handler is attached and the XAML is loaded only once for
        /// the instance.
        /// </summary>
        private bool isContentLoaded;
        /// <summary>
        /// Full four-part assembly version, captured once by the static constructor and placed in
        /// the error-report header.
        /// </summary>
        private static string applicationVersion;
        /// <summary>
        /// A document path taken from the command line. StartMainWindow opens it once and then
        /// clears it, so a later login does not open it again.
        /// </summary>
        private static string shellFileOpen = null;
        private static IEditor theEditor;
        /// <summary>
        /// Opening text for every detailed error report that ShowMessage builds when addDetails is
        /// true.
        /// </summary>
        private static string generalErrorHeader;
        /// <summary>
        /// Set just before a key-related message is shown. ShowMessage appends it to that message's
        /// details once and then clears it to null.
        /// </summary>
        private static string badKeyDetail;
        /// <summary>
        /// Set by CheckFileIntegrity to the first problem it finds. ShowMessage clears it after
        /// adding it to a report, the same way it clears badKeyDetail.
        /// </summary>
        private static string corruptInstallDetail;
        /// <summary>
        /// Raw server values of system-wide options, keyed by tag. ParseSystemOption stores each
        /// value here even when parsing fails, and AddSaveOption compares against these values so
        /// that unchanged options are not sent back.
        /// </summary>
        private static readonly Dictionary<string, string> systemOptionDictionary = new Dictionary<string, string>();

        /// <summary>
        /// The licence's allowed ids, parsed by CapabilityStringToArray. They stay null until a
        /// login path fills them, and while one is null the matching IsCapableOf check returns
        /// false, except in Play mode.
        /// </summary>
        private int[] featureCapabilities;
        private int[] templateCapabilities;
        private int[] gameCapabilities;
        private int[] themeCapabilities;
        private int[] localeCapabilities;
        /// <summary>
        /// Per-user option values from the last successful login. UpdateUserGameOptions applies
        /// them after the templates are built.
        /// </summary>
        private OptionValue[] gameOptions;
        #endregion

        #region Properties
        /// <summary>
        /// Runs once, before any static member is used, so generalErrorHeader already holds the
        /// version when the first error report is built.
        /// </summary>
        static WordwallApp()
        {
            applicationVersion = System.Reflection.Assembly.GetExecutingAssembly().GetName().Version.ToString();
            generalErrorHeader = "WORDWALL " + applicationVersion + " ERROR LOG\r\n\r\nPlease visit support.example/help for more information.  For further assistance in deciphering this error message, paste it into an email and send to help@support.example.\r\n\r\n";
        }

        [STAThread]
        public static void Main()
        {
            // The splash is shown before the integrity check so that it appears even if the error
            // application runs instead. Passing true makes it close on its own once the
            // application has loaded.
            SplashScreen splashScreen = new SplashScreen("View/SplashLogo.png");
            splashScreen.Show(true);

            // Only terminating exceptions are reported here; non-terminating ones are left to
            // other handlers.
            AppDomain.CurrentDomain.UnhandledException += delegate(object s, UnhandledExceptionEventArgs ex)
            {
                if (ex.IsTerminating)
                {
                    OnUnhandledException(ex.ExceptionObject as Exception);
                }
            };

            // A failed check runs a separate minimal application instead of the main one and then
            // returns, so none of the main start-up code runs.
            if (!CheckFileIntegrity())
            {
                StartupErrorApp errorApp = new StartupErrorApp();
                errorApp.Startup += errorApp.OnApplicationStartUp;
                System.Windows.Application.LoadComponent(errorApp, new Uri("/Wordwall;component/application/StartupErrorApp.xaml", UriKind.Relative));
                errorApp.Run();
                return;
            }

            // The static instance must be assigned before Run, because the Startup handler and
            // many static members reach instance state through TheApplication.
            TheApplication = new WordwallApp();
            if (!TheApplication.isContentLoaded)
            {
                TheApplication.isContentLoaded = true;
                TheApplication.Startup += TheApplication.OnApplicationStartUp;
                System.Windows.Application.LoadComponent(TheApplication, new Uri("/Wordwall;component/Application/WordWallApp.xaml", UriKind.Relative));
            }
            // Blocks until the application shuts down. Everything after start-up happens in
            // OnApplicationStartUp and the handlers it sets up.
            TheApplication.Run();
        }

        /// <summary>
        /// Called only for terminating exceptions. It shows a crash notice first and then tries to
        /// send a report.
        /// </summary>
        private static void OnUnhandledException(Exception exception)
        {
            // ErrorReportException comes from the reporting path itself, so it is not reported
            // again. A null exception object has nothing to report.
            if (exception == null || exception is ErrorReportException)
            {
                return;
            }

            string message = string.Empty;
            if (!string.IsNullOrWhiteSpace(exception.Message))
            {
                // The exception message is quoted above the fixed apology only when it has visible
                // text.
                message = "\"" + exception.Message + "\"\r\n\r\n";
            }
            message += "We're really sorry but Wordwall has crashed.\r\n\r\nAn automated report will be sent to our development team.";
            MessageBox.Show(message, "Wordwall", MessageBoxButton.OK, MessageBoxImage.Hand);

            try
            {
                // Sends the full exception text, including the stack trace, as a terminating-error
                // report.
                ServiceManager.RequestReportTerminatingError(exception.ToString());
            }
            catch (ErrorReportException)
            {
                // If the report cannot be sent, the same full exception text goes to the clipboard
                // so the user can pass it on by hand.
                message = "Wordwall could not send the automated report.\r\n\r\nA detailed description has instead been copied to the clipboard.  Please email this information to our technical support.";
                System.Windows.Clipboard.SetText(exception.ToString());
                MessageBox.Show(message, "Wordwall", MessageBoxButton.OK, MessageBoxImage.Asterisk);
            }
        }

        /// <summary>
        /// Checks that every expected program file is present and carries the application's version number.
        /// </summary>
        private static bool CheckFileIntegrity()
        {
            // Every name here must exist in the base directory, compared without regard to case.
            // Each listed .config and .dll file is also version-checked, except the third-party
            // SharpDX and RazorEngine assemblies; .exe and .ico files are checked only for
            // presence.
            string[] requiredFiles = new string[]
            {
                "Wordwall.exe", "Wordwall.exe.config", "Wordwall.core.dll", "Wordwall.Toolbox.dll", "Wordwall.View.Toolbox.dll", "file.ico",
                "SharpDX.dll", "SharpDX.XAudio2.dll", "RazorEngine.dll", "Response.Core.dll", "Response.Webfeed.dll", "Response.Webgame.dll",
                "Response.Wordpad.dll", "Wordwall.Services.dll", "Webgames.Services.dll", "Webgames.Shared.dll", "Wordwall.View.Play.ThemeDependencies.dll",
                "Wordwall.Localization.dll", "Themes.Block.dll", "Themes.Casino.dll", "Themes.Chalk.dll", "Themes.Clouds.dll", "Themes.Cork.dll",
                "Themes.Gameshow.dll", "Themes.Jungle.dll", "Themes.Newsroom.dll", "Themes.Preview.dll", "Themes.Print.dll", "Themes.Scientist.dll",
                "Themes.Skyscraper.dll", "Themes.Space.dll", "Themes.Western.dll", "Themes.Whiteboard.dll", "Themes.Wood.dll"
            };

            // Only Major, Minor and Build are compared below, so files that differ only in the
            // revision number still pass.
            System.Version version = System.Reflection.Assembly.GetExecutingAssembly().GetName().Version;
            string baseDirectory = AppDomain.CurrentDomain.BaseDirectory;
            List<string> foundFiles = new List<string>();

            // First pass: look at every file in the directory, version-check the required ones,
            // and record every name for the presence check in the second pass.
            foreach (string path in Directory.GetFiles(baseDirectory))
            {
                string extension = Path.GetExtension(path);
                string fileName = Path.GetFileName(path);

                bool isRequired = false;
                foreach (string requiredFile in requiredFiles)
                {
                    if (string.Equals(requiredFile, fileName, StringComparison.InvariantCultureIgnoreCase))
                    {
                        isRequired = true;
                        break;
                    }
                }

                if (isRequired)
                {
                    if (extension == ".config")
                    {
                        string config = File.ReadAllText(path);
                        if (!config.Contains("Version=" + version.Major.ToString() + "." + version.Minor.ToString() + "." + version.Build.ToString()))
                        {
                            // BaseDirectory ends with a separator, so cutting its length off the
                            // full path leaves just the file name for the report.
                            corruptInstallDetail = "FILE INTEGRITY ERROR: " + path.Substring(baseDirectory.Length);
                            return false;
                        }
                    }
                    else if (extension == ".dll" && !path.Contains("SharpDX") && !path.Contains("RazorEngine"))
                    {
                        // Reads the assembly version from the file's metadata without loading it
                        // into the application.
                        Version fileVersion = AssemblyName.GetAssemblyName(path).Version;
                        // For example, an application at 4.2.17 and a theme assembly at 4.2.16
                        // fails here with "FILE INTEGRITY ERROR: Themes.Wood.dll (4.2.16)". The
                        // first mismatch stops the whole check.
                        if (fileVersion.Major != version.Major || fileVersion.Minor != version.Minor || fileVersion.Build != version.Build)
                        {
                            corruptInstallDetail = "FILE INTEGRITY ERROR: " + path.Substring(baseDirectory.Length) + " (" + fileVersion.Major.ToString() + "." + fileVersion.Minor.ToString() + "." + fileVersion.Build.ToString() + ")";
                            return false;
                        }
                    }
                }

                // Every file name is recorded, required or not; the second pass only looks for
                // required names among them.
                foundFiles.Add(fileName);
            }

            // Second pass: the first required name with no case-insensitive match among the found
            // names is reported as missing.
            foreach (string requiredFile in requiredFiles)
            {
                bool isFound = false;
                foreach (string fileName in foundFiles)
                {
                    if (string.Equals(requiredFile, fileName, StringComparison.InvariantCultureIgnoreCase))
                    {
                        isFound = true;
                        break;
                    }
                }

                if (!isFound)
                {
                    corruptInstallDetail = "MISSING FILE: " + requiredFile;
                    return false;
                }
            }

            // Reaching here means no version mismatch and no missing file, and
            // corruptInstallDetail is left unset.
            return true;
        }

        /// <summary>
        /// Why the install check failed, shown by StartupErrorApp.
        /// </summary>
        internal static string CorruptInstallDetail
        {
            // Reading this after ShowMessage has included the detail in a report returns null,
            // because ShowMessage clears the field.
            get { return corruptInstallDetail; }
        }

        /// <summary>
        /// A static instance of the application.
        /// </summary>
	    public static WordwallApp TheApplication { get; set; }

        /// <summary>
        /// Read from the localized resources on each call, so it follows the UI culture set in
        /// InitializeLocale.
        /// </summary>
        public static string WindowTitle { get { return MILATOR.Wordwall.Localization.Resources.AppTitle; } }

        /// <summary>
        /// The current editor (games and templates)
        /// </summary>
        public static IEditor TheEditor
        {
            get { return theEditor; }
            set 
            {
                theEditor = value;
            }
        }

        /// <summary>
        /// Device that manages wordpad documents and templates.
        /// </summary>
        public static WordpadDeviceManager TheWordpadManager { get; private set; }

        /// <summary>
        /// Device that can fetch web documents.
        /// </summary>
        public static WebfeedDevice TheWebfeedDevice { get; set; }

        /// <summary>
        /// Device that can load, update and minimize online web-games for the designer.
        /// </summary>
        public static OnlineWebgameDevice TheOnlineWebgameDevice { get; private set; }

        /// <summary>
        /// Device that can load and update offline web-games for the designer.
        /// </summary>
        public static OfflineWebgameDevice TheOfflineWebgameDevice { get; private set; }

        /// <summary>
        /// The main Wordwall window.
        /// </summary>
        public static MainWindow TheMainWindow { get; private set; }

        /// <summary>
        /// The window that presents the game for preview or play.
        /// </summary>
        public static PlayWindow ThePlayWindow { get; set; }

        /// <summary>
        /// Whether some templates are not available under the licence.
        /// </summary>
        public static bool IsRestricted { get; private set; }

        /// <summary>
        /// The default theme.
        /// </summary>
        public static Theme DefaultTheme { get; set; }

        /// <summary>
        /// A list of resources provided by the latest metadata search.
        /// </summary>
        public static ObservableList<Resource> SearchResources { get; private set; }

        /// <summary>
        /// A list of resources provided by the user to template it.
        /// </summary>
        public static ObservableList<Resource> ClipboardResources { get; private set; }

        /// <summary>
        /// A list of the available themes.
        /// </summary>
        public static ObservableCollection<Theme> Themes { get; private set; }

        /// <summary>
        /// Linear search by internal name that returns null when nothing matches. Themes must
        /// already have been created by StartMainWindow, or the loop has no list to walk.
        /// </summary>
        public static Theme FindTheme(string theme)
        {
            foreach (Theme t in Themes)
            {
                if (t.InternalName == theme)
                {
                    return t;
                }
            }
            return null;
        }

        /// <summary>
        /// A list of all possible templates.
        /// </summary>
        public static List<Template> Templates { get; private set; }

        /// <summary>
        /// A list of the games of all available templates.
        /// </summary>
        public static List<WordwallGame> Games { get; private set; }

        /// <summary>
        /// Returns whether the application is closing.
        /// </summary>
        public static bool IsExiting { get; private set; }

        /// <summary>
        /// promptToSave false skips the save prompt. When it is true, DocumentManager.OnFileExit
        /// can cancel the exit, and then nothing below runs.
        /// </summary>
        public static void OnApplicationExit(bool promptToSave)
        {
            
            if (!promptToSave || DocumentManager.OnFileExit())
            {
                // Set before the teardown so that other code can tell the application is closing
                // while the windows are being closed.
                IsExiting = true;
                
                try
                {
                    // Devices are shut down before the windows close. Clearing the autosave
                    // afterwards is what stops StartMainWindow from offering to restore on the
                    // next launch.
                    WebgameManager.ShutdownWebgames();
                    WordpadManager.ShutdownWordpads();
                    DocumentManager.ClearAutoSave();

                    if (TheMainWindow != null)
                    {
                        TheMainWindow.Close();
                    }
                    if (ThePlayWindow != null)
                    {
                        ThePlayWindow.Close();
                    }

                    // Options are saved after the windows close and before Dispose, while the
                    // screen and icon settings they read still hold this session's values.
                    SaveOptions();

                    // Dispose releases the devices and aborts the worker threads; it runs last
                    // because the steps before it may still use them.
                    TheApplication.Dispose();
                }
                catch (Exception)
                {
                }

                // Any exception from the teardown is swallowed so that Shutdown is always reached
                // once the exit has been confirmed.
                Current.Shutdown();
            }
        }

        #region Languages
        /// <summary>
        /// Windows locale identifiers (LCIDs) paired with display names. AvailableLanguages filters
        /// this list in order, so the licence decides which entries the user sees.
        /// </summary>
        private static readonly IdNamePair[] allLanguages = new IdNamePair[]
        {
            new IdNamePair(2057, "UK (English)"),
            new IdNamePair(1046, "Brazil (Portuguese) / Brasil"),
            new IdNamePair(4105, "Canada (English)"),
            new IdNamePair(1050, "Croatia / Republika Hrvatska"),
            new IdNamePair(1030, "Denmark / Danmark"),
            new IdNamePair(1061, "Estonia / Eesti Vabariik"),
            new IdNamePair(1035, "Finland / Suomen Tasavalta"),
            new IdNamePair(1036, "France / République française"),
            new IdNamePair(1031, "Germany / Deutschland"),
            new IdNamePair(1043, "Nederland / België"),
            new IdNamePair(1038, "Hungary / Magyarország"),
            new IdNamePair(1040, "Italy / Italia"),
            new IdNamePair(1062, "Latvia / Latvijas Republika"),
            new IdNamePair(1045, "Poland / Polska"),
            new IdNamePair(1049, "Russia / Россия"),
            new IdNamePair(1060, "Slovenia / Republika Slovenija"),
            new IdNamePair(2074, "Serbia / Republika Srbija"),
            new IdNamePair(1034, "Spain / España"),
            new IdNamePair(1053, "Sweden / Sverige"),
            new IdNamePair(2057, "UK (English)"),
            new IdNamePair(1033, "US (English)"),
            new IdNamePair(1106, "Wales / Cymru")
        };

        /// <summary>
        /// True for any locale whose two-letter language code is "en", so 2057, 4105 and 1033 all
        /// count as English.
        /// </summary>
        public static bool IsEnglish
        {
            get
            {
                return CultureInfo.GetCultureInfo(LocaleId).TwoLetterISOLanguageName == "en";
            }
        }

        public static bool IsHungarian
        {
            get
            {
                // Exact LCID match; other Hungarian locale ids would not count.
                return LocaleId == 1038;
            }
        }

        public static bool IsRussian
        {
            get
            {
                return LocaleId == 1049;
            }
        }

        /// <summary>
        /// Called after each login once localeCapabilities is filled. A locale the licence does not
        /// allow is replaced by 2057 (UK English) without checking that 2057 is itself allowed.
        /// </summary>
        private void EnsureLocaleIsAllowed()
        {
            if (!IsCapableOfLocale(LocaleId))
            {
                LocaleId = 2057;
                // The UI culture must change together with LocaleId, or resources already loaded
                // would stay in the disallowed language.
                Thread.CurrentThread.CurrentUICulture = CultureInfo.GetCultureInfo(LocaleId);
            }
        }

        /// <summary>
        /// Built lazily and then cached for the rest of the process, so later changes to
        /// localeCapabilities, for example after logging out and in again, do not rebuild it.
        /// </summary>
        private static List<IdNamePair> availableLanguages;

        /// <summary>
        /// Returns a list of the UI languages allowed by the licence.
        /// </summary>
        public static List<IdNamePair> AvailableLanguages
        {
            get
            {
                if (availableLanguages == null)
                {
                    availableLanguages = new List<IdNamePair>();

                    foreach (IdNamePair idNamePair in allLanguages)
                    {
                        // The first read must come after a login path has filled
                        // localeCapabilities; before that every locale is refused (except in Play
                        // mode) and only the fallback entry below would appear.
                        if (TheApplication.IsCapableOfLocale(idNamePair.Id))
                        {
                            availableLanguages.Add(idNamePair);
                        }
                    }

                    // An empty result is never returned: UK English is added so that callers such
                    // as InitializeIdsAndCapabilities can always take the first entry.
                    if (availableLanguages.Count == 0)
                    {
                        availableLanguages.Add(new IdNamePair(2057, "UK (English)"));
                    }
                }
                return availableLanguages;
            }
        }

        /// <summary>
        /// Chosen in InitializeIdsAndCapabilities and changed through the UI. SaveOptions writes it
        /// to the settings only when it differs from LocaleId, so a new language takes effect on
        /// the next start.
        /// </summary>
        public static IdNamePair SelectedLanguage { get; set; }
        #endregion

        #region Locale
        /// <summary>
        /// The LCID in use for this session. InitializeLocale sets it, and EnsureLocaleIsAllowed
        /// may later replace it with 2057.
        /// </summary>
        public static int LocaleId { get; private set; }

        public static string CultureName
        {
            get
            {
                try
                {
                    // Lower-cased culture name, for example 2057 gives "en-gb". GoToHelp appends
                    // it to help links, and any failure yields an empty string instead.
                    return CultureInfo.GetCultureInfo(LocaleId).Name.ToLower();
                }
                catch (Exception)
                {
                    return string.Empty;
                }
            }
        }

        private void InitializeLocale()
        {
            // A stored value of 0 means no language has been saved. The method then tries the
            // older registry value and finally falls back to UK English.
            LocaleId = SettingsManager.LocaleId;
            if (LocaleId == 0)
            {
                //version 3 and below - use language set in the Lynx 4 registry
                RegistryKey key = Registry.CurrentUser.OpenSubKey(@"Software\Lynx\4");
                if (key != null)
                {
                    object value = key.GetValue("Language");
                    if (value != null)
                    {
                        string cultureString = value.ToString();
                        // The registry holds a culture name, such as "en-GB", which is converted
                        // to its LCID.
                        LocaleId = CultureInfo.GetCultureInfo(cultureString).LCID;
                    }
                }
            }

            if (LocaleId == 0)
            {
                //fall back - English UK
                LocaleId = 2057;
            }

            // Setting the UI culture here, before any window exists, makes every window load its
            // localized resources in this language.
            Thread.CurrentThread.CurrentUICulture = CultureInfo.GetCultureInfo(LocaleId);
        }
        #endregion

        /// <summary>
        /// Runs in the first instance when another launch is attempted. The work is sent to the
        /// main thread because it opens documents and touches the main window.
        /// </summary>
        private void SingleInstanceCallback(object sender, InstanceCallbackEventArgs e)
        {
            new ThreadManager(ThreadEnum.DispatchToMain, 0, 1, ThreadProtectionEnum.Page)
            {
                Execute = delegate(object s2, ThreadEventArgs e2)
                {
                    try
                    {
                        // Files are opened only once the main window is visible, so a launch
                        // during login or registration is ignored.
                        if (e.Args != null && TheMainWindow != null && TheMainWindow.IsVisible)
                        {
                            // A two-element argument list opens its second element and a
                            // three-element list opens its third. Each path must exist on disk.
                            if (e.Args.Length == 2 && File.Exists(e.Args[1]))
                            {
                                DocumentManager.OnFileOpen(e.Args[1]);
                            }

                            if (e.Args.Length == 3 && File.Exists(e.Args[2]))
                            {
                                DocumentManager.OnFileOpen(e.Args[2]);
                            }
                        }
                    }
                    catch (Exception)
                    {
                    }
                }
            }.Start(ThreadPriority.Normal);
        }

        private EventLog eventLog;
        private EventLogTraceListener eventListener;

        /// <summary>
        /// Plays a system sound as an audible sign that logging is on, then adds a trace listener
        /// so all Trace output goes to a Windows event log with these log and source names. The
        /// listener stays in the global Trace collection for the rest of the process.
        /// </summary>
        private void StartErrorLogging()
        {
            System.Media.SystemSounds.Exclamation.Play();
            eventLog = new EventLog();
            eventLog.Log = "Wordwall";
            eventLog.Source = "Wordwall Error Log";
            eventListener = new EventLogTraceListener();
            eventListener.EventLog = eventLog;
            Trace.Listeners.Add(eventListener);
        }

        /// <summary>
        /// How Wordwall was started (via shortcut, file open or play).
        /// </summary>
        public StartupModeEnum StartupMode { get; private set; }

        /// <summary>
        /// Sends the full exception text, stack included, as a non-terminating report through the
        /// service layer.
        /// </summary>
        public void ReportException(Exception ex)
        {
            ServiceManager.RequestReportError(ex.ToString());
        }

	    /// <summary>
	    /// Each switch test lower-cases the argument and accepts six spellings: the bare letter or
	    /// word, or either one after "\" or "/". For example "/SKIP" and "s" both match here.
	    /// </summary>
	    private bool IsSwitchSkip(string command)
        {
            command = command.ToLower();
            return command == @"\s" || command == @"\skip" || command == "s" || command == "skip" || command == "/s" || command == "/skip";
        }

	    private bool IsSwitchLog(string command)
        {
            command = command.ToLower();
            return command == @"\l" || command == @"\log" || command == "l" || command == "log" || command == "/l" || command == "/log";
        }

	    private bool IsSwitchPlay(string command)
        {
            command = command.ToLower();
            return command == @"\p" || command == @"\play" || command == "p" || command == "play" || command == "/p" || command == "/play";
        }

	    private bool IsSwitchOpen(string command)
        {
            command = command.ToLower();
            return command == @"\o" || command == @"\open" || command == "o" || command == "open" || command == "/o" || command == "/open";
        }

        /// <summary>
        /// Start-up order matters: single-instance lock, command-line mode, key type, proxy,
        /// locale, then the main window object, and finally one of the login paths. The licence
        /// capabilities are not known until the login path finishes.
        /// </summary>
        public void OnApplicationStartUp(object sender, StartupEventArgs e)
        {
            //single instance is determined by assembly name
            if (!ApplicationInstanceManager.CreateSingleInstance(Assembly.GetExecutingAssembly().GetName().Name, SingleInstanceCallback))
            {
                // Another instance already holds the lock for this assembly name, so this one
                // shuts down.
                Shutdown();
                return;
            }

            StartupMode = StartupModeEnum.Normal;

            if (e.Args != null)
            {
                //this is the command line switch used for error logging on client machines
                if (e.Args.Length == 1 && IsSwitchLog(e.Args[0]))
                {
                    // The log switch only turns on event-log tracing. With no other arguments the
                    // mode stays Normal, because the existence check below fails for the switch
                    // text.
                    StartErrorLogging();
                }

                if (e.Args.Length == 1 && (IsSwitchOpen(e.Args[0]) || IsSwitchSkip(e.Args[0])))
                {
                    // A lone open or skip switch with no file starts normally.
                    StartupMode = StartupModeEnum.Normal;
                }
                else 
                {
                    //this is the command line created by clicking on a Wordwall icon (e.g. C:\Wordwall.exe "" d:\mygame.wwqz)
                    if (e.Args.Length == 1 && File.Exists(e.Args[0]))
                    {
                        // A single argument that is an existing file opens it in Open mode.
                        shellFileOpen = e.Args[0];
                        StartupMode = StartupModeEnum.Open;
                    }
                    else if (e.Args.Length == 2 && File.Exists(e.Args[1]))
                    {
                        // With two arguments the first must be the play or open switch and the
                        // second an existing file. For example "/p game.wwqz" starts in Play mode,
                        // while an unrecognised first argument leaves the mode as Normal.
                        if (IsSwitchPlay(e.Args[0]))
                        {
                            shellFileOpen = e.Args[1];
                            StartupMode = StartupModeEnum.Play;
                        }
                        if (IsSwitchOpen(e.Args[0]))
                        {
                            shellFileOpen = e.Args[1];
                            StartupMode = StartupModeEnum.Open;
                        }
                    }
                }
            }

            // The key type is read from the settings before any network use. A Viewer key type
            // stops start-up here with the no-key message, and the details include badKeyDetail.
            LicenceType = KeyHelper.GetKeyType(SettingsManager.AppKey);
            if (LicenceType == KeyTypeEnum.Viewer)
            {
                badKeyDetail = "key is blank or has not been found";
                ShowMessage(MILATOR.Wordwall.Localization.Resources.MessageKeyErrorHeading, MILATOR.Wordwall.Localization.Resources.MessageNoKeyBody, MessageEnum.Stop, false, true, "no-key");
                return;
            }

            //this is against the old Lynx 4 proxy server tag
            if (!InitializeProxy())
            {
                // Invalid proxy settings stop start-up after InitializeProxy has already shown its
                // warning.
                return;
            }

            // The locale is set before the main window is created so that the window loads in the
            // chosen language.
            InitializeLocale();
            EquationRenderer.Initialize();

            // Both lists must exist before the main window is created.
            SearchResources = new ObservableList<Resource>();
            ClipboardResources = new ObservableList<Resource>();

            //this is where the main window is created so needs to be after the application is locked!
            TheMainWindow = new MainWindow();
            if (StartupMode == StartupModeEnum.Play)
            {
                // Play mode runs without a user. UserId 0 makes Status report Offline, and the
                // IsCapableOf checks allow everything.
                UserId = 0;
                StartMainWindow();

                // The command-line file is opened inside StartMainWindow. The game starts only if
                // that document has a template and has reached the Game stage; otherwise the
                // application exits without a save prompt.
                if (DocumentManager.TheDocument.TheTemplate != null && DocumentManager.TheDocument.CurrentStage >= MainStageEnum.Game)
                {
                    GameManager.Start();
                }
                else
                {
                    OnApplicationExit(false);
                }
            }
            else
            {
                // First try a login by the current Windows account's SID, with no email or
                // password. An Ok reply is treated as a remembered login.
                UserLogin2Response loginResponse = ServiceManager.RequestUserLogin(null, WordwallApp.WindowsUser, null);
                if (loginResponse == null)
                {
                    // A null reply means the service could not be reached, so the offline path
                    // runs from cached or key-derived capabilities.
                    OnLoginCompleteFailed();
                }
                else
                {
                    //these messages are typically sent along with group invitations (which suppress registration)
                    if (ContainsLoginResponseMessage(loginResponse))
                    {
                        // A message sent by the server is shown whatever the response code, before
                        // the login result is acted on.
                        ShowLoginResponseMessage(loginResponse);
                    }
                    if (loginResponse.ResponseCode == LoginResponseCodeEnum.Ok)
                    {
                        RememberMeStatus = RememberMeEnum.SuccessfullyRemembered;
                        OnLoginCompleteOk(loginResponse);
                    }
                    else
                    {
                        // Any non-Ok code, such as no remembered account, falls back to the
                        // interactive login or registration loop.
                        StartLoginOrRegister();
                    }
                }
            }
        }

        /// <summary>
        /// Must run after Themes exists and after the capability arrays are filled, because
        /// availability is worked out here. StartMainWindow calls it on every login.
        /// </summary>
        public static void InitializeTemplatesGamesAndThemes()
        {
            // Replaces the template list with a freshly built one, so options applied to an
            // earlier list have to be applied again afterwards.
            Templates = Template.GetTemplates();
            TheApplication.InitializeIdsAndCapabilities();
            Templates.Sort(delegate(Template t1, Template t2)
            {
                // If either name is null the pair compares as equal and keeps no defined order.
                if (t1.ReadableName == null || t2.ReadableName == null)
                {
                    return 0;
                }

                if (t1.IsAvailable == t2.IsAvailable)
                {
                    return t1.ReadableName.CompareTo(t2.ReadableName);
                }

                // Available templates sort before unavailable ones, and within each group
                // templates sort by readable name. When t1 is available and t2 is not,
                // false.CompareTo(true) gives -1, so t1 comes first.
                return t2.IsAvailable.CompareTo(t1.IsAvailable);
            });
        }

        /// <summary>
        /// Returns false only for settings that are present but unusable, and the caller then stops
        /// start-up. With no address the default proxy is left alone.
        /// </summary>
        private bool InitializeProxy()
        {
            string proxyAddress = SettingsManager.ProxyAddress;
            string proxyUser = SettingsManager.ProxyUser;
            string proxyPassword = SettingsManager.ProxyPassword;
            string proxyDomain = SettingsManager.ProxyDomain;

            // Giving any one of user, password or domain counts as asking for credentials.
            bool hasCredentials = !string.IsNullOrWhiteSpace(proxyUser) || !string.IsNullOrWhiteSpace(proxyPassword) || !string.IsNullOrWhiteSpace(proxyDomain);
            //these are blank by default
            if (proxyAddress == null)
            {
                if (hasCredentials)
                {
                    // Credentials without an address give a warning, but start-up still continues
                    // without a proxy.
                    ShowMessage("Proxy server error", "The 'Proxy_User', 'Proxy_Password' and 'Proxy_Domain' settings in registry.xml have been specified without giving a value for 'Proxy_Address'.", MessageEnum.Warning);
                }
                else
                {
                    return true;
                }
                return true;
            }

            // Addresses without a scheme, such as "proxy:8080", are refused before the Uri is
            // parsed.
            if (!proxyAddress.StartsWith("http://") && !proxyAddress.StartsWith("https://"))
            {
                ShowMessage("Proxy server error", "The 'Proxy_Address' setting in registry.xml does not start with 'http://'.", MessageEnum.Warning);
                return false;
            }

            try
            {
                if (hasCredentials)
                {
                    // A domain on its own, or a user without a password, is incomplete; a domain
                    // is optional only when both user and password are given.
                    if (string.IsNullOrWhiteSpace(proxyUser) || string.IsNullOrWhiteSpace(proxyPassword))
                    {
                        ShowMessage("Proxy server error", "The 'Proxy_User', 'Proxy_Password' and 'Proxy_Domain' settings in registry.xml are incomplete.", MessageEnum.Warning);
                        return false;
                    }

                    ICredentials credentials;
                    if (string.IsNullOrWhiteSpace(proxyDomain))
                    {
                        credentials = new NetworkCredential(proxyUser, proxyPassword);
                    }
                    else
                    {
                        credentials = new NetworkCredential(proxyUser, proxyPassword, proxyDomain);
                    }
                    // The true argument makes local addresses bypass the proxy; the null argument
                    // gives no bypass list.
                    WebRequest.DefaultWebProxy = new WebProxy(new Uri(proxyAddress), true, null, credentials);
                }
                else
                {
                    WebRequest.DefaultWebProxy = new WebProxy(new Uri(proxyAddress));
                }
                return true;
            }
            catch (Exception)
            {
                ShowMessage("Proxy server error", "The proxy server settings specified in registry.xml could not be validated.", MessageEnum.Warning);
                return false;
            }
        }

        /// <summary>
        /// Returns the config file's text for error reports. Any read failure returns the exception
        /// text instead, so the report still has something in this section.
        /// </summary>
        private static string GetAppConfig()
        {
            try
            {
                string registryPath = System.Windows.Forms.Application.ExecutablePath + ".config";
                using (StreamReader sr = new StreamReader(registryPath))
                {
                    return sr.ReadToEnd();
                }
            }
            catch (Exception exception)
            {
                return exception.ToString();
            }
        }

        /// <summary>
        /// Copies option values into the game with the same internal id in the template with the
        /// given id. There are no null checks, so an unknown template or game id raises an
        /// exception.
        /// </summary>
        public static void UpdateOptions(int templateId, WordwallGame game)
        {
            Template template = Templates.Find(t => t.TemplateId == templateId);
            WordwallGame game2 = template.Games.Find(g => g.InternalGameId == game.InternalGameId);
            game2.CopyOptions(game);
        }

	    /// <summary>
	    /// Does nothing unless a document with a current tab is open.
	    /// </summary>
	    public static void OnPickTemplate(Template template)
        {
            WordwallDocument doc = DocumentManager.TheDocument;
            if (doc == null || doc.CurrentTab == null)
            {
                return;
            }

            // A fresh instance of the picked template's runtime type is created through its
            // parameterless constructor, so the document gets its own game objects instead of
            // sharing the catalogue's.
            doc.TheTemplate = (Template)Activator.CreateInstance(template.GetType());
            // Options are copied by index. This relies on the fresh instance listing its games in
            // the same order and number as the catalogue template of the same type.
            for (int index = 0; index < doc.TheTemplate.Games.Count; index++)
            {
                WordwallGame game = doc.TheTemplate.Games[index];
                WordwallGame game2 = template.Games[index];

                game.CopyOptions(game2);
            }

            // The title is cleared so that a title generated from the previous template is not
            // carried over.
            doc.Title = null;
            doc.CurrentTab.RefreshStage(true);
            doc.CurrentTab.Stages.ContentStageButton.IsSkipped = template.IsContentEntrySkipped;
            // Templates that skip content entry go straight to the Game stage, and the content
            // stage button is marked as skipped to match.
            doc.CurrentStage = (template.IsContentEntrySkipped ? MainStageEnum.Game : MainStageEnum.Content);
        }
        #endregion

        #region Registration status
        public static WordwallApp.RememberMeEnum RememberMeStatus { get; set; }

        /// <summary>
        /// Set to the salted form of the new password after a successful password change.
        /// </summary>
        public static string SaltedPassword { get; set; }

        /// <summary>
        /// Gets the key type from fixed registry settings.
        /// </summary>
        public static KeyTypeEnum LicenceType { get; private set; }

        /// <summary>
        /// UserId 0 gives Offline. A user with LicenceId 0 gives QuickRegistered, and only a user
        /// with a licence gives FullyRegistered.
        /// </summary>
        public static StatusEnum Status
        {
            get
            {
                if (UserId == 0)
                {
                    return StatusEnum.Offline;
                }
                if (LicenceId == 0)
                {
                    return StatusEnum.QuickRegistered;
                }

                return StatusEnum.FullyRegistered;
            }
        }

        /// <summary>
        /// The current user ID.  If zero, it is anonymous.
        /// </summary>
        public static int UserId { get; private set; }

        /// <summary>
        /// Zero when the user is not attached to a licence. UpdateLicenceInfo changes it during
        /// school registration and refreshes the community tab when it changes.
        /// </summary>
        public static int LicenceId { get; private set; }
        public static string Forename { get; set; }
        public static string Surname { get; set; }
        public static string DisplayName
        {
            get
            {
                // The full name is assembled from the two parts by PlayerHelper on each read.
                return PlayerHelper.GetFullName(Forename, Surname);
            }
        }

        /// <summary>
        /// The physical address of the first network interface that is up, as
        /// PhysicalAddress.ToString gives it: hex digits with no separators. It is empty when no
        /// interface is up, and the result can differ between calls as interfaces change state.
        /// </summary>
        public static string MachineId
        {
            get
            {
                foreach (NetworkInterface nic in NetworkInterface.GetAllNetworkInterfaces())
                {
                    if (nic.OperationalStatus == OperationalStatus.Up)
                    {
                        return nic.GetPhysicalAddress().ToString();
                    }
                }

                return string.Empty;
            }
        }

        /// <summary>
        /// Returns the current version of the wordwall file schema used for reading new documents and writing saved documents.
        /// </summary>
        public static string DocumentVersion
        {
            get
            {
                return WordwallDocument.Version;
            }
        }

        public static string ApplicationVersion
        {
            get
            {
                // Read again from the assembly on each call; it gives the same value as the cached
                // applicationVersion field.
                Version version = System.Reflection.Assembly.GetExecutingAssembly().GetName().Version;
                return version.ToString();
            }
        }

        public static string ReadableApplicationVersion
        {
            get
            {
                string readableVersion = "Version " + ApplicationVersion.Substring(0, ApplicationVersion.LastIndexOf('.'));
                    if (LicenceType == KeyTypeEnum.SaharaLynx4)
                    {
                        return readableVersion + " - Lynx 4";
                    }
                    return readableVersion;
            }
        }
        #endregion

        #region Login
        /// <summary>
        /// Filled from the login reply on each successful login; it stays null if no login has
        /// succeeded.
        /// </summary>
        public static ObservableCollection<IdNamePair> MetadataAgeBands { get; private set; }

        public static ObservableCollection<IdNamePair> MetadataSubjects { get; private set; }

        public static bool IsSharingAllowed
        {
            get
            {
                // Sharing needs an open document, a user attached to a licence, and a document
                // that says it can be shared.
                return DocumentManager.TheDocument != null && Status == StatusEnum.FullyRegistered && DocumentManager.TheDocument.IsShareable;
            }
        }

        /// <summary>
        /// Each IsCapableOf method has the same rules: Play mode allows everything, a null array
        /// (before any login path has run) allows nothing, and otherwise the id must appear in the
        /// parsed list.
        /// </summary>
        public bool IsCapableOfTemplate(int templateId)
        {
            if (StartupMode == StartupModeEnum.Play)
            {
                return true;
            }

            if (templateCapabilities == null)
            {
                return false;
            }

            foreach (int id in templateCapabilities)
            {
                if (id == templateId)
                {
                    return true;
                }
            }

            return false;
        }

        public bool IsCapableOfFeature(FeatureCapabilityEnum feature)
        {
            if (StartupMode == StartupModeEnum.Play)
            {
                return true;
            }

            if (featureCapabilities == null)
            {
                return false;
            }

            // The enum's integer value is the id looked up in the feature list.
            int id = (int)feature;
            foreach (int i in featureCapabilities)
            {
                if (i == id)
                {
                    return true;
                }
            }

            return false;
        }

        public bool IsCapableOfGame(int gameId)
        {
            if (StartupMode == StartupModeEnum.Play)
            {
                return true;
            }

            if (gameCapabilities == null)
            {
                return false;
            }

            foreach (int id in gameCapabilities)
            {
                if (id == gameId)
                {
                    return true;
                }
            }

            return false;
        }

        public bool IsCapableOfTheme(int themeId)
        {
            if (StartupMode == StartupModeEnum.Play)
            {
                return true;
            }

            if (themeCapabilities == null)
            {
                return false;
            }

            foreach (int id in themeCapabilities)
            {
                if (id == themeId)
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// The same pattern is applied to LCIDs. AvailableLanguages and EnsureLocaleIsAllowed
        /// depend on it.
        /// </summary>
        public bool IsCapableOfLocale(int localeId)
        {
            if (StartupMode == StartupModeEnum.Play)
            {
                return true;
            }

            if (localeCapabilities == null)
            {
                return false;
            }

            foreach (int id in localeCapabilities)
            {
                if (id == localeId)
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Check the internal template IDs against schema to ensure consistency and perform capability checks as per the license.
        /// </summary>
        private void InitializeIdsAndCapabilities()
        {
            // Themes are handled first, because whether a game is available below depends on
            // whether any available theme accepts it.
            foreach (Theme theme in Themes)
            {
                // Ids must be non-zero and unique within themes, templates and games. Each rule is
                // checked by comparing every pair, and a break throws InvalidOperationException,
                // which stops start-up.
                if (theme.ThemeId == 0)
                {
                    throw new InvalidOperationException();
                }

                foreach (Theme theme2 in Themes)
                {
                    if (theme2 != theme && theme.ThemeId == theme2.ThemeId)
                    {
                        throw new InvalidOperationException();
                    }
                }

                theme.IsAvailable = IsCapableOfTheme(theme.ThemeId);

                // Theme id 3 and development themes are never offered, whatever the licence says.
                if (theme.ThemeId == 3) //classic
                {
                    theme.IsAvailable = false;
                }
                if (theme.IsDevelopment) //preview, print or development
                {
                    theme.IsAvailable = false;
                }
            }

            // The game list is rebuilt on each call. Global game ids are worked out per template
            // before the games are gathered, so the uniqueness check sees final ids.
            Games = new List<WordwallGame>();

            foreach (Template template in Templates)
            {
                template.CalculateGlobalGameIds();
                Games.AddRange(template.Games);
            }

            foreach (Template template in Templates)
            {
                if (template.TemplateId == 0)
                {
                    throw new InvalidOperationException();
                }

                foreach (Template template2 in Templates)
                {
                    if (template2 != template && template.TemplateId == template2.TemplateId)
                    {
                        throw new InvalidOperationException();
                    }
                }

                template.IsAvailable = IsCapableOfTemplate(template.TemplateId);
                if (!template.IsAvailable)
                {
                    // Any unavailable template sets this flag; nothing in this class sets it back
                    // to false.
                    IsRestricted = true;
                }
            }

            // These two feature checks are made once rather than once per game. A denied feature
            // removes every game played in the matching player mode.
            bool isClassicDenied = !TheApplication.IsCapableOfFeature(FeatureCapabilityEnum.Classic);
            bool isModernDenied = !TheApplication.IsCapableOfFeature(FeatureCapabilityEnum.Modern);

            foreach (WordwallGame game in Games)
            {
                if (game.GlobalGameId == 0)
                {
                    throw new InvalidOperationException();
                }

                foreach (WordwallGame game2 in Games)
                {
                    if (game2 != game && game.GlobalGameId == game2.GlobalGameId)
                    {
                        throw new InvalidOperationException();
                    }
                }

                game.IsAvailable = IsCapableOfGame(game.GlobalGameId);
                if (isClassicDenied && game.PlayerMode == PlayerModeEnum.Wordpad)
                {
                    game.IsAvailable = false;
                }
                if (isModernDenied && game.PlayerMode == PlayerModeEnum.Webgame)
                {
                    game.IsAvailable = false;
                }

                // A game allowed by the licence is still made unavailable when no available theme
                // accepts it.
                bool isSupported = false;
                foreach (Theme theme in Themes)
                {
                    if (theme.IsAvailable && theme.IsGameAllowed(game))
                    {
                        isSupported = true;
                        break;
                    }
                }

                if (!isSupported)
                {
                    game.IsAvailable = false;
                }
            }

            // Runs after all games are marked. A template that the licence allows, but with no
            // available game, is made unavailable too.
            foreach (Template template in Templates)
            {
                bool some = false;
                foreach (WordwallGame game in template.Games)
                {
                    if (game.IsAvailable)
                    {
                        some = true;
                        break;
                    }
                }

                if (!some)
                {
                    template.IsAvailable = false;
                }
            }

            // Reading AvailableLanguages here can be the first read, and that fixes its cached
            // contents from the capabilities known now.
            foreach (IdNamePair language in WordwallApp.AvailableLanguages)
            {
                if (language.Id == LocaleId)
                {
                    SelectedLanguage = language;
                    break;
                }
            }
            // Only when no earlier choice exists and the current locale is not in the list is the
            // first available language chosen; an earlier choice is kept.
            if (SelectedLanguage == null)
            {
                SelectedLanguage = AvailableLanguages[0];
            }
        }

        public static void OnHelpFirmware()
        {
            WordpadManager.StartProgramSequence();
        }

        public static void OnHelpReport()
        {
            // Each help action passes a redirect tag to GoToHelp; only the licence page uses the
            // Full form.
            GoToHelp("issue");
        }

        public static void OnHelpOnline()
        {
            GoToHelp("help");
        }

        public static void OnHelpLicence()
        {
            GoToHelp("licence", HelpUrlEnum.Full);
        }
        #endregion

        /// <summary>
        /// Builds a redirect link from the tag and opens it with Process.Start. Any failure, such
        /// as no handler for the link, is swallowed, so nothing is shown to the user.
        /// </summary>
        public static void GoToHelp(string redirectTag, HelpUrlEnum additionalInformation = HelpUrlEnum.Locale)
        {
            try
            {
                string helpUrl = "http://redirect.support.example/" + redirectTag;
                switch (additionalInformation)
                {
                    case HelpUrlEnum.Locale: 
                        // For example, tag "help" with locale 2057 gives the tag followed by
                        // "/en-gb".
                        helpUrl += "/" + CultureName; 
                        break;
                    case HelpUrlEnum.Full: 
                        // The licence id, user id, locale id and key are joined as a query string
                        // and encrypted into one URL-safe path segment.
                        helpUrl += "/" + SecurityHelper.EncryptUrlSafe("licence=" + LicenceId.ToString() + "&user=" + UserId.ToString() + "&locale=" + LocaleId.ToString() + "&key=" + SettingsManager.AppKey);
                        break;
                }
                Process.Start(helpUrl);
            }
            catch (Exception)
            {
            }
        }

        public static void OnHelpUpdates()
        {
            UnderConstruction();
        }

        public static void OnHelpRemote()
        {
            UnderConstruction();
        }

        /// <summary>
        /// Shows the login or register dialog again and again until a user id is set or the
        /// application is told to exit. The main window is hidden while this runs.
        /// </summary>
        private void StartLoginOrRegister()
        {
            TheMainWindow.Hide();

            while (true)
            {
                LoginOrRegisterWindow loginRegisterWindow = new LoginOrRegisterWindow();
                loginRegisterWindow.ShowDialog();
                // The checkbox is tri-state, so only an explicit tick counts as asking to remember
                // the login.
                RememberMeStatus = (loginRegisterWindow.RememberMe.IsChecked == true) ? RememberMeEnum.RememberNextTime : RememberMeEnum.DontRemember;
                string email = loginRegisterWindow.Email;
                string password = loginRegisterWindow.Password;

                switch (loginRegisterWindow.ExitStatus)
                {
                    case LoginOrRegisterWindow.ExitStatusEnum.Cancelled:
                        // Cancelling the dialog exits without a save prompt.
                        OnApplicationExit(false);
                        return;

                    case LoginOrRegisterWindow.ExitStatusEnum.ForgotPassword:
                        // After the forgot-password flow the loop shows the login dialog again.
                        StartForgotPassword(email);
                        break;

                    case LoginOrRegisterWindow.ExitStatusEnum.Register:
                        // A minimal registration failure exits. If it succeeds, the application
                        // exits when the full registration returns true; when the full
                        // registration returns false, a login with the same email and password
                        // follows, and the application exits if that login returns true.
                        if (StartRegisterMinimal(email, password))
                        {
                            if (StartRegisterComplete() || StartLogin(email, password))
                            {
                                OnApplicationExit(false);
                            }
                        }
                        else
                        {
                            OnApplicationExit(false);
                            return;
                        }
                        
                        // A set user id ends the loop; otherwise the dialog is shown again.
                        if (UserId != 0)
                        {
                            return;
                        }
                        break;

                    case LoginOrRegisterWindow.ExitStatusEnum.LogIn:
                        // StartLogin returns true only after a connection failure or a blocked
                        // account, and either one exits.
                        if (StartLogin(email, password))
                        {
                            OnApplicationExit(false);
                        }
                        if (UserId != 0)
                        {
                            return;
                        }
                        break;
                }
            }
        }

        /// <summary>
        /// The email typed in the login dialog is filled in beforehand. A null result means the
        /// request failed to connect, and false means the service did not accept the address.
        /// </summary>
        private void StartForgotPassword(string email)
        {
            PromptWindow forgotWindow = new PromptWindow();
            forgotWindow.Heading = MILATOR.Wordwall.Localization.Resources.LoginForgotten;
            forgotWindow.Body = MILATOR.Wordwall.Localization.Resources.LoginForgottenInstructions;
            forgotWindow.Text = email;
            forgotWindow.ShowDialog();

            if (forgotWindow.DialogResult==true)
            {
                bool? result = ServiceManager.RequestUserPasswordForgot(forgotWindow.Text);
                if (result==false)
                {
                    ShowMessage(MILATOR.Wordwall.Localization.Resources.MessageBadEmail, MILATOR.Wordwall.Localization.Resources.MessageBadEmail);
                }
                if (!result.HasValue)
                {
                    ShowConnectionError();
                }
            }
        }

        /// <summary>
        /// Asks Webgames for information about the licence.
        /// </summary>
        /// <returns>Whether the application should go ahead with registration</returns>
        private bool LookupLicenceKeyWithServer(string email, out LicenceResponse licenceResponse)
        {
            // Returns false when registration must stop, either because the service could not be
            // reached or because it reported an Error action. A non-empty error with any other
            // action is shown as a warning and registration goes on.
            string licenceKey = SettingsManager.AppKey;
            licenceResponse = ServiceManager.RequestLicence(licenceKey, email);
                
            if (licenceResponse == null)
            {
                ShowConnectionError();
                return false;
            }

            if (licenceResponse.Action == KeyLookupEnum.Error)
            {
                // The refused-key case is recognised by comparing the error text with the
                // localized refused-key body, so it gets its own message and help tag.
                if (licenceResponse.Error == MILATOR.Wordwall.Localization.Resources.MessageRefusedKeyBody)
                {
                    badKeyDetail = "server refused key = '" + licenceKey + "'";
                    ShowMessage(MILATOR.Wordwall.Localization.Resources.MessageKeyErrorHeading, MILATOR.Wordwall.Localization.Resources.MessageRefusedKeyBody, MessageEnum.Stop, false, true, "refused-key");
                }
                else
                {
                    ShowRegistrationError(false, licenceResponse.Error);
                }
                return false;
            }

            if (!string.IsNullOrWhiteSpace(licenceResponse.Error))
            {
                badKeyDetail = "server accepted key = '" + licenceKey + "'";
                ShowRegistrationError(true, licenceResponse.Error);
            }

            return true;
        }

        /// <summary>
        /// Returns true when the caller should exit: no connection, or a blocked account. Other
        /// outcomes return false, either after completing the login or so that the dialog is shown
        /// again.
        /// </summary>
        private bool StartLogin(string email, string password)
        {
            // Only the salted form of the password is sent.
            UserLogin2Response loginResponse = ServiceManager.RequestUserLogin(email, SecurityHelper.Salt(password));

            if (loginResponse == null)
            {
                ShowConnectionError();
                return true;
            }

            //these messages are typically sent along with old invitations that fall back to a login sequence
            if (ContainsLoginResponseMessage(loginResponse))
            {
                ShowLoginResponseMessage(loginResponse);
            }

            switch (loginResponse.ResponseCode)
            {
                case LoginResponseCodeEnum.Ok:
                    OnLoginCompleteOk(loginResponse);
                    return false;
                
                case LoginResponseCodeEnum.BadLogin:
                case LoginResponseCodeEnum.InvalidEmail:
                case LoginResponseCodeEnum.UnverifiedEmailAddress:
                    ShowMessage(MILATOR.Wordwall.Localization.Resources.MessageBadLoginHeading, MILATOR.Wordwall.Localization.Resources.MessageBadLoginBody, MessageEnum.Warning, false, false, "bad-login");
                    return false;
                
                case LoginResponseCodeEnum.Blocked:
                    // The blocked flag is saved to the settings so that a later offline start
                    // refuses the user too; a successful login clears it.
                    SettingsManager.IsBlocked = true;
                    ShowMessage(MILATOR.Wordwall.Localization.Resources.MessageBlockedHeading, MILATOR.Wordwall.Localization.Resources.MessageBlockedBody, MessageEnum.Warning, false, false, "account-blocked");
                    return true;
            }

            return false;
        }

        /// <summary>
        /// A message counts as present when either its header or its body has visible text.
        /// </summary>
        private bool ContainsLoginResponseMessage(UserLogin2Response response)
        {
            return !string.IsNullOrWhiteSpace(response.MessageBody) || !string.IsNullOrWhiteSpace(response.MessageHeader);
        }

        private void ShowLoginResponseMessage(UserLogin2Response response)
        {
            // The icon is Information for an Ok reply and Warning for any other code. The server's
            // URL becomes the help link.
            MessageWindow m = new MessageWindow { IsYesNo = false, HelpUrl = response.MessageUrl, Icon = response.ResponseCode == LoginResponseCodeEnum.Ok ? MessageEnum.Information : MessageEnum.Warning,
                Heading = response.MessageHeader, Body = response.MessageBody
            };
            m.ShowDialog();
        }

	    public static string WindowsUser
        {
            get
            {
                // The Windows account's SID string; it identifies this account for remembered
                // logins.
                return WindowsIdentity.GetCurrent().User.Value;
            }
        }

        /// <summary>
        /// Logging out first goes through the document close prompt, and a cancelled prompt keeps
        /// the user logged in.
        /// </summary>
        public void OnLogOut()
        {
            if (!DocumentManager.OnFileExit())
            {
                return;
            }

            // The remembered-account record is removed whenever the user had asked to be
            // remembered or was logged in that way.
            if (RememberMeStatus != RememberMeEnum.DontRemember)
            {
                ServiceManager.RequestUserRememberRemove(WindowsUser);
            }

            // Ids are reset before the login loop, so Status reads Offline while the dialog is
            // shown.
            UserId = 0;
            LicenceId = 0;
            StartLoginOrRegister();
        }


        #region Capabilities
        /// <summary>
        /// Parses a comma-separated list of ids and inclusive ranges, where a leading "x" removes
        /// instead of adds, and items are applied left to right. For example "1-3,5,x2" adds 1, 2,
        /// 3 and 5 and then removes 2, giving [1, 3, 5]; with the order reversed, "x2,1-3" gives
        /// [1, 2, 3]. Items that cannot be parsed are skipped.
        /// </summary>
        public static int[] CapabilityStringToArray(string value)
        {
            List<int> parts = new List<int>();
            if (string.IsNullOrWhiteSpace(value))
            {
                // Null, empty or whitespace-only input gives an empty array, which allows nothing,
                // unlike a null capability array that was never set.
                return parts.ToArray();
            }

            foreach (string item in value.Split(new char[] { ',' }))
            {
                string item2 = item;
                bool isExcluded = false;
                if (item2.StartsWith("x"))
                {
                    item2 = item2.Substring(1);
                    isExcluded = true;
                }

                if (item2.Contains("-"))
                {
                    // A range needs exactly two parseable parts. A negative number such as "-5"
                    // splits into an empty part and "5" and is skipped, and a range whose first
                    // number is the larger one adds nothing.
                    string[] numbers = item2.Split(new char[] { '-' });
                    int n;
                    int n2;
                    if (numbers.Length == 2 && int.TryParse(numbers[0], out n) && int.TryParse(numbers[1], out n2))
                    {
                        for (int i = n; i <= n2; i++)
                        {
                            if (isExcluded)
                            {
                                parts.Remove(i);
                            }
                            else if (!parts.Contains(i))
                            {
                                // Duplicates are not added, so the result keeps the order in which
                                // ids were first added.
                                parts.Add(i);
                            }
                        }
                    }
                }
                else
                {
                    int id;
                    if (int.TryParse(item2, out id))
                    {
                        if (isExcluded)
                        {
                            parts.Remove(id);
                        }
                        else if (!parts.Contains(id))
                        {
                            parts.Add(id);
                        }
                    }
                }
            }
            return parts.ToArray();
        }
        #endregion

        /// <summary>
        /// Called if user cannot be found.
        /// </summary>
        private void OnLoginCompleteFailed()
        {
            // The offline path, used when the login service gives no reply. The user stays
            // anonymous, and capabilities come from the last successful login's saved strings or
            // else from the key.
            UserId = 0;

            // A block recorded by an earlier login refuses offline use too, and the application
            // exits.
            if (SettingsManager.IsBlocked)
            {
                ShowMessage(MILATOR.Wordwall.Localization.Resources.MessageBlockedHeading, MILATOR.Wordwall.Localization.Resources.MessageBlockedBody, MessageEnum.Warning, false, false, "account-blocked");
                OnApplicationExit(false);
                return;
            }

            // Non-empty saved features means an earlier successful login cached all five
            // capability strings, and those are reused as they are.
            if (!string.IsNullOrWhiteSpace(SettingsManager.Features))
            {
                featureCapabilities = CapabilityStringToArray(SettingsManager.Features);
                themeCapabilities = CapabilityStringToArray(SettingsManager.Themes);
                gameCapabilities = CapabilityStringToArray(SettingsManager.Games);
                templateCapabilities = CapabilityStringToArray(SettingsManager.Templates);
                localeCapabilities = CapabilityStringToArray(SettingsManager.Locales);
            }
            else
            {
                //pinch the cached key type
                LicenceType = KeyHelper.GetKeyType(SettingsManager.AppKey);

                // With no cached capabilities, a key that validates for its type gets that type's
                // built-in fallback lists. An invalid key stops the application with a detailed
                // key report.
                bool keyValidated = KeyHelper.ValidateKey(SettingsManager.AppKey, LicenceType);
                if (keyValidated)
                {
                    featureCapabilities = CapabilityStringToArray(KeyHelper.GetFallbackFeatures(LicenceType));
                    themeCapabilities = CapabilityStringToArray(KeyHelper.GetFallbackThemes(LicenceType));
                    gameCapabilities = CapabilityStringToArray(KeyHelper.GetFallbackGames(LicenceType));
                    templateCapabilities = CapabilityStringToArray(KeyHelper.GetFallbackTemplates(LicenceType));
                    localeCapabilities = CapabilityStringToArray(KeyHelper.GetFallbackLocales(LicenceType));
                }
                else
                {
                    badKeyDetail = "login failed and key is invalid or unverified invitation code | " + LicenceType;

                    ShowMessage(MILATOR.Wordwall.Localization.Resources.MessageKeyErrorHeading, MILATOR.Wordwall.Localization.Resources.MessageKeyValidationBody, MessageEnum.Stop, false, true, "key-validation");
                    OnApplicationExit(false);
                    return;
                }
            }

            // The locale is checked against the newly set capabilities before the main window is
            // built, so the window loads in an allowed language.
            EnsureLocaleIsAllowed();
            StartMainWindow();
        }

        private void OnLoginCompleteOk(UserLogin2Response loginResponse)
        {
            // The metadata lists are rebuilt from the reply, replacing whatever an earlier login
            // left.
            MetadataAgeBands = new ObservableCollection<IdNamePair>();
            foreach (IdNamePair ageBand in loginResponse.AgeBands)
            {
                MetadataAgeBands.Add(ageBand);
            }

            MetadataSubjects = new ObservableCollection<IdNamePair>();
            foreach (IdNamePair subject in loginResponse.Subjects)
            {
                MetadataSubjects.Add(subject);
            }

            UserId = loginResponse.UserId;
            LicenceId = loginResponse.LicenceId;
            // The strings are parsed for this session and also saved to the settings, so that
            // OnLoginCompleteFailed can use them on a later start without a connection.
            featureCapabilities = CapabilityStringToArray(loginResponse.Features);
            themeCapabilities = CapabilityStringToArray(loginResponse.Themes);
            templateCapabilities = CapabilityStringToArray(loginResponse.Templates);
            gameCapabilities = CapabilityStringToArray(loginResponse.Games);
            localeCapabilities = CapabilityStringToArray(loginResponse.Locales);

            SettingsManager.Features = loginResponse.Features;
            SettingsManager.Themes = loginResponse.Themes;
            SettingsManager.Templates = loginResponse.Templates;
            SettingsManager.Games = loginResponse.Games;
            SettingsManager.Locales = loginResponse.Locales;

            EnsureLocaleIsAllowed();
            Forename = loginResponse.Forename;
            Surname = loginResponse.Surname;

            SettingsManager.IsBlocked = false;
            // The Windows account is registered for remembered login only when the user ticked the
            // box in this session's dialog.
            if (RememberMeStatus == RememberMeEnum.RememberNextTime)
            {
                ServiceManager.RequestUserRememberAdd(WindowsUser);
            }

            // Stored now and applied by UpdateUserGameOptions inside StartMainWindow, after the
            // templates have been rebuilt.
            gameOptions = loginResponse.Options;
            
            // When the server requires it, full registration runs before the main window is shown,
            // and the application exits if it returns true.
            if (loginResponse.ForceRegister && StartRegisterComplete())
            {
                OnApplicationExit(false);
                return;
            }

            CommunityTab.Refresh();
            StartMainWindow();
        }

        /// <summary>
        /// Runs once the licence capabilities are known, after each log-in: builds the themes (their
        /// styles merged into the application resources) and the response devices (both once), marks
        /// the templates, games and themes the licence allows, applies the user's saved options, opens
        /// the file named on the command line (or a new document) and shows the main window, which then
        /// hears of USB receivers and the Wordpad status.
        /// </summary>
        private void StartMainWindow()
        {
            // Themes are created only on the first login, and their style dictionaries are merged
            // into the application resources only then, so logging in again does not add them
            // twice.
            if (Themes == null)
            {
                Themes = Theme.CreateThemes();
                DefaultTheme = FindTheme("Block");
                foreach (Theme theme in Themes)
                {
                    Resources.MergedDictionaries.Add(new ResourceDictionary { Source = new Uri(theme.StylesUri, UriKind.Absolute) });
                }
            }

            // The devices are created once and wired both ways: the main window passes
            // device-change events to the Wordpad manager, and the manager reports its status back
            // to the window.
            if (TheWordpadManager == null)
            {
                TheWordpadManager = new WordpadDeviceManager();
                TheOfflineWebgameDevice = new OfflineWebgameDevice(LocaleId) { NetworkId = SettingsManager.SubnetId, UseDefaultPort = SettingsManager.UseDefaultPort };
                TheOnlineWebgameDevice = new OnlineWebgameDevice();

                TheMainWindow.AttachDeviceChangeListener(TheWordpadManager);
                TheWordpadManager.AttachDeviceStatusListener(TheMainWindow);
            }

            // Availability is worked out again on each login, because the capability arrays may
            // have changed.
            InitializeTemplatesGamesAndThemes();
            // Must come after the rebuild above, because it edits the games in the new template
            // list.
            UpdateUserGameOptions();

            // The command-line file is opened first, and an autosave restore may follow; a new
            // document is created only when neither leaves a document open.
            if (shellFileOpen != null)
            {
                DocumentManager.OnFileOpen(shellFileOpen);
                shellFileOpen = null;
            }
            if (DocumentManager.IsAutoSaveRestorable)
            {
                // Autosaves left by a session that did not end normally (a normal exit clears them)
                // are opened again as recovered documents.
                DocumentManager.RestoreAutoSave();
            }
            if (DocumentManager.TheDocument == null)
            {
                DocumentManager.OnFileNew();
            }

            TheMainWindow.Show();
        }

        /// <summary>
        /// Entries with TemplateId -1 are system options. Other entries find their template, game
        /// and option tag in turn, and any lookup that finds nothing raises an exception that is
        /// caught, so only that entry is skipped.
        /// </summary>
        private void UpdateUserGameOptions()
        {
            if (gameOptions != null)
            {
                foreach (OptionValue option in gameOptions)
                {
                    try
                    {
                        if (option.TemplateId == -1)
                        {
                            ParseSystemOption(option.Tag, option.Value);
                        }
                        else
                        {
                            Template template = Templates.Find(t => t.TemplateId == option.TemplateId);
                            WordwallGame game = template.Games.Find(g => g.InternalGameId == option.GameId);
                            GameOption gameOption = game.GameOptions.Find(p => p.XmlTag == option.Tag);
                            gameOption.UntypedValue = option.Value;
                        }
                    }
                    catch (Exception)
                    {
                        continue;
                    }
                }
            }
        }

        /// <summary>
        /// The raw value is recorded before parsing, so AddSaveOption knows what the server holds
        /// even when the value could not be applied. bool.Parse ignores case and surrounding
        /// spaces; other text throws, the throw is caught, and the setting keeps its current value.
        /// </summary>
        private void ParseSystemOption(string tag, string value)
        {
            systemOptionDictionary[tag] = value;

            try
            {
                if (tag == MILATOR.Wordwall.Properties.Xml.TemplateIconsOption)
                {
                    TemplatePage.IsSmallTemplateIcons = bool.Parse(value);
                    return;
                }

                if (tag == MILATOR.Wordwall.Properties.Xml.ExtendedDesktopOption)
                {
                    ScreenManager.IsExtendedRequested = bool.Parse(value);
                    return;
                }

                if (tag == MILATOR.Wordwall.Properties.Xml.SwitchDesktopOption)
                {
                    ScreenManager.IsSwitched = bool.Parse(value);
                    return;
                }

                if (tag == MILATOR.Wordwall.Properties.Xml.PornFilterOption)
                {
                    // This recognised tag is recorded in the dictionary above and needs no further
                    // action here.
                    return;
                }
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Adds an option only when its current value, as a string, differs from what the server
        /// last sent. If the server sent nothing, the default is the comparison instead. For
        /// example, with no server value and small icons off, "False" equals false.ToString() and
        /// nothing is added; if the server had sent "true", the current "True" differs by case and
        /// is sent.
        /// </summary>
        private static void AddSaveOption(List<OptionValue> options, string tag, object value, object defaultValue)
        {
            string stringValue = value.ToString();

            string systemValue;
            if (systemOptionDictionary.TryGetValue(tag, out systemValue))
            {
                if (systemValue == stringValue)
                {
                    return;
                }
            }
            else
            {
                if (defaultValue.ToString() == stringValue)
                {
                    return;
                }
            }

            // The entry is marked as a system option with template and game ids of -1, the same
            // marker ParseSystemOption reads.
            options.Add(new OptionValue { TemplateId = -1, GameId = -1, Tag = tag, Value = stringValue });
        }

        /// <summary>
        /// Called during exit. The request is made only when at least one option changed, and the
        /// language is written to the local settings only when it differs from the one in use.
        /// </summary>
        public static void SaveOptions()
        {
            List<OptionValue> options = new List<OptionValue>();

            AddSaveOption(options, MILATOR.Wordwall.Properties.Xml.TemplateIconsOption, TemplatePage.IsSmallTemplateIcons, false);
            AddSaveOption(options, MILATOR.Wordwall.Properties.Xml.ExtendedDesktopOption, ScreenManager.IsExtendedRequested, false);
            AddSaveOption(options, MILATOR.Wordwall.Properties.Xml.SwitchDesktopOption, ScreenManager.IsSwitched, false);

            if (options.Count != 0)
            {
                ServiceManager.RequestUserOptionsEdit(options.ToArray(), false);
            }

            if (SelectedLanguage.Id != LocaleId)
            {
                SettingsManager.LocaleId = SelectedLanguage.Id;
            }
        }

        /// <summary>
        /// The community tab is refreshed only when the licence id really changes.
        /// </summary>
        private void UpdateLicenceInfo(int licenceId)
        {
            bool changed = LicenceId != licenceId; 
            LicenceId = licenceId;
            if (changed)
            {
                CommunityTab.Refresh();
            }
        }

        /// <summary>
        /// Returns the stage the user chose, or Error when a service call fails. A school id of 0
        /// from the picker means the user wants to add a new school, so the edit window opens next.
        /// </summary>
        private StageWindowEnum ShowPickSchool(bool isStaged, out SchoolSelectResponse response)
        {
            response = null;
            RegistrationPickSchoolWindow schoolWindow = new RegistrationPickSchoolWindow(isStaged);
            schoolWindow.ShowDialog();

            if (schoolWindow.Stage == StageWindowEnum.Next)
            {
                if (schoolWindow.SchoolId == 0)
                {
                    RegistrationEditSchoolWindow editSchoolWindow = new RegistrationEditSchoolWindow(isStaged);
                    editSchoolWindow.ShowDialog();
                    if (editSchoolWindow.Stage != StageWindowEnum.Next)
                    {
                        return editSchoolWindow.Stage;
                    }
                    // A new school is created against the installed key, and the user is then
                    // attached to the licence it returns. A licence id of 0 or a failed attach
                    // counts as an error.
                    response = ServiceManager.RequestSchoolAdd(SettingsManager.AppKey, editSchoolWindow.SchoolName, editSchoolWindow.SchoolDistrict, editSchoolWindow.SchoolPostcode);
                
                    if (response!=null)
                    {
                        if (response.LicenceId!=0)
                        {
                            if (ServiceManager.RequestUserAttach(UserId, response.KeyId, response.LicenceId))
                            {
                                UpdateLicenceInfo(response.LicenceId);
                            }
                            else
                            {
                                return StageWindowEnum.Error;
                            }
                        }
                        else
                        {
                            return StageWindowEnum.Error;
                        }
                    }
                }
                else
                {
                    // An existing school is selected through the service by its id, and the attach
                    // rules for a new school apply here too.
                    response = ServiceManager.RequestSchoolSelect(SettingsManager.AppKey, schoolWindow.SchoolId);
                    if (response != null)
                    {
                        if (response.LicenceId != 0)
                        {
                            if (ServiceManager.RequestUserAttach(UserId, response.KeyId, response.LicenceId))
                            {
                                UpdateLicenceInfo(response.LicenceId);
                            }
                            else
                            {
                                return StageWindowEnum.Error;
                            }
                        }
                        else
                        {
                            return StageWindowEnum.Error;
                        }
                    }
                }
            }
            return schoolWindow.Stage;
        }

        /// <summary>
        /// Shows the school details that come with the licence, already filled in. On Next the user
        /// is attached first if they are on a different licence, and the school details are sent
        /// only when the window reports a change.
        /// </summary>
        private StageWindowEnum ShowEditSchool(LicenceResponse licenceResponse, bool isStaged)
        {
            RegistrationEditSchoolWindow editSchoolWindow = new RegistrationEditSchoolWindow(isStaged);
            editSchoolWindow.SchoolName = licenceResponse.Name;
            editSchoolWindow.SchoolDistrict = licenceResponse.District;
            editSchoolWindow.SchoolPostcode = licenceResponse.Postcode;
            editSchoolWindow.ShowDialog();

            if (editSchoolWindow.Stage == StageWindowEnum.Next)
            {
                if (LicenceId != licenceResponse.LicenceId)
                {
                    if (ServiceManager.RequestUserAttach(UserId, licenceResponse.KeyId, licenceResponse.LicenceId))
                    {
                        UpdateLicenceInfo(licenceResponse.LicenceId);
                    }
                    else
                    {
                        return StageWindowEnum.Error;
                    }
                }

                if (editSchoolWindow.HasChanged)
                {
                    if (!ServiceManager.RequestLicenceEdit(licenceResponse.LicenceId, editSchoolWindow.SchoolName, editSchoolWindow.SchoolDistrict, editSchoolWindow.SchoolPostcode))
                    {
                        return StageWindowEnum.Error;
                    }
                }
            }

            return editSchoolWindow.Stage;
        }
        
        /// <summary>
        /// Preferences are fetched before the window opens, and a failed fetch returns Error
        /// without showing it. On Next the names are sent first and kept locally only if accepted;
        /// the preferences are sent after that.
        /// </summary>
        private StageWindowEnum ShowUserDetails(bool isStaged)
        {
            RegistrationUserDetailsWindow userDetailsWindow = new RegistrationUserDetailsWindow(isStaged);
            UserPreferencesResponse preferences = ServiceManager.RequestUserPreferences();
            if (preferences == null)
            {
                return StageWindowEnum.Error;
            }

            userDetailsWindow.SetPreferenceChoices(preferences.JobId, preferences.SubjectIds, preferences.AgeBandIds, preferences.Jobs, preferences.Subjects, preferences.AgeBands);
            userDetailsWindow.Forename = Forename;
            userDetailsWindow.Surname = Surname;

            userDetailsWindow.ShowDialog();
            if (userDetailsWindow.Stage == StageWindowEnum.Next)
            {
                if (!ServiceManager.RequestUserNameEdit(userDetailsWindow.Forename, userDetailsWindow.Surname))
                {
                    return StageWindowEnum.Error;
                }
                Forename = userDetailsWindow.Forename;
                Surname = userDetailsWindow.Surname;

                if (!ServiceManager.RequestUserPreferencesEdit(userDetailsWindow.Job, userDetailsWindow.Subjects.ToArray(), userDetailsWindow.AgeBands.ToArray()))
                {
                    return StageWindowEnum.Error;
                }
            }
            return userDetailsWindow.Stage;
        }

        /// <summary>
        /// Runs the registration stages in order. Returns false only when every phase is finished,
        /// and true for a cancelled close prompt, a failed licence lookup, an error, a cancel, or
        /// going back past the first phase.
        /// </summary>
        private bool StartRegisterComplete()
        {
            if (!DocumentManager.OnFileExit())
            {
                return true;
            }

            LicenceResponse licenceResponse;
            if (!LookupLicenceKeyWithServer(null, out licenceResponse))
            {
                return true;
            }

            StageWindowEnum retVal;
            // Phase 1 is the school or licence step chosen by the lookup action, and phase 2 is
            // user details. Next moves up a phase, Back moves down, and reaching phase 3 ends the
            // sequence.
            int phase = 1;
            SchoolSelectResponse schoolSelectResponse = null;
            do
            {

                if (phase == 1)
                {
                    switch (licenceResponse.Action)
                    {
                        case KeyLookupEnum.CreateSchool:
                            retVal = ShowPickSchool(true, out schoolSelectResponse);
                            break;
                        case KeyLookupEnum.CreateLicence:
                            retVal = ShowEditSchool(licenceResponse, true);
                            break;
                        case KeyLookupEnum.Ok:
                            // When the licence needs no school step, phase 1 passes straight
                            // through. For example: phase 1 Next gives phase 2, and Next again
                            // gives 3, returning false.
                            retVal = StageWindowEnum.Next;
                            break;
                        default:
                            // Any other lookup action ends registration as if the user had
                            // cancelled.
                            retVal = StageWindowEnum.Cancel;
                            break;
                    }
                }
                else
                {
                    retVal = ShowUserDetails(true);
                }

                if (retVal == StageWindowEnum.Error)
                {
                    // A school request that failed with a message from the server shows that
                    // message; other failures show the generic registration error.
                    if (schoolSelectResponse != null && schoolSelectResponse.ErrorBody != null)
                    {
                        ShowMessage(schoolSelectResponse.ErrorHeader, schoolSelectResponse.ErrorBody, MessageEnum.Stop, false, false, schoolSelectResponse.ErrorUrl);
                    }
                    else
                    {
                        ShowRegistrationError();
                    }
                    return true;
                }
                if (retVal == StageWindowEnum.Next) phase++;
                if (retVal == StageWindowEnum.Back) phase--;

                // Going Back from user details when the licence is Ok returns to phase 1, which
                // has no window to show, so registration ends instead of looping.
                if (retVal == StageWindowEnum.Cancel || phase==0 || (phase == 1 && licenceResponse.Action == KeyLookupEnum.Ok))
                {
                    return true;
                }
            }
            while (phase != 3);

            return false;
        }

        /// <summary>
        /// Looks up the key with the entered email, then registers the user with the salted
        /// password. The reply id is 0 for a general failure and -1 for a rejected email; any other
        /// value becomes UserId.
        /// </summary>
        private bool StartRegisterMinimal(string email, string password)
        {
            LicenceResponse licenceResponse;
            
            if (!LookupLicenceKeyWithServer(email, out licenceResponse))
            {
                return false;
            }

            int id  = ServiceManager.RequestUserRegister(email, SecurityHelper.Salt(password), licenceResponse.KeyId);
            if (id == 0)
            {
                ShowRegistrationError(false, licenceResponse.Error);
                return false;
            }

            if (id == -1)
            {
                ShowRegistrationError(false, MILATOR.Wordwall.Localization.Resources.RegistrationUserBadEmail);
                return false;
            }

            UserId = id;
            return true;
        }

        public void EditPassword()
        {
            ChangePasswordWindow changePasswordWindow = new ChangePasswordWindow();
            changePasswordWindow.ShowDialog();

            if (changePasswordWindow.DialogResult == true)
            {
                // The new and old passwords are sent as typed. Null means no connection and false
                // means the service refused them, shown with the bad-login text.
                bool? result = ServiceManager.RequestUserPasswordEdit(changePasswordWindow.NewPassword1.Password, changePasswordWindow.OldPassword.Password);
                if (result==true)
                {
                    SaltedPassword = SecurityHelper.Salt(changePasswordWindow.NewPassword1.Password);
                }
                if (result == null)
                {
                    ShowConnectionError();
                }
                if (result == false)
                {
                    ShowMessage(MILATOR.Wordwall.Localization.Resources.MessageRegistrationErrorHeading, MILATOR.Wordwall.Localization.Resources.MessageBadLoginBody, MessageEnum.Warning);
                }
            }
        }

        public void EditUserPreferences()
        {
            // The same user details window as in registration, shown without staging; its result
            // is not used.
            ShowUserDetails(false);
        }

        /// <summary>
        /// Only the CreateSchool and CreateLicence lookup actions open a window; every other
        /// action, and a failed lookup, does nothing.
        /// </summary>
        public void EditSchool()
        {
            LicenceResponse licenceResponse;
            
            SchoolSelectResponse schoolSelectResponse = null;
            if (LookupLicenceKeyWithServer(null, out licenceResponse))
            {
                switch (licenceResponse.Action)
                {
                    case KeyLookupEnum.CreateSchool:
                        ShowPickSchool(false, out schoolSelectResponse);
                        return;
                    case KeyLookupEnum.CreateLicence:
                        ShowEditSchool(licenceResponse, false);
                        return;
                }
            }
        }

        public bool GoToContentLink(string url, int searchId, SourceEnum source, IWaitingFeedback waiting = null)
        {
            if (string.IsNullOrWhiteSpace(url))
            {
                return false;
            }

            int pos = url.IndexOf(':');
            string protocol;
            string parameters;
            if (pos >= 0)
            {
                protocol = url.Substring(0, pos).ToLower();
                parameters = url.Substring(pos + 3);
                if (parameters.Length > 0 && parameters[parameters.Length - 1] == '/')
                {
                    parameters = parameters.Substring(0, parameters.Length - 1);
                }
            }
            else
            {
                protocol = url;
                parameters = string.Empty;
            }

            int id;
            switch (protocol)
            {
                case "register":
                    TheApplication.StartRegisterComplete();
                    break;
                case "docs":
                    // The document is fetched with a callback, and the community tab is updated
                    // only if a response arrives and the tab still exists.
                    ServiceManager.RequestCommunityDocument(parameters, delegate(string response)
                    {
                        if (response != null && TheMainWindow.CommunityTab != null)
                        {
                            TheMainWindow.CommunityTab.UpdateDocument(response);
                        }
                    }, waiting);
                    break;
                case "search":
                    ServiceManager.RequestActivitySearch(parameters, 0, 0, 0, 0, LocaleId, waiting);
                    break;
                case "activity":
                    if (int.TryParse(parameters, out id))
                    {
                        ServiceManager.RequestActivity(id, searchId, source, waiting);
                    }
                    else
                    {
                        return false;
                    }
                    break;
                case "http":
                case "https":
                    try
                    {
                        // Web links are opened as given, and a failure to launch is ignored.
                        Process.Start(url);
                    }
                    catch (Exception)
                    {
                    }
                    break;
                default: return false;
            }

            return true;
        }
        #region Messages
        public static bool ShowMetadataMessage(string title, int templateId, string description, bool isSubjectsEmpty, bool isAgeBandsEmpty)
        {            
            MessageWindow m = new MessageWindow();
            m.Icon = MessageEnum.Warning;

            Template theTemplate = null;
            // When no template has the id, theTemplate stays null and is passed on as null.
            foreach (Template template in WordwallApp.Templates)
            {
                if (template.TemplateId == templateId)
                {
                    theTemplate = template;
                    break;
                }
            }

            if (WordwallDocument.IsTitleAutogenerated(title, theTemplate))
            {
                m.Heading = MILATOR.Wordwall.Localization.Resources.MessageUploadTitleTitle;
                m.Body = MILATOR.Wordwall.Localization.Resources.MessageUploadTitleBody;
                m.ShowDialog();
                return true;
            }

            if (string.IsNullOrWhiteSpace(description))
            {
                m.Heading = MILATOR.Wordwall.Localization.Resources.MessageUploadDescriptionTitle;
                m.Body = MILATOR.Wordwall.Localization.Resources.MessageUploadDescriptionBody;
                m.ShowDialog();
                return true;
            }

            if (isAgeBandsEmpty)
            {
                m.Heading = MILATOR.Wordwall.Localization.Resources.MessageUploadAgeTitle;
                m.Body = MILATOR.Wordwall.Localization.Resources.MessageUploadAgeBody;
                m.ShowDialog();
                return true;
            }

            if (isSubjectsEmpty)
            {
                m.Heading = MILATOR.Wordwall.Localization.Resources.MessageUploadSubjectTitle;
                m.Body = MILATOR.Wordwall.Localization.Resources.MessageUploadSubjectBody;
                m.ShowDialog();
                return true;
            }

            return false;
        }

        /// <summary>
        /// A licence message with a help tag; it carries no detailed report.
        /// </summary>
        public static void ShowLicenceError()
        {
            ShowMessage(MILATOR.Wordwall.Localization.Resources.MessageFileErrorHeading, MILATOR.Wordwall.Localization.Resources.MessageFileLicenceWarning, MessageEnum.Stop, false, false, "blocked-template");
        }

        public static void ShowConnectionError()
        {
            // Includes the full details, so the report shows the service layer's recorded
            // connection exceptions.
            ShowMessage(MILATOR.Wordwall.Localization.Resources.MessageConnectionErrorHeading, MILATOR.Wordwall.Localization.Resources.MessageConnectionErrorBody, MessageEnum.Stop, false, true, "bad-connection");
        }

        /// <summary>
        /// Success picks the Warning icon instead of Stop for a problem that does not stop
        /// registration. An empty message falls back to the generic registration text.
        /// </summary>
        public static void ShowRegistrationError(bool success = false, string message = null)
        {
            if (string.IsNullOrWhiteSpace(message))
            {
                message = MILATOR.Wordwall.Localization.Resources.MessageRegistrationErrorBody;
            }

            ShowMessage(MILATOR.Wordwall.Localization.Resources.MessageRegistrationErrorHeading, message, success ? MessageEnum.Warning : MessageEnum.Stop, false, true);
        }

        /// <summary>
        /// The dialog is built and shown inside the delegate passed to
        /// ThreadManager.DispatchToMainAndWait, and result is read only after that call returns.
        /// Returns the dialog's yes/no result, which may be null.
        /// </summary>
        public static bool? ShowMessage(string heading, string body, MessageEnum icon = MessageEnum.None, bool isYesNo = false, bool addDetails = false, string helpUrl = null)
        {
            bool? result = null;
            ThreadManager.DispatchToMainAndWait(delegate()
            {
                MessageWindow m = new MessageWindow();
                if (addDetails)
                {
                    // Detailed reports join the general header, the heading, the body and any
                    // pending key or install detail. Each of those details is cleared once used,
                    // so it appears in only one report. The settings log, config text and
                    // connection exceptions follow, then any document error.
                    m.Details = generalErrorHeader + "\r\n\r\n----ERROR HEADING----\r\n\r\n" + heading +"\r\n\r\n----ERROR BODY----\r\n\r\n" + body;
                    if (badKeyDetail != null) 
                    {
                        m.Details += "\r\n\r\n----BAD KEY REASON----\r\n\r\n" + badKeyDetail;
                        badKeyDetail = null;
                    }
                    if (corruptInstallDetail != null)
                    {
                        m.Details += "\r\n\r\n----CORRUPT INSTALL REASON----\r\n\r\n" + corruptInstallDetail;
                        corruptInstallDetail = null;
                    }
                    m.Details += "\r\n\r\n----SETTINGS LOG----\r\n\r\n" + SettingsManager.Log;
                    m.Details += "\r\n\r\n----APP.CONFIG----\r\n\r\n" + GetAppConfig();
                    m.Details += "\r\n\r\n----CONNECTION EXCEPTIONS----\r\n\r\n" + ServiceManager.ConnectionExceptions;
                    if (DocumentManager.Error != null)
                    {
                        m.Details += "\r\n\r\n----DOCUMENT EXCEPTIONS----\r\n\r\n" + DocumentManager.Error;
                    }
                }

                m.Icon = icon;
                m.Heading = heading;
                m.Body = body;
                m.IsYesNo = isYesNo;
                m.HelpUrl = helpUrl;
                m.ShowDialog();
                result = m.YesNoCancelResult;
            });
            return result;
        }
        #endregion

        /// <summary>
        /// Shows a fixed stop message; OnHelpUpdates and OnHelpRemote point here.
        /// </summary>
        public static void UnderConstruction()
        {
            new MessageWindow { Icon = MessageEnum.Stop, Heading = "Under construction", Body = "This feature is not available in the pre-release version" }.ShowDialog();
        }

	    /// <summary>
	    /// Sets the dialog's owner to the main window when it is visible, otherwise to the play
	    /// window when that is visible, otherwise to none. If setting the owner throws, the owner
	    /// falls back to none.
	    /// </summary>
	    public static void AttachOwner(Window window)
        {
            try
            {
                if (TheMainWindow != null && TheMainWindow.IsVisible)
                {
                    window.Owner = TheMainWindow;
                    return;
                }
                if (ThePlayWindow != null && ThePlayWindow.IsVisible)
                {
                    window.Owner = ThePlayWindow;
                    return;
                }

                window.Owner = null;
            }
            catch (Exception)
            {
                window.Owner = null;
            }
        }

        /// <summary>
        /// Releases the devices it finds and sets each property to null, so a second call skips
        /// them. Worker threads are aborted last, at Application protection level.
        /// </summary>
        public void Dispose()
        {
            if (TheWordpadManager != null)
            {
                TheWordpadManager.Dispose();
                TheWordpadManager = null;
            }

            if (TheWebfeedDevice != null)
            {
                TheWebfeedDevice.Dispose();
                TheWebfeedDevice = null;
            }

            if (TheOnlineWebgameDevice != null)
            {
                TheOnlineWebgameDevice.Dispose();
                TheOnlineWebgameDevice = null;
            }

            SoundManager.Dispose();

            AbortWorkers(ThreadProtectionEnum.Application);
        }

        /// <summary>
        /// Aborts the worker threads at the given protection level in both thread managers; Game is
        /// the default level.
        /// </summary>
        public static void AbortWorkers(ThreadProtectionEnum abortAtProtection = ThreadProtectionEnum.Game)
        {
            PublicThreadManager.AbortThreads(abortAtProtection);
            ThreadManager.AbortThreads(abortAtProtection);
        }
	}
}
