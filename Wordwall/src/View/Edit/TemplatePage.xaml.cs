/*
 * Lists the application's templates as big or small icons, with filters for all templates, those
 * containing a Wordpad game and those containing a Webgame. The three lists are static and filled
 * once, by the first page built, and every later page reuses them. Icon size is a static setting:
 * a change walks every document and refreshes any template page it finds. Picking an available
 * template from either list hands it to the application.
 */
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Ink;
using System.Windows.Media.Animation;
using MILATOR.Wordwall.Application;
using MILATOR.Wordwall.Core.Templates;
using MILATOR.Wordwall.Application.Documents;
using MILATOR.Wordwall.Core.Games;
using MILATOR.Wordwall.Services;
using MILATOR.Wordwall.Core.Registers;

namespace MILATOR.Wordwall.View.Edit
{
    public partial class TemplatePage : UserControl
    {
        /// <summary>
        /// Shared by all pages; a template holding both kinds of game appears in both filtered
        /// lists, and allTemplates keeps the application's order.
        /// </summary>
        private static readonly List<Template> allTemplates = new List<Template>();
        private static readonly List<Template> wordpadTemplates = new List<Template>();
        private static readonly List<Template> webgameTemplates = new List<Template>();

        public TemplatePage()
        {
            InitializeComponent();

            // Runs only while allTemplates is empty, so the lists are built by the first page and
            // reused afterwards.
            if (allTemplates.Count == 0)
            {
                allTemplates.Clear();
                wordpadTemplates.Clear();
                webgameTemplates.Clear();

                foreach (Template template in WordwallApp.Templates)
                {
                    allTemplates.Add(template);

                    // The break adds a template at most once: a template with three Wordpad games
                    // enters wordpadTemplates a single time.
                    foreach (WordwallGame game in template.Games)
                    {
                        if (game.PlayerMode == PlayerModeEnum.Wordpad)
                        {
                            wordpadTemplates.Add(template);
                            break;
                        }
                    }

                    foreach (WordwallGame game in template.Games)
                    {
                        if (game.PlayerMode == PlayerModeEnum.Webgame)
                        {
                            webgameTemplates.Add(template);
                            break;
                        }
                    }
                }
            }

            UpdateBigSmallIcons();

            WordpadFilter.Visibility = WordwallApp.TheApplication.IsCapableOfFeature(FeatureCapabilityEnum.RichText) ? Visibility.Visible : Visibility.Collapsed;
            // Both lists always get the same source, so the active filter carries over when the
            // icon size switches.
            BigTemplateList.ItemsSource = SmallTemplateList.ItemsSource = allTemplates;
            FilterWordpad.IsEnabled = wordpadTemplates.Count > 0;
            FilterWebgame.IsEnabled = webgameTemplates.Count > 0;

            FilterAll.Click += delegate { BigTemplateList.ItemsSource = SmallTemplateList.ItemsSource = allTemplates; };
            FilterWordpad.Click += delegate { BigTemplateList.ItemsSource = SmallTemplateList.ItemsSource = wordpadTemplates; };
            FilterWebgame.Click += delegate { BigTemplateList.ItemsSource = SmallTemplateList.ItemsSource = webgameTemplates; };

            // The visible "off" image of the other size acts as the switch, so clicking it selects
            // that size.
            SmallIconsOff.MouseUp += delegate { IsSmallTemplateIcons = true; };
            BigIconsOff.MouseUp += delegate { IsSmallTemplateIcons = false; };
            MoreTemplates.Click += delegate { WordwallApp.GoToHelp("more-templates", WordwallApp.HelpUrlEnum.Locale); };

            // Hidden rather than Collapsed keeps the button's layout space even when it is not
            // shown.
            MoreTemplates.Visibility = WordwallApp.IsRestricted ? Visibility.Visible : Visibility.Hidden;

            BigTemplateList.SelectionChanged += delegate { OnPickTemplate(BigTemplateList.SelectedItem as Template); };
            SmallTemplateList.SelectionChanged += delegate { OnPickTemplate(SmallTemplateList.SelectedItem as Template); };
        }
        private static bool ArrayContainsId(int[] array, int id)
        {
            foreach (int value in array)
            {
                if (id == value) return true;
            }
            return false;
        }

