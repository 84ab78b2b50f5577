/*
 * Runs the Wordwall.Core game model against every template that Template.GetTemplates returns.
 * Fill seeds each template's content according to its ContentData type. Build gives a game
 * PanelProxy panels and builds its pages, and MissingWords checks that the seeded words reach some
 * page's tiles or labels. PanelProxy answers any interface call by storing property sets in a
 * dictionary and returning stored or default values, so games can build and play without a view.
 * The other facts cover validation, XML round trips, culture-independent floats, undo and redo,
 * conversion between templates and the player register.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Runtime.Remoting;
using System.Runtime.Remoting.Messaging;
using System.Runtime.Remoting.Proxies;
using System.Threading;
using System.Xml;
using MILATOR.Response.Core;
using MILATOR.Wordwall.Core.Conversion;
using MILATOR.Wordwall.Core.ContentDatas;
using MILATOR.Wordwall.Core.GameOptions;
using MILATOR.Wordwall.Core.Games;
using MILATOR.Wordwall.Core.ObjectDatas;
using MILATOR.Wordwall.Core.ObjectPanel;
using MILATOR.Wordwall.Core.Registers;
using MILATOR.Wordwall.Core.Templates;
using MILATOR.Wordwall.Core.Templates.Validity;
using MILATOR.Wordwall.Core.View;
using Xunit;

namespace MILATOR.Wordwall.Tests
{
    /// <summary>
    /// The game model of Wordwall.Core: the template and game catalogue, each game building its first
    /// page from content, and the content rules (validation, saving, undo, conversion, register).
    /// </summary>
    public class CoreModelTests
    {
        /// <summary>
        /// Eight distinct words that Fill draws from by index. MissingWords checks only content
        /// texts that are among these words or start with "http", so group headers and numeric sub
        /// texts need not appear on any page.
        /// </summary>
        private static readonly string[] Words = { "orange", "banana", "lemon", "mango", "melon", "grape", "pear", "apple" };

        /// <summary>
        /// Fills any template's content the way its editor would: eight entries, or four per group
        /// where the content is grouped, each entry and sub entry with its own text.
        /// </summary>
        private static void Fill(Template template)
        {
            // The type checks run in order and the first match wins. Content that matches more
            // than one branch is filled by the earlier one.
            var data = template.ContentData;
            // Three of the words are bracketed in one sentence, so the markup gives the game three
            // marked entries.
            if (data is SoloWithMarkupData)
            {
                ((SoloWithMarkupData)data).SoloItem.Text = "The [orange] and the [banana] grew by the [lemon] tree";
            }
            else if (data is TreeData)
            {
                var tree = (TreeData)data;
                // A tree gets one root holding Words[0] with four children holding Words[1] to
                // Words[4], so five words in all.
                var root = tree.AddItem();
                root.Text = Words[0];
                for (int i = 1; i < 5; i++)
                {
                    tree.AddChildItem(root).Text = Words[i];
                }
            }
            else if (data is GroupData)
            {
                // Grouped content gets two header items added straight to Items with Index 0 and
                // 1. Each header is followed by four entries from AddItem(group), and group 1
                // takes Words[4] to Words[7] through group * 4 + i.
                for (int group = 0; group < 2; group++)
                {
                    data.Items.Add(new Item { Text = "group" + group, Index = group });
                    for (int i = 0; i < 4; i++)
                    {
                        SetTexts(data.AddItem(group), Words[group * 4 + i], i);
                    }
                }
                data.Text1 = "yes";
                data.Text2 = "no";
            }
            else if (data is TwinData)
            {
                // List 0 gets all eight words and list 1 gets three entries "group0" to "group2".
                // MissingWords ignores the latter.
                for (int i = 0; i < 8; i++)
                {
                    SetTexts(data.AddItem(0), Words[i], i);
                }
                for (int i = 0; i < 3; i++)
                {
                    SetTexts(data.AddItem(1), "group" + i, i);
                }
            }
            else if (data is DoubleWithLabelsData)
            {
                // Index is taken from the count before each Add, so the three labels get 0, 1 and
                // 2. Five word entries follow.
                var labels = ((DoubleWithLabelsData)data).LabelItems;
                foreach (var label in new[] { "title", "x", "y" })
                {
                    labels.Add(new Item { Text = label, Index = labels.Count });
                }
                for (int i = 0; i < 5; i++)
                {
                    SetTexts(data.AddItem(), Words[i], i);
                }
            }
            else if (data is SingleWithImageData)
            {
                ((SingleWithImageData)data).ImageItem.Image = new FeedImage("http://127.0.0.1/image.png", 400, 300);
                // Float1 and Float2 both get 0.1 times (i + 1), so the eight entries get distinct
                // values from 0.1 up to 0.8.
                for (int i = 0; i < 8; i++)
                {
                    var item = data.AddItem();
                    SetTexts(item, Words[i], i);
                    item.Float1 = item.Float2 = 0.1f * (i + 1);
                }
            }
            else if (data is SeatingData)
            {
                var seating = (SeatingData)data;
                for (int i = 0; i < 8; i++)
                {
                    // Integer1 cycles 0 to 3 and Integer2 is 0 for the first four places and 1 for
                    // the rest, so i = 5 gives (1, 1). Each place is added alongside one word
                    // entry.
                    seating.PlaceItems.Add(new Item { Integer1 = i % 4, Integer2 = i / 4 });
                    SetTexts(data.AddItem(), Words[i], i);
                }
            }
            else if (data is SoloData)
            {
                // Writes into the item that the solo content already holds at index 0.
                // MissingWords' "http" rule then requires this link, or a part of it, on a page.
                data.Items[0].Text = "http://127.0.0.1/feed.xml";
            }
            else if (!(data is NoData))
            {
                // Every other content type except NoData gets the eight words as plain entries.
                for (int i = 0; i < 8; i++)
                {
                    SetTexts(data.AddItem(), Words[i], i);
                }
            }
        }

        /// <summary>
        /// Sub entries (answers, values) get numbers, so numeric templates accept them; the first
        /// sub entry is the checked (correct) one.
        /// </summary>
        private static void SetTexts(Item item, string text, int index)
        {
            // The entry takes the word, and sub entry i takes the number index + i + 1. For an
            // entry at index 2 with three sub entries that gives "3", "4" and "5", with only "3"
            // checked.
            item.Text = text;
            for (int i = 0; i < item.Items.Count; i++)
            {
                item.Items[i].Text = (index + i + 1).ToString();
                item.Items[i].IsChecked = i == 0;
                // Third-level items repeat the entry's own word.
                foreach (var sub in item.Items[i].Items)
                {
                    sub.Text = text;
                }
            }
        }

        /// <summary>
        /// Stands in for the view's parts a game talks to (its panels, its theme): any interface,
        /// its properties kept as set, Game the game it serves.
        /// </summary>
        private class PanelProxy : RealProxy, IRemotingTypeInfo
        {
            /// <summary>
            /// Property values keyed by the property name without its "get_" or "set_" prefix.
            /// </summary>
            private readonly Dictionary<string, object> values = new Dictionary<string, object>();

            public PanelProxy(Type type, WordwallGame game)
                : base(type)
            {
                // Seeded so that a panel's Game getter returns the game under test before anything
                // sets it.
                values["Game"] = game;
            }

            public string TypeName { get; set; }

            /// <summary>
            /// Accepts a cast to any interface, so a proxy built for one type can also be cast to
            /// the other interfaces the game asks for. Casts to classes are refused.
            /// </summary>
            public bool CanCastTo(Type fromType, object o)
            {
                return fromType.IsInterface;
            }

            /// <summary>
            /// Dispatches on the method name. Equals and GetHashCode are answered here, setters
            /// store their first argument and getters return the stored value. Anything else
            /// returns the default of a value return type, or null for reference and void returns.
            /// </summary>
            public override IMessage Invoke(IMessage msg)
            {
                var call = (IMethodCallMessage)msg;
                var method = (System.Reflection.MethodInfo)call.MethodBase;
                object value = null;
                if (method.Name == "Equals")
                {
                    // True only when the argument is this same transparent proxy.
                    value = ReferenceEquals(call.InArgs[0], GetTransparentProxy());
                }
                else if (method.Name == "GetHashCode")
                {
                    value = values.GetHashCode();
                }
                else if (method.Name.StartsWith("set_"))
                {
                    // For example set_Width stores its argument under "Width", where get_Width
                    // finds it later.
                    values[method.Name.Substring(4)] = call.InArgs[0];
                }
                else if (!(method.Name.StartsWith("get_") && values.TryGetValue(method.Name.Substring(4), out value)) && method.ReturnType.IsValueType && method.ReturnType != typeof(void))
                {
                    value = Activator.CreateInstance(method.ReturnType);
                }
                // A return message with no out arguments. The runtime hands the value back to the
                // caller as the method's return type.
                return new ReturnMessage(value, null, 0, call.LogicalCallContext, call);
            }
        }

        /// <summary>
        /// Gives the game its panels as the view's PanelBuilder does, then builds every page.
        /// </summary>
        private static ViewModel Build(WordwallGame game)
        {
            // One proxy is made per type in ObjectPanelTypes, in the same order. The list must be
            // assigned before ConfigureObjectPanels runs, since that call works on
            // game.ObjectPanels.
            game.ObjectPanels = game.ObjectPanelTypes.Select(t => (IObjectPanel)new PanelProxy(t, game).GetTransparentProxy()).ToList();
            game.ConfigureObjectPanels();
            // Passes false here; the web game branch of the main test passes true only after it
            // has given the game its web game panel.
            return game.BuildAllPages(new ThemeCapabilities(), false);
        }

        /// <summary>
        /// Games that by design do not show all the content when built: the label maker and the
        /// drawing pad start blank, the random quiz draws some of the questions, and category
        /// brainstorms build a category's page only when it is opened.
        /// </summary>
        private static readonly string[] NoContentShown = { "CreateLabelGame", "ViewPadGame", "RandomQuizGame", "KeyboardCategoryBrainstormGame", "WordpadTextCategoryBrainstormGame", "WebgameTextCategoryBrainstormGame", "WebgameSketchCategoryBrainstormGame" };

        /// <summary>
        /// Walks the items depth first, yielding a parent's text before its children's. An item
        /// with null or empty text is skipped, but its children are still visited.
        /// </summary>
        private static IEnumerable<string> ContentTexts(IEnumerable<Item> items)
        {
            foreach (var item in items)
            {
                if (!string.IsNullOrEmpty(item.Text))
                {
                    yield return item.Text;
                }
                foreach (var text in ContentTexts(item.Items))
                {
                    yield return text;
                }
            }
        }

        /// <summary>
        /// The content words that no page shows: a word is shown when a page text holds it (or is
        /// part of it, such as a shortened link), or when the single letters of one page spell it, as
        /// in letter grids.
        /// </summary>
        private static List<string> MissingWords(ViewModel viewModel, List<string> contentTexts)
        {
            // Tiles and Labels reflect the current page, so each page is selected through
            // PageIndex before its texts are read.
            var pages = new List<List<string>>();
            for (int page = 0; page < viewModel.PageCount; page++)
            {
                viewModel.PageIndex = page;
                pages.Add(PageTexts(viewModel).Where(t => !string.IsNullOrEmpty(t)).ToList());
            }
            // Puts the view model back on its first page after the scan.
            viewModel.PageIndex = 0;
            // A word counts as shown when a page text contains it case-insensitively, or when a
            // page text longer than two characters lies inside it, such as a host part inside a
            // link. Otherwise one page's single-letter texts must cover every letter as often as
            // the word uses it, so "apple" needs two "p" tiles.
            return contentTexts.Where(c => Words.Contains(c) || c.StartsWith("http")).Where(c => !pages.Any(p =>
                p.Any(t => t.IndexOf(c, StringComparison.OrdinalIgnoreCase) >= 0 || (t.Length > 2 && c.IndexOf(t, StringComparison.OrdinalIgnoreCase) >= 0)) ||
                c.ToLower().GroupBy(l => l).All(g => p.Count(t => t.Length == 1 && char.ToLower(t[0]) == g.Key) >= g.Count()))).ToList();
        }

        private static IEnumerable<string> PageTexts(ViewModel viewModel)
        {
            // Both tile texts are yielded even when null or empty; MissingWords filters them out.
            foreach (var tile in viewModel.Tiles)
            {
                yield return tile.PrimaryText;
                yield return tile.SecondaryText;
            }
            foreach (var label in viewModel.Labels)
            {
                yield return label.Text;
            }
        }

        [Fact]
        public void EveryTemplateFindsItsGamesAndEachGameBuildsItsPagesFromTheContentAndPlays()
        {
            // The catalogue holds 33 templates, each with its own TemplateId.
            var templates = Template.GetTemplates();
            Assert.Equal(33, templates.Count);
            Assert.Equal(templates.Count, templates.Select(t => t.TemplateId).Distinct().Count());

            // Collects GlobalGameId across every template. A repeat fails at once through
            // Assert.True, while the other problems go into failures and are reported together at
            // the end.
            var globalIds = new HashSet<int>();
            var failures = new List<string>();
            foreach (var template in templates)
            {
                if (template.Games.Count == 0)
                {
                    failures.Add(template.InternalName + ": no games");
                }
                // Content is filled before the global ids are calculated and before any game
                // builds its pages from it.
                Fill(template);
                template.CalculateGlobalGameIds();
                foreach (var game in template.Games)
                {
                    var name = game.GetType().Name;
                    // Each game's namespace must start with the Games namespace plus its
                    // template's InternalName. The count of defined games at the end relies on the
                    // same naming.
                    Assert.StartsWith("MILATOR.Wordwall.Core.Games." + template.InternalName, game.GetType().Namespace);
                    // Internal ids run from 1 to 19 within a template.
                    Assert.InRange(game.InternalGameId, 1, 19);
                    Assert.True(globalIds.Add(game.GlobalGameId), name + " repeats global id " + game.GlobalGameId);
                    // An exception from one game is recorded, and the loop goes on with the next
                    // game.
                    try
                    {
                        var viewModel = Build(game);
                        var missing = MissingWords(viewModel, ContentTexts(template.ContentData.Items).ToList());
                        if (missing.Count > 0 && !NoContentShown.Contains(name))
                        {
                            failures.Add(name + ": content not on its pages: " + string.Join(", ", missing));
                        }

                        // Play: start and intro as the theme reports them, reveal the answers and
                        // restart. The sentence panel gives each word its column when it lays them
                        // out, which needs the view, so that game is not restarted here.
                        game.Theme = (ITheme)new PanelProxy(typeof(ITheme), game).GetTransparentProxy();
                        // The theme proxy is assigned first so that theme calls made during play
                        // land in the proxy. The calls then follow a game's sequence: the start
                        // command, the theme's start and intro completions, then the answers.
                        game.OnGameCommandStart();
                        game.OnThemeEventStartComplete();
                        game.OnThemeEventIntroComplete();
                        game.RevealAnswers();
                        if (name != "UnscrambleSentenceMakerGame")
                        {
                            game.Restart();
                        }

                        // A web game also builds its pages for the pupils' browsers, and its web
                        // interface.
                        if (game.PlayerMode == PlayerModeEnum.Webgame)
                        {
                            // The web game pages are rebuilt only when the game names a web game
                            // panel type, and that panel is configured before the build.
                            if (game.WebgameObjectPanelType != null)
                            {
                                game.WebgameObjectPanel = (IObjectPanel)new PanelProxy(game.WebgameObjectPanelType, game).GetTransparentProxy();
                                game.ConfigureWebgameObjectPanel(game.WebgameObjectPanel);
                                game.BuildAllPages(new ThemeCapabilities(), true);
                            }
                            if (game.BuildWebgameInterface() == null)
                            {
                                failures.Add(name + ": no web game interface");
                            }
                        }
                        else if (game.PlayerMode == PlayerModeEnum.Wordpad)
                        {
                            // A handset game builds its handset interface and its zone map.
                            if (game.BuildWordpadInterface() == null)
                            {
                                failures.Add(name + ": no handset interface");
                            }
                            // Only checks that building the zone map does not throw; its result is
                            // not inspected.
                            game.BuildZoneMap();
                        }
                    }
                    catch (Exception e)
                    {
                        // Only the first line of the stack trace is kept, since (char)10 is the
                        // line feed, so each failure stays on one report line.
                        failures.Add(name + ": " + e.GetType().Name + " " + e.Message + " @ " + e.StackTrace.Split((char)10)[0]);
                    }
                }
            }
            // Counts concrete WordwallGame subclasses whose namespace is exactly the Games
            // namespace plus a template name. Matching globalIds.Count means the templates' game
            // lists hold as many distinct games as such classes exist.
            var defined = typeof(WordwallGame).Assembly.GetTypes().Count(t => !t.IsAbstract && typeof(WordwallGame).IsAssignableFrom(t)
                && templates.Any(template => t.Namespace == "MILATOR.Wordwall.Core.Games." + template.InternalName));
            Assert.Equal(defined, globalIds.Count);
            // All collected failures are reported in one message, one per line.
            Assert.True(failures.Count == 0, string.Join("\n", failures));
        }

        private static Template NewTemplate(string name)
        {
            // Single throws unless exactly one template has the name. The template is filled
            // before it is returned.
            var template = Template.GetTemplates().Single(t => t.InternalName == name);
            Fill(template);
            return template;
        }

        [Fact]
        public void ContentValidationBlocksTooFewItemsBadEntriesAndDuplicates()
        {
            // Wordsearch is left unfilled so entries can be added one at a time. One entry blocks
            // both progress and conversion, with an error naming 2. A second entry with a space
            // blocks progress only and is quoted in the error, and replacing it with "lemon" makes
            // the content OK.
            var wordsearch = Template.GetTemplates().Single(t => t.InternalName == "Wordsearch");
            wordsearch.ContentData.AddItem().Text = "orange";
            Assert.Equal(ValidityEnum.BlockProgressAndConversion, wordsearch.ValidityStatus);
            Assert.Contains("2", wordsearch.ValidityError);
            wordsearch.ContentData.AddItem().Text = "ice cream";
            Assert.Equal(ValidityEnum.BlockProgress, wordsearch.ValidityStatus);
            Assert.Contains("ice cream", wordsearch.ValidityError);
            wordsearch.ContentData.Items[1].Text = "lemon";
            Assert.Equal(ValidityEnum.OK, wordsearch.ValidityStatus);

            // An entry without text among the others is no duplicate, and does not stop the check.
            var graph = NewTemplate("Graph");
            Assert.Equal(ValidityEnum.OK, graph.ValidityStatus);
            // This entry has only Text1 and no Text; the status stays OK.
            graph.ContentData.AddItem().Text1 = "3";
            Assert.Equal(ValidityEnum.OK, graph.ValidityStatus);
            // "Orange" repeats the filled "orange" apart from case, and that duplicate blocks
            // conversion as well as progress.
            graph.ContentData.AddItem().Text = "Orange";
            Assert.Equal(ValidityEnum.BlockProgressAndConversion, graph.ValidityStatus);
        }

        [Fact]
        public void AnActivityWrittenToXmlIsReadBackWithItsContentAndGameOptions()
        {
            var simple = NewTemplate("Simple");
            // Characters that XML must escape, so the round trip proves escaping on write and
            // unescaping on read.
            simple.ContentData.Items[2].Text = "a < b & \"c\"";
            // Flipping the option means the read-back value can only match if the written value
            // was carried, not a default.
            var game = simple.Games.First(g => g.GameOptions.OfType<CheckGameOption>().Any());
            var option = game.GameOptions.OfType<CheckGameOption>().First();
            option.Value = !option.Value;

            var text = new StringWriter();
            using (var writer = new XmlTextWriter(text) { Formatting = Formatting.Indented })
            {
                simple.Write(writer);
            }
            Assert.Contains("<template ", text.ToString());

            var reader = new XmlTextReader(new StringReader(text.ToString()));
            reader.MoveToContent();
            // A fresh instance of the same template type reads from the reader, which
            // MoveToContent has placed on the root element.
            var read = (Template)Activator.CreateInstance(simple.GetType());
            read.Read(reader);

            Assert.True(ContentData.Compare(simple.ContentData, read.ContentData));
            Assert.Equal("a < b & \"c\"", read.ContentData.Items[2].Text);
            var readGame = read.Games.Single(g => g.InternalGameId == game.InternalGameId);
            Assert.Equal(option.Value, readGame.GameOptions.OfType<CheckGameOption>().First().Value);
        }

        [Fact]
        public void ListsOfMoreThanAHundredEntriesAreReadBackWhole()
        {
            // The root gets 101 children and the top level gets 101 items, the root plus 100 more,
            // so both lists pass a hundred.
            var tree = new TreeData();
            var root = tree.AddItem();
            root.Text = Words[0];
            for (int i = 0; i < 101; i++)
            {
                tree.AddChildItem(root).Text = Words[i % 8];
            }
            for (int i = 1; i < 101; i++)
            {
                tree.AddItem().Text = Words[i % 8];
            }
            var text = new StringWriter();
            using (var writer = new XmlTextWriter(text) { Formatting = Formatting.Indented })
            {
                tree.Write(writer);
            }

            var reader = new XmlTextReader(new StringReader(text.ToString()));
            reader.MoveToContent();
            var read = new TreeData();
            read.Read(reader);

            Assert.Equal(101, read.Items.Count);
            Assert.Equal(101, read.Items[0].Items.Count);
        }

        [Fact]
        public void CoordinatesStoredWithADecimalCommaAreReadBackWithADecimalPoint()
        {
            var culture = Thread.CurrentThread.CurrentCulture;
            try
            {
                // Under de-DE the decimal separator is a comma. The value is set under that
                // culture and read under the invariant culture, and must still be 0.25.
                Thread.CurrentThread.CurrentCulture = new CultureInfo("de-DE");
                var pin = new Item { Float1 = 0.25f };
                Thread.CurrentThread.CurrentCulture = CultureInfo.InvariantCulture;
                Assert.Equal(0.25f, pin.Float1);
            }
            finally
            {
                // Restores the thread's culture so later tests on the same thread are unaffected.
                Thread.CurrentThread.CurrentCulture = culture;
            }
        }

        [Fact]
        public void UndoAndRedoRestoreTheContent()
        {
            var data = NewTemplate("Simple").ContentData;
            Assert.False(data.CanUndo);
            // History is recorded before both changes, and one Undo reverts both: the eight
            // entries come back along with the first word.
            data.DoHistory();
            data.Items[0].Text = "changed";
            data.Items.RemoveAt(7);

            Assert.True(data.Undo());
            Assert.Equal(8, data.Items.Count);
            Assert.Equal(Words[0], data.Items[0].Text);
            Assert.True(data.CanRedo);

            Assert.True(data.Redo());
            Assert.Equal(7, data.Items.Count);
            Assert.Equal("changed", data.Items[0].Text);
            Assert.False(data.CanRedo);
        }

        [Fact]
        public void ConversionCarriesTheContentIntoAnotherTemplate()
        {
            var match = NewTemplate("Match");
            var flip = Template.GetTemplates().Single(t => t.InternalName == "Flip");
            var wordsearch = Template.GetTemplates().Single(t => t.InternalName == "Wordsearch");

            // Converting a template into itself is refused.
            Assert.False(ConversionManager.IsConversionAllowed(match, null, match));
            Assert.True(ConversionManager.IsConversionAllowed(match, null, flip));
            var converted = ConversionManager.CreateConvertedTemplate(match, null, flip, ConvertSourceEnum.Content);
            Assert.IsType(flip.GetType(), converted);
            // Match to Flip keeps the content equal under ContentData.Compare.
            Assert.True(ContentData.Compare(match.ContentData, converted.ContentData));

            Assert.True(ConversionManager.IsConversionAllowed(match, null, wordsearch));
            converted = ConversionManager.CreateConvertedTemplate(match, null, wordsearch, ConvertSourceEnum.Content);
            // Match to Wordsearch keeps the entry texts in order, which are the eight words.
            Assert.Equal(Words, converted.ContentData.Items.Select(i => i.Text));
        }

        [Fact]
        public void AQuizMayBeConvertedIntoAListOfItsQuestions()
        {
            var quiz = NewTemplate("Quiz");
            var wordsearch = Template.GetTemplates().Single(t => t.InternalName == "Wordsearch");

            Assert.True(ConversionManager.IsConversionAllowed(quiz, null, wordsearch));
        }

        [Fact]
        public void TheRegisterKeepsPlayersAndFindsPupilsByName()
        {
            var source = new Register();
            // Three identities with unique ids "7", "8" and "9", written to XML and read into a
            // new register.
            source.Identities.Add(new PlayerIdentity { Forename = "Joe", Surname = "Smith", UniqueId = "7" });
            source.Identities.Add(new PlayerIdentity { Forename = "Jo", Surname = "Brown", UniqueId = "8" });
            source.Identities.Add(new PlayerIdentity { Forename = "Ann", Surname = "Jones", UniqueId = "9" });
            var text = new StringWriter();
            using (var writer = new XmlTextWriter(text) { Formatting = Formatting.Indented })
            {
                source.Write(writer);
            }
            var register = new Register();
            var reader = new XmlTextReader(new StringReader(text.ToString()));
            reader.MoveToContent();
            register.Read(reader);
            Assert.Equal(3, register.Identities.Count);

            // "jo sm": Joe Smith scores 2 + 2, Jo Brown 3, Ann Jones 1 (jo inside Jones).
            var found = register.SearchForIdentitiesByName("jo sm");
            Assert.Equal(new[] { "Smith", "Brown", "Jones" }, found.Select(i => i.Surname));
            // Search by id ignores the surrounding spaces in " 9 ".
            Assert.Equal("Jones", register.SearchForIdentitiesById(" 9 ")[0].Surname);

            // Creating a web game player puts the register in Webgame mode. The player is found
            // again by number 2, and number 3 finds none.
            var player = register.CreateWebgamePlayer(2);
            Assert.Equal(PlayerModeEnum.Webgame, register.PlayerMode);
            Assert.Same(player, register.FindWebgamePlayer(2));
            Assert.Null(register.FindWebgamePlayer(3));
            found[0].TakenByPlayer = player;
            // An identity taken by a player drops out of name searches. ClearNames makes it
            // searchable again.
            Assert.DoesNotContain(register.SearchForIdentitiesByName("jo"), i => i.Surname == "Smith");
            register.ClearNames();
            Assert.Contains(register.SearchForIdentitiesByName("jo"), i => i.Surname == "Smith");
        }
    }
}
