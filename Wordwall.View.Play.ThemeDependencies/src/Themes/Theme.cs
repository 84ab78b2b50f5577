using System.Collections.ObjectModel;
using MILATOR.Wordwall.Core.Games;
using MILATOR.Wordwall.Core.View;

namespace MILATOR.Wordwall.View.Play.Themes
{
    /// <summary>
    /// One theme: its id (saved in activity files and matched against the licence theme ids), its
    /// internal name (which names the assembly Themes.{InternalName} and prefixes every resource key
    /// of the theme), its flags and the capabilities games are checked against.
    /// </summary>
    public class Theme : ITheme
    {
        public Theme()
        {
            NumberOfPalettes = 1;
            Capabilities = ThemeCapabilities.All;
            IsTilesVisibleAtStart = true;
            IsNonTilesVisibleAtStart = true;
        }

        public int ThemeId { get; set; }

        public string InternalName { get; set; }

        /// <summary>
        /// 1 names the palette {InternalName}TilePaletteNormal; more name
        /// {InternalName}TilePaletteNormal1 to N; 0 makes tiles use the default theme's palette.
        /// </summary>
        public int NumberOfPalettes { get; set; }

        public ThemeCapabilities Capabilities { get; set; }

        /// <summary>
        /// Set from the licence at start-up.
        /// </summary>
        public bool IsAvailable { get; set; }

        /// <summary>
        /// Preview, print and development themes; never offered to the user.
        /// </summary>
        public bool IsDevelopment { get; set; }

        public bool IsPrintTheme { get; set; }

        public bool IsDark { get; set; }

        public bool IsSketchInverted { get; set; }

        /// <summary>
        /// The viewer XAML, a raw resource rooted at a LayerManager.
        /// </summary>
        public string ViewerUri
        {
            get { return "pack://application:,,,/Themes." + InternalName + ";component/Viewer.xaml"; }
        }

        /// <summary>
        /// The theme's ResourceDictionary (styles, palettes, sound modifications).
        /// </summary>
        public string StylesUri
        {
            get { return "pack://application:,,,/Themes." + InternalName + ";component/Styles.xaml"; }
        }

        public bool IsGameAllowed(WordwallGame game)
        {
            return Capabilities.IsAllowed(game.ThemeRequirements);
        }

        #region ITheme

        public bool IsNonTilesVisibleAtStart { get; set; }

        public bool IsTilesVisibleAtStart { get; set; }

        public RandomEnum RandomTrigger1 { get; set; }

        public RandomEnum RandomTrigger2 { get; set; }

        public RandomEnum RandomTrigger3 { get; set; }

        public RandomEnum RandomTrigger4 { get; set; }

        public int RandomPeriod1 { get; set; }

        public int RandomPeriod2 { get; set; }

        public int RandomPeriod3 { get; set; }

        public int RandomPeriod4 { get; set; }

        #endregion

        /// <summary>
        /// The sixteen themes whose assemblies the integrity check requires. The ids are what
        /// activity files save and what the licence theme ids name (fallback "1-2,41-45,22-23");
        /// id 3 ("classic") is left unused. Preview and Print are development themes.
        /// </summary>
        public static ObservableCollection<Theme> CreateThemes()
        {
            return new ObservableCollection<Theme>
            {
                new Theme { ThemeId = 1, InternalName = "Block", NumberOfPalettes = 2, IsSketchInverted = true },
                new Theme { ThemeId = 2, InternalName = "Whiteboard" },
                new Theme { ThemeId = 22, InternalName = "Cork" },
                new Theme { ThemeId = 23, InternalName = "Chalk", IsDark = true, IsSketchInverted = true },
                new Theme { ThemeId = 41, InternalName = "Casino", IsDark = true },
                new Theme { ThemeId = 42, InternalName = "Western" },
                new Theme { ThemeId = 43, InternalName = "Space", IsDark = true, IsSketchInverted = true },
                new Theme { ThemeId = 44, InternalName = "Wood" },
                new Theme { ThemeId = 45, InternalName = "Jungle", IsSketchInverted = true },
                new Theme { ThemeId = 4, InternalName = "Gameshow", IsDark = true },
                new Theme { ThemeId = 5, InternalName = "Scientist" },
                new Theme { ThemeId = 6, InternalName = "Clouds" },
                new Theme { ThemeId = 7, InternalName = "Newsroom" },
                new Theme { ThemeId = 8, InternalName = "Skyscraper" },
                new Theme { ThemeId = 90, InternalName = "Preview", IsDevelopment = true },
                new Theme { ThemeId = 91, InternalName = "Print", IsDevelopment = true, IsPrintTheme = true },
            };
        }
    }
}