        /// <summary>
        /// Static, so the icon size applies to template pages in every document; it starts with big
        /// icons.
        /// </summary>
        private static bool isSmallTemplateIcons = false;

        public static bool IsSmallTemplateIcons
        {
            get { return isSmallTemplateIcons; }
            set
            {
                // Refreshing only on a real change makes the assignment inside
                // SetSmallTemplateIcons a no-op, so it cannot recurse.
                if (value != isSmallTemplateIcons)
                {
                    isSmallTemplateIcons = value;
                    SetSmallTemplateIcons();
                }
            }
        }

        public static void SetSmallTemplateIcons()
        {
            IsSmallTemplateIcons = isSmallTemplateIcons;

            foreach (WordwallDocument document in DocumentManager.Documents)
            {
                if (document.CurrentTab != null)
                {
                    TemplatePage page = document.CurrentTab.GetPage<TemplatePage>();
                    if (page != null)
                    {
                        page.UpdateBigSmallIcons();
                    }
                }
            }
        }

        /// <summary>
        /// Shows exactly one list and swaps each size's on and off images so the active size shows
        /// its "on" image.
        /// </summary>
        private void UpdateBigSmallIcons()
        {
            if (IsSmallTemplateIcons)
            {
                SmallTemplateList.Visibility = Visibility.Visible;
                BigTemplateList.Visibility = Visibility.Collapsed;
                BigIconsOff.Visibility = Visibility.Visible;
                BigIconsOn.Visibility = Visibility.Collapsed;
                SmallIconsOn.Visibility = Visibility.Visible;
                SmallIconsOff.Visibility = Visibility.Collapsed;
            }
            else
            {
                SmallTemplateList.Visibility = Visibility.Collapsed;
                BigTemplateList.Visibility = Visibility.Visible;
                BigIconsOn.Visibility = Visibility.Visible;
                BigIconsOff.Visibility = Visibility.Collapsed;
                SmallIconsOff.Visibility = Visibility.Visible;
                SmallIconsOn.Visibility = Visibility.Collapsed;
            }
        }

        /// <summary>
        /// Uses the sender's DataContext as the template and disables its item in whichever list
        /// has a container for it, so unavailable templates cannot be selected.
        /// </summary>
        private void OnTemplateLoaded(object sender, RoutedEventArgs e)
        {
            Template template = (Template)((FrameworkElement)sender).DataContext;

            // ContainerFromItem returns null when that list has not generated a container for the
            // template, so each list is checked separately.
            ListBoxItem smallItem = (ListBoxItem)SmallTemplateList.ItemContainerGenerator.ContainerFromItem(template);
            if (smallItem != null)
            {
                smallItem.IsEnabled = template.IsAvailable;
            }

            ListBoxItem bigItem = (ListBoxItem)BigTemplateList.ItemContainerGenerator.ContainerFromItem(template);
            if (bigItem != null)
            {
                bigItem.IsEnabled = template.IsAvailable;

                // Scaling applies only when the big list holds the item: for example, a width of
                // 100 becomes 130.
                if (WordwallApp.IsRussian)
                {
                    ((FrameworkElement)sender).Width *= 1.3;
                }
            }
        }
        /// <summary>
        /// Ignores null, which comes from a cleared selection or a non-Template item, and ignores
        /// templates that are not available.
        /// </summary>
        private void OnPickTemplate(Template template)
        {
            if (template != null && template.IsAvailable)
            {
                WordwallApp.OnPickTemplate(template);
            }
        }
    }
}
