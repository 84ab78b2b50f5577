/*
 * Drives game classes through the same commands the view and devices would send, with no view
 * attached, and checks the resulting tiles, pages, leaderboard, log and results graph. Start loads
 * a game type by its name under the Games namespace and gives it a new Register, the test Theme
 * and one test Panel per panel type. It then builds the game's pages and runs the start and intro
 * steps. Small helpers turn compact strings into content (colon-separated pairs and groups,
 * '*'-marked quiz answers) and format the leaderboard. Some tests reach non-public members by
 * reflection, and tests that rely on background timers poll with a time limit.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using MILATOR.Wordwall.Core.ContentDatas;
using MILATOR.Wordwall.Core.Games;
using MILATOR.Wordwall.Core.Behaviours.Input.Drag;
using MILATOR.Wordwall.Core.ObjectDatas.Place;
using MILATOR.Wordwall.Core.ObjectDatas.Tile;
using MILATOR.Wordwall.Core.ObjectDatas.Tile.Enumerations;
using MILATOR.Wordwall.Core.ObjectPanel;
using MILATOR.Wordwall.Core.Registers;
using MILATOR.Wordwall.Core.View;
using Xunit;

namespace MILATOR.Wordwall.Tests
{
    /// <summary>
    /// Games of the commit played through their own commands, with no view: the behaviours their
    /// InitializeBehaviours adds must keep the game's state, pages, log and results.
    /// </summary>
    public class CoreBehaviourTests
    {
        /// <summary>
        /// Stands in for every object panel the view would make; the games only set its layout.
        /// </summary>
        class Panel : IGridObjectPanel, IQuizObjectPanel, IWordFinderObjectPanel, ICheckObjectPanel, IWheelObjectPanel, IListSortObjectPanel, ISeatingObjectPanel, ISeatingGroupsObjectPanel, IOpinionSortObjectPanel
        {
            /// <summary>
            /// Returns null because no game is attached to the panel; every other member is a plain
            /// auto-property, so any layout the game writes can be read back.
            /// </summary>
            public IWordwallGame Game { get { return null; } }
            public int Rows { get; set; }
            public int Columns { get; set; }
            public BondingStyleEnum Bonding { get; set; }
            public WordFinderGameModeEnum GameMode { get; set; }
            public LabelAlignEnum LabelAlign { get; set; }
            public int ScalePositions { get; set; }
        }

        /// <summary>
        /// Every member returns a fixed value: nothing is visible at start, each random trigger is
        /// default(RandomEnum) and each random period is 0.
        /// </summary>
        internal class Theme : ITheme
        {
            public bool IsNonTilesVisibleAtStart { get { return false; } }
            public bool IsTilesVisibleAtStart { get { return false; } }
            public RandomEnum RandomTrigger1 { get { return default(RandomEnum); } }
            public RandomEnum RandomTrigger2 { get { return default(RandomEnum); } }
            public RandomEnum RandomTrigger3 { get { return default(RandomEnum); } }
            public RandomEnum RandomTrigger4 { get { return default(RandomEnum); } }
            public int RandomPeriod1 { get { return 0; } }
            public int RandomPeriod2 { get { return 0; } }
            public int RandomPeriod3 { get { return 0; } }
            public int RandomPeriod4 { get { return 0; } }
        }

        /// <summary>
        /// Creates the named game as the program does, builds its pages and plays the intro.
        /// </summary>
        static WordwallGame Start(string game, ContentData content)
        {
            // Passing true makes a misspelled game name throw TypeLoadException here instead of
            // returning null.
            var type = typeof(WordwallGame).Assembly.GetType("MILATOR.Wordwall.Core.Games." + game, true);
            var wordwallGame = WordwallGame.Create(type, content);
            // Register, Theme and ObjectPanels are all assigned before ConfigureObjectPanels and
            // BuildAllPages, which use them.
            wordwallGame.Register = new Register();
            wordwallGame.Theme = new Theme();
            // One Panel per entry in ObjectPanelTypes, in the same order; the one class serves
            // every panel type because it implements all the panel interfaces listed on it.
            wordwallGame.ObjectPanels = wordwallGame.ObjectPanelTypes.Select(t => (IObjectPanel)new Panel()).ToList();
            wordwallGame.ConfigureObjectPanels();
            wordwallGame.BuildAllPages(new ThemeCapabilities(), false);
            // The start command goes first, then the theme's intro is reported as finished, the
            // same order the view follows.
            wordwallGame.OnGameCommandStart();
            wordwallGame.OnThemeEventIntroComplete();
            return wordwallGame;
        }

        static T Content<T>(params string[] texts) where T : ContentData, new()
        {
            // Items are appended after whatever the new content already holds, one per text, in
            // order.
            var content = new T();
            foreach (var text in texts)
            {
                content.Items.Add(new Item { Text = text });
            }
            return content;
        }

        /// <summary>
        /// Pair content from "text:answer" texts.
        /// </summary>
        static DoubleData Pairs(params string[] pairs)
        {
            var content = new DoubleData();
            foreach (var pair in pairs)
            {
                // Each text must contain a colon, or Split(':')[1] throws
                // IndexOutOfRangeException; anything after a second colon is dropped. "cat:kitten"
                // gives Text "cat" and Text1 "kitten".
                content.Items.Add(new Item { Text = pair.Split(':')[0], Text1 = pair.Split(':')[1] });
            }
            return content;
        }

        /// <summary>
        /// Group content from "group:entry:entry" texts, entries added as the editor adds them.
        /// </summary>
        static GroupData Groups(params string[] groups)
        {
            var content = new GroupData();
            for (var i = 0; i < groups.Length; i++)
            {
                // "A::x" splits to ["A", "", "x"]: a group item "A" with Index 0, then entries ""
                // and "x" added to group 0, which is how a blank first entry is made.
                var texts = groups[i].Split(':');
                content.Items.Add(new Item { Text = texts[0], Index = i });
                foreach (var text in texts.Skip(1))
                {
                    content.AddItem(i).Text = text;
                }
            }
            return content;
        }

        static void Join(WordwallGame game, params int[] players)
        {
            foreach (var player in players)
            {
                // Each player id joins and then starts before the next id is handled.
                game.OnWebgameCommandJoin(player);
                game.OnWebgameCommandStart(player);
            }
        }

        static ProgressEnum Progress(WordwallGame game)
        {
            // Progress is not public, so it is read through reflection; if the property is
            // renamed, GetProperty returns null and the call throws NullReferenceException.
            return (ProgressEnum)typeof(WordwallGame).GetProperty("Progress", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).GetValue(game);
        }

        static Item Question(string text, params string[] answers)
        {
            // Answers keep the order they are given in, so an answer's position among the
            // arguments is its choice index.
            var question = new Item { Text = text };
            foreach (var answer in answers)
            {
                // A leading '*' marks the right answer.
                question.Items.Add(new Item { Text = answer.TrimStart('*'), IsChecked = answer.StartsWith("*") });
            }
            return question;
        }

        static string[] Leaderboard(WordwallGame game)
        {
            // Ordered by player Id so the array does not depend on result order; each entry is
            // "id:Result1/Result2", which the tests read as counts of right and wrong answers.
            return game.GetLeaderboardResults().PlayerResults.OrderBy(r => r.Id).Select(r => r.Id + ":" + r.Result1 + "/" + r.Result2).ToArray();
        }

        [Fact]
        public void WebgameQuizMarksEachPageAnswerAndTurningThePageMovesThePoll()
        {
            var quiz = new QuizData();
            quiz.Items.Add(Question("2+2", "*4", "5"));
            quiz.Items.Add(Question("3+3", "5", "*6"));
            var game = Start("Quiz.WebgamePollQuizGame", quiz);
            Join(game, 1, 2);
            // Arguments are (choice, page, player). Player 1 picks the right answer on both pages.
            // Player 2 picks 1 on page 0 (wrong), then 1 on page 1 (right) but changes it to 0
            // (wrong). That gives "1:2/0" and "2:0/2".
            game.OnWebgameCommandSubmitChoice(0, 0, 1);
            game.OnWebgameCommandSubmitChoice(1, 0, 2);
            game.OnGameCommandNextPage();
            game.OnWebgameCommandSubmitChoice(1, 1, 1);
            game.OnWebgameCommandSubmitChoice(1, 1, 2);
            // Changing an answer replaces the pupil's earlier one.
            game.OnWebgameCommandSubmitChoice(0, 1, 2);

            Assert.Equal(1, game.PageIndex);
            Assert.Equal(new[] { "1:2/0", "2:0/2" }, Leaderboard(game));
            // With two questions, page 1 is the last, so a further NextPage leaves PageIndex at 1.
            game.OnGameCommandNextPage();
            Assert.Equal(1, game.PageIndex);
        }

        [Fact]
        public void WebgameBuzzerQuizTellsDevicesThePositionOfTheRightAnswer()
        {
            var quiz = new QuizData();
            quiz.Items.Add(Question("2+2", "*4", "5", "6"));
            var game = Start("Quiz.WebgameBuzzerQuizGame", quiz);
            // Reads the non-public options field of the interface built for devices; the right
            // answer "*4" is listed first, so its choice value is "0".
            var options = (List<MILATOR.Webgames.Shared.OptionValue>)typeof(MILATOR.Response.Webgame.Interface.WebgameInterface)
                .GetField("options", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).GetValue(game.BuildWebgameInterface());

            Assert.Equal("0", options.Single(o => o.Tag == "choice").Value);
        }

        [Fact]
        public void WordpadOpinionRestartTakesThePlayersRatingsOutOfTheAverage()
        {
            var opinions = new TwinData();
            opinions.PrimaryItems.Add(new Item { Text = "Cats" });
            foreach (var scale in new[] { "No", "Maybe", "Yes" })
            {
                opinions.SecondaryItems.Add(new Item { Text = scale });
            }
            var game = Start("Opinion.WordpadOpinionGame", opinions);
            game.BuildZoneMap();
            var tile = (OpinionSortTileData)game.ViewModel.Tiles[0];
            var players = new List<MILATOR.Response.Wordpad.Game.WordpadPlayer>();
            // The rating steps by 2, so two players are made: player 1 rates 0 and player 2 rates
            // 2. With both counted the mean would be 1.0; once player 1's 0 is taken out, only 2
            // remains.
            for (var rating = 0; rating <= 2; rating += 2)
            {
                var player = game.Register.CreateWordpadPlayer(null, game.ZoneMap.Start);
                // ChipId comes from the list size, giving 1 and then 2.
                player.ChipId = players.Count + 1;
                game.OnWordpadCommandStart(player);
                // The handset is on the statement's page, and rates it.
                player.CurrentZone = game.ZoneMap.FindZone(tile);
                game.OnPlayerCommandSubmitScale(player, rating);
                players.Add(player);
            }

            game.OnPlayerCommandSelect(players[0], SelectEnum.Restart);

            Assert.Equal(2.0, tile.AveragePositionOnScale);
        }

        [Fact]
        public void SortMatchTileDraggedToItsPlaceIsMarkedAndRevealAnswersSortsTheRest()
        {
            var pairs = Pairs("cat:kitten", "dog:puppy", "cow:calf");
            var game = Start("Match.SortMatchGame", pairs);
            var tiles = game.ViewModel.Tiles.Cast<ListSortTileData>().ToList();
            // The sorted place, not the unsorted area, whose AnswerPosition matches tile 0's
            // correct position; Single throws if there is none or more than one.
            var place = game.ViewModel.Places.OfType<ListSortPlaceData>().Single(p => !p.IsUnsorted && p.AnswerPosition == tiles[0].CorrectAnswerPosition);

            // DragStart comes before DragDrop, as in a real drag; the drop names that place as its
            // only target.
            game.OnObjectCommandTileDragStart(tiles[0]);
            game.OnObjectCommandTileDragDrop(tiles[0], 1, 1, new List<DragTarget> { new DragTarget { Object = place } });
            Assert.True(tiles[0].IsCorrect);
            // Only the dragged tile is answered; tile 1 stays untouched until RevealAnswers.
            Assert.False(tiles[1].IsAnswered);

            game.RevealAnswers();
            Assert.All(tiles, t => Assert.Equal(t.CorrectAnswerPosition, t.AnswerPosition));
        }

        /// <summary>
        /// Each case: a matched game, its content, and the right choice a pupil sends for each tile
        /// (the wrong one is the next choice round).
        /// </summary>
        public static IEnumerable<object[]> MatchedGames()
        {
            // The fourth value of each case is how many choices a device offers, used to wrap the
            // wrong answer round: three positions for three pairs, two groups here.
            var pairs = Pairs("cat:kitten", "dog:puppy", "cow:calf");
            // Positions are one-based (0 leaves a tile unsorted).
            yield return new object[] { "Match.WebgameMatchGame", pairs, new Func<TileData, int>(t => ((ListSortTileData)t).CorrectAnswerPosition + 1), 3 };
            var groups = Groups("fruit:apple:pear", "veg:leek");
            // Groups are zero-based (-1 leaves a tile unsorted).
            yield return new object[] { "Group.WebgameGroupGame", groups, new Func<TileData, int>(t => ((GroupListSortTileData)t).CorrectGroup), 2 };
        }

        [Theory]
        [MemberData(nameof(MatchedGames))]
        public void WebgameMatchedAnswersAreMarkedFromTheTilesAndRanked(string gameName, ContentData content, Func<TileData, int> rightChoice, int choices)
        {
            var game = Start(gameName, content);
            Join(game, 1, 2);
            // The right choice for each tile, in tile order.
            var right = game.ViewModel.Tiles.Select(rightChoice).ToArray();
            var first = right.Min();
            game.OnWebgameCommandSubmitChoices(right, null, 1);
            // Shifts every choice one step round the range first to first+choices-1, so no wrong
            // answer equals the right one. For the match game (first 1, choices 3) 1→2, 2→3 and
            // 3→1; for the groups (first 0, choices 2) 0→1 and 1→0.
            game.OnWebgameCommandSubmitChoices(right.Select(c => (c - first + 1) % choices + first).ToArray(), null, 2);

            var count = right.Length;
            // Player 1 is right on every tile and player 2 is wrong on every tile.
            Assert.Equal(new[] { "1:" + count + "/0", "2:0/" + count }, Leaderboard(game));
            game.Log.Refresh(game);
            // One log context per tile.
            Assert.Equal(count, game.Log.Contexts.Count);
        }

        [Fact]
        public void WebgameCheckCountsTicksPerItemAndLogsThem()
        {
            var game = Start("Check.WebgameCheckGame", Content<SingleData>("Wash", "Dry"));
            Join(game, 1, 2);
            // Each field of a submission is an item, sent as the page; non-zero ticks it.
            game.OnWebgameCommandSubmitChoice(1, 0, 1);
            game.OnWebgameCommandSubmitChoice(1, 1, 1);
            game.OnWebgameCommandSubmitChoice(1, 1, 2);
            // A 0 from player 1 on item 0 unticks it, so item 0 ends with no ticks and item 1 with
            // ticks from players 1 and 2.
            game.OnWebgameCommandSubmitChoice(0, 0, 1);

            Assert.Equal(new[] { 0, 2 }, game.ViewModel.Checks.Select(c => c.Count).ToArray());
            game.Log.Refresh(game);
            // The log keeps the same counts, so the untick also removed player 1's entry for item
            // 0.
            Assert.Equal(new[] { 0, 2 }, game.Log.ByContextItems.Select(c => c.Items.Count).ToArray());
        }

        [Fact]
        public void SeatingRestartToolOnTheClassroomPanelIsRunByGameRestart()
        {
            var seats = new SeatingData { Columns = 2, Rows = 1 };
            seats.NameItems.Add(new Item { Text = "Ann" });
            seats.NameItems.Add(new Item { Text = "Bob" });
            // Two desks side by side, at (0,0) and (1,0), for the two names.
            seats.PlaceItems.Add(new Item { Integer1 = 0, Integer2 = 0 });
            seats.PlaceItems.Add(new Item { Integer1 = 1, Integer2 = 0 });
            var game = Start("Seating.ArrangeSeatingGame", seats);
            var tile = (SeatingGridTileData)game.ViewModel.Tiles[0];
            var x = tile.X;
            // Moves the first tile five units right; Restart must put it back at the X it had
            // after building.
            tile.X = x + 5;

            game.Restart();

            Assert.Equal(x, tile.X);
        }

        [Fact]
        public void SeatingKeepChangesLeavesTheDesksAndEachNameOnTheSeatItWasMovedTo()
        {
            var seats = new SeatingData { Columns = 3, Rows = 1 };
            // Ann's stored seat is no desk, so she is seated after Bob, on the first free desk.
            seats.NameItems.Add(new Item { Text = "Ann", Integer1 = 9, Integer2 = 0 });
            seats.NameItems.Add(new Item { Text = "Bob", Integer1 = 0, Integer2 = 0 });
            for (var x = 0; x < 3; x++)
            {
                seats.PlaceItems.Add(new Item { Integer1 = x, Integer2 = 0 });
            }
            var game = Start("Seating.ArrangeSeatingGame", seats);
            ((SeatingGridTileData)game.ViewModel.Tiles.Single(t => t.PrimaryText == "Bob")).X = 2;

            var flags = System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic;
            var exit = typeof(WordwallGame).GetField("exitBehaviour", flags).GetValue(game);
            // OnKeepChanges is a non-public method on the private exitBehaviour object, so both
            // are found by reflection with the same flags.
            exit.GetType().GetMethod("OnKeepChanges", flags).Invoke(exit, null);

            Assert.Equal(new[] { "Ann:1", "Bob:2" }, seats.NameItems.Select(n => n.Text + ":" + n.Integer1).ToArray());
            // Keeping changes rewrites only the names' seats; the three desks stay at x 0, 1 and
            // 2.
            Assert.Equal(new[] { 0, 1, 2 }, seats.PlaceItems.Select(p => p.Integer1).ToArray());
        }

        [Fact]
        public void ImageRevealOfOneItemOverAPortraitImageBuildsOneTile()
        {
            var content = new SingleWithImageData();
            // A 300 by 400 image, taller than it is wide, over a single item.
            content.ImageItem.Image = new FeedImage("http://127.0.0.1/image.png", 300, 400);
            content.AddItem().Text = "a";
            var game = Start("ImageReveal.EliminateImageRevealGame", content);

            Assert.Equal(new[] { "a" }, game.ViewModel.Tiles.Select(t => t.PrimaryText).ToArray());
        }

        [Fact]
        public void SortGroupWithABlankFirstEntryInAGroupBuildsATileForEachFilledEntry()
        {
            // Only filled entries become tiles, so group A's blank entry gives none. The texts are
            // sorted because tile order is not what this test checks.
            var game = Start("Group.SortGroupGame", Groups("A::x", "B:y:z"));

            Assert.Equal(new[] { "x", "y", "z" }, game.ViewModel.Tiles.Select(t => t.PrimaryText).OrderBy(t => t).ToArray());
        }

        [Fact]
        public void WordsearchWordCluesTakeTheCaseOfTheGridAsTheLowerCaseOptionIsTurnedOffAndOn()
        {
            // Each pass builds a new game directly rather than through Start; options, panels and
            // pages are enough to check the built labels and tiles.
            var type = typeof(WordwallGame).Assembly.GetType("MILATOR.Wordwall.Core.Games.Wordsearch.InPlaceWordsearchGame", true);
            foreach (var lowerCase in new[] { false, true })
            {
                // The same words each time, as when the option is changed on the same activity.
                var game = WordwallGame.Create(type, Content<SingleData>("Apple", "Melon"));
                // Options are set from strings by their XML tag; bool.ToString gives "False" or
                // "True".
                MILATOR.Wordwall.Core.GameOptions.GameOption.ParseOption(game.GameOptions, lowerCase.ToString(), "lowercase");
                MILATOR.Wordwall.Core.GameOptions.GameOption.ParseOption(game.GameOptions, "True", "displayWords");
                game.ObjectPanels = game.ObjectPanelTypes.Select(t => (IObjectPanel)new Panel()).ToList();
                game.BuildAllPages(new ThemeCapabilities(), false);

                var words = lowerCase ? new[] { "apple", "melon" } : new[] { "APPLE", "MELON" };
                // Each clue label wraps its word in <n> tags, in content order, in the case the
                // grid uses.
                Assert.Equal(words.Select(w => "<n>" + w + "</n>"), game.ViewModel.Labels.Select(l => l.Text));
                // Every tile's text is already in the chosen case.
                Assert.All(game.ViewModel.Tiles, t => Assert.Equal(lowerCase ? t.PrimaryText.ToLower() : t.PrimaryText.ToUpper(), t.PrimaryText));
            }
        }

        [Fact]
        public void WordsearchReverseWordsTurnedOffOnTheSameWordsLeavesEveryWordReadingForwards()
        {
            var type = typeof(WordwallGame).Assembly.GetType("MILATOR.Wordwall.Core.Games.Wordsearch.InPlaceWordsearchGame", true);
            WordwallGame game = null;
            // Only the last game, built with reverse words off after one built with it on, is
            // checked below.
            foreach (var reverse in new[] { true, false })
            {
                // Ten words, so with reverse words allowed at least one is all but sure to be placed backwards.
                game = WordwallGame.Create(type, Content<SingleData>("ant", "bee", "cow", "dog", "eel", "fox", "gnu", "hen", "owl", "yak"));
                MILATOR.Wordwall.Core.GameOptions.GameOption.ParseOption(game.GameOptions, reverse.ToString(), "reverseWords");
                game.ObjectPanels = game.ObjectPanelTypes.Select(t => (IObjectPanel)new Panel()).ToList();
                game.BuildAllPages(new ThemeCapabilities(), false);
            }

            // Read forwards, a word's second letter is right of its first, or straight below it.
            Assert.All(game.ViewModel.Tiles.Cast<WordsearchTileData>().Where(t => t.IsPartOfWord).GroupBy(t => t.WordIndex), word =>
            {
                var first = word.Single(t => t.LetterIndex == 0);
                var second = word.Single(t => t.LetterIndex == 1);
                // A diagonal that moves right also passes; a word whose second letter is left of
                // its first, or straight above it, fails.
                Assert.True(second.GridX > first.GridX || second.GridX == first.GridX && second.GridY > first.GridY);
            });
        }

        [Fact]
        public void WheelEngineStartedWithTheGameSpinsAndRevealsTheTileItStopsOn()
        {
            var game = Start("Wheel.ViewWheelGame", Content<SingleData>("a", "b", "c"));
            var zoomedIn = typeof(WordwallGame).GetProperty("IsZoomedIn", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance);
            Func<bool> isZoomedIn = () => (bool)zoomedIn.GetValue(game);
            // One stopwatch times all the waits below, so the 15 and 30 second limits count from
            // here and the test fails rather than hangs if the engine stalls.
            var waited = System.Diagnostics.Stopwatch.StartNew();
            // A slow drag zooms in on the wheel; a fast one (several steps per 20 ms engine tick),
            // past the next section, zooms out again and spins it when let go.
            game.OnObjectCommandWheelDragDown(0, 10);
            game.OnObjectCommandWheelDragMove(1, 10);
            while (!isZoomedIn() && waited.ElapsedMilliseconds < 15000)
            {
                System.Threading.Thread.Sleep(20);
            }
            // Drag steps of 4 go on every 10 ms until the wheel is no longer zoomed in and the
            // angle has reached at least 130.
            for (var angle = 5; (isZoomedIn() || angle < 130) && waited.ElapsedMilliseconds < 15000; angle += 4)
            {
                game.OnObjectCommandWheelDragMove(angle, 10);
                System.Threading.Thread.Sleep(10);
            }
            game.OnObjectCommandWheelDragUp();

            // When the spin stops, every tile but the one the wheel stopped on is obscured.
            while (game.ViewModel.Tiles.Count(t => t.IsObscured) < 2 && waited.ElapsedMilliseconds < 30000)
            {
                System.Threading.Thread.Sleep(20);
            }
            Assert.Single(game.ViewModel.Tiles, t => !t.IsObscured);
        }

        [Fact]
        public void CountdownTypedWordIsMarkedAgainstTheShippedWordList()
        {
            var game = Start("WordFinder.CountdownWordFinderGame", new NoData());
            // The first character of each letter tile's text.
            var letters = game.ViewModel.Tiles.Cast<WordFinderTileData>().Where(t => t.Type == WordFinderEnum.LetterTile)
                .Select(t => t.PrimaryText[0]).ToList();
            string word;
            using (var stream = typeof(WordwallGame).Assembly.GetManifestResourceStream("MILATOR.Wordwall.Core.Resources.wordfinder_long.txt"))
            using (var reader = new System.IO.StreamReader(stream))
            {
                // Picks the longest word of at least two letters that the tiles can spell, using
                // each letter no more often than it appears among them. With a tie, the first word
                // in the file wins, because OrderByDescending keeps input order. First throws if
                // no word fits.
                word = reader.ReadToEnd().Split(new[] { '\r', '\n' }, StringSplitOptions.RemoveEmptyEntries)
                    .Select(w => w.ToUpper())
                    .Where(w => w.Length > 1 && w.GroupBy(c => c).All(g => letters.Count(l => l == g.Key) >= g.Count()))
                    .OrderByDescending(w => w.Length).First();
            }

            foreach (var key in word)
            {
                // Each letter is typed as a key press, then Enter submits the word.
                game.OnGameCommandKeyboardText(key);
            }
            game.OnGameCommandKeyboardControl(KeyboardControlEnum.Enter);

            var solution = game.ViewModel.Tiles.Cast<WordFinderTileData>().Single(t => t.Type == WordFinderEnum.Solution);
            Assert.Equal(word, solution.PrimaryText);
            Assert.Equal(GlyphEnum.Correct, solution.PrimaryGlyph);
        }

        [Fact]
        public void WebgameTypedAnswersAreLoggedPerTileAndRanked()
        {
            var pairs = Pairs("2+2:4", "3+3:6");
            var game = Start("Flip.WebgameAnswerFlipGame", pairs);
            Join(game, 1, 2);
            // Arguments are (tile, typed text, right flag, null, player). Player 1 is right on
            // tile 0 and wrong on tile 1; player 2 is right on tile 0. That gives "1:1/1" and
            // "2:1/0", and the log groups tile 0's two "4" answers and tile 1's "7".
            game.OnWebgameCommandSubmitAnswer(0, "4", true, null, 1);
            game.OnWebgameCommandSubmitAnswer(1, "7", false, null, 1);
            game.OnWebgameCommandSubmitAnswer(0, "4", true, null, 2);

            Assert.Equal(new[] { "1:1/1", "2:1/0" }, Leaderboard(game));
            game.Log.Refresh(game);
            Assert.Equal(new[] { "4,4", "7" }, game.Log.ByContextItems.Select(c => string.Join(",", c.Items.Select(i => i.AnswerText))).ToArray());
        }

        [Fact]
        public void SpeedQuizTapOnTheRightAnswerScoresAndTurnsToTheNextHiddenPage()
        {
            var quiz = new QuizData();
            quiz.Items.Add(Question("2+2", "*4", "5"));
            quiz.Items.Add(Question("3+3", "5", "*6"));
            var game = Start("Quiz.SpeedQuizGame", quiz);
            // The teacher cannot page ahead to the hidden questions.
            game.OnGameCommandNextPage();
            Assert.Equal(0, game.PageIndex);

            // Single throws unless exactly one tile is marked correct.
            var right = game.ViewModel.Tiles.Cast<QuizTileData>().Single(t => t.IsCorrect == true);
            game.OnObjectCommandGestureInput(right, new GestureInfo(GestureEnum.Tap));

            // The page turns after the three-second result delay.
            var waited = System.Diagnostics.Stopwatch.StartNew();
            // Polled every 50 ms for up to 15 seconds, because the page turns on a timer rather
            // than at once.
            while (game.PageIndex == 0 && waited.ElapsedMilliseconds < 15000)
            {
                System.Threading.Thread.Sleep(50);
            }
            Assert.Equal(1, game.PageIndex);
        }

        [Fact]
        public void WordpadPollVoteMovesTheHandsetToTheChosenTileAndIsLogged()
        {
            var game = Start("Simple.WordpadPollSimpleGame", Content<SingleData>("Red", "Green"));
            game.BuildZoneMap();
            var player = game.Register.CreateWordpadPlayer(null, game.ZoneMap.Start);
            player.ChipId = 1;
            game.OnWordpadCommandStart(player);
            // Player 1 votes for option index 1, the "Green" tile.
            game.OnPlayerCommandPoll(player, 1);

            // The vote moves the handset's zone onto that tile.
            Assert.Same(game.ViewModel.Tiles[1], player.CurrentZone.Data);
            game.Log.Refresh(game);
            Assert.Equal(new[] { 1 }, game.Log.ByContextItems[0].Items.Select(i => i.AnswerIndex).ToArray());
        }

        [Fact]
        public void WebgamePollCountsEachPupilsLatestVoteAndGraphsIt()
        {
            var game = Start("Simple.WebgamePollSimpleGame", Content<SingleData>("Red", "Green", "Blue"));
            Join(game, 1, 2, 3);
            // Arguments are (choice, null, player). Player 1 votes Red (0) and later Blue (2);
            // players 2 and 3 vote Blue, so the latest votes are all 2.
            game.OnWebgameCommandSubmitChoice(0, null, 1);
            game.OnWebgameCommandSubmitChoice(2, null, 2);
            game.OnWebgameCommandSubmitChoice(2, null, 3);
            game.OnWebgameCommandSubmitChoice(2, null, 1);

            game.Log.Refresh(game);
            Assert.Equal(new[] { 2, 2, 2 }, game.Log.ByContextItems[0].Items.Select(i => i.AnswerIndex).ToArray());
            Assert.True(game.CanCreateResultsGraph);
            var graph = (DoubleWithLabelsData)game.CreateResultsGraph(0).ContentData;
            Assert.Equal(new[] { "Red", "Green", "Blue" }, graph.DoubleItems.Select(i => i.Text).ToArray());
            // Counts go in Text1, wrapped in <i>: 0 for Red, 0 for Green and all 3 for Blue, so
            // player 1's earlier Red vote is not counted.
            Assert.Equal(new[] { "<i>0</i>", "<i>0</i>", "<i>3</i>" }, graph.DoubleItems.Select(i => i.Text1).ToArray());
        }

        [Fact]
        public void SeededShuffleThatStartsInOrderStillEndsReordered()
        {
            // The quiz, grid and sketch panels seed with the game's hash; seed 2 leaves two items
            // in order on the first pass.
            var create = typeof(WordwallGame).Assembly.GetType("MILATOR.Wordwall.Core.Behaviours.Helpers.BuildHelper", true)
                .GetMethod("CreateShuffleList", new[] { typeof(int), typeof(bool), typeof(int) });
            // Runs on a task with a 5 second limit, so a shuffle that never leaves the starting
            // order fails instead of hanging; for two items the only reordering is [1, 0].
            var shuffle = System.Threading.Tasks.Task.Run(() => (List<int>)create.Invoke(null, new object[] { 2, true, 2 }));
            Assert.True(shuffle.Wait(5000));
            Assert.Equal(new[] { 1, 0 }, shuffle.Result);
        }

        [Fact]
        public void DemoSketchImagesAndTheirInvertedFormsAreBuiltIntoCore()
        {
            // The demo sketch engine asks for component/Resources/demoSketchN.png, inverted-sketch
            // themes for demoSketchNi.png; WPF looks them up lower-cased in Wordwall.Core.g.resources.
            using (var reader = new System.Resources.ResourceReader(typeof(WordwallGame).Assembly.GetManifestResourceStream("Wordwall.Core.g.resources")))
            {
                var names = reader.Cast<System.Collections.DictionaryEntry>().Select(e => (string)e.Key).ToList();
                // Expects twelve images, each in a plain and an 'i' form: for n 3,
                // "resources/demosketch3.png" and "resources/demosketch3i.png".
                Assert.All(Enumerable.Range(1, 12).SelectMany(n => new[] { n + ".png", n + "i.png" }), name => Assert.Contains("resources/demosketch" + name, names));
            }
        }

        [Fact]
        public void WebgameAnswerFlipWithUnlimitedFlipsKeepsAWronglyAnsweredTileShown()
        {
            var pairs = Pairs("2+2:4", "3+3:6");
            var game = Start("Flip.WebgameAnswerFlipGame", pairs);
            // 0 correct answers to flip a tile is shown as "Unlimited".
            game.GameOptions.Single(o => o.XmlTag == "tileLimit").UntypedValue = 0;
            Join(game, 1);
            // Player 1 answers tile 0 wrongly; with no flip limit, the tile must stay shown.
            game.OnWebgameCommandSubmitAnswer(0, "5", false, null, 1);

            Assert.False(game.ViewModel.Tiles[0].IsObscured);
        }

        [Fact]
        public void WordpadAnswerFlipPlayerWhoGoesOutLastWithNextEndsTheGame()
        {
            var pairs = Pairs("2+2:4");
            var game = Start("Flip.WordpadAnswerFlipGame", pairs);
            game.BuildZoneMap();
            var player = game.Register.CreateWordpadPlayer(null, game.ZoneMap.Start);
            player.ChipId = 1;
            game.OnWordpadCommandStart(player);
            // The handset is put on the only tile's zone before answering, and "4" is the right
            // answer.
            player.CurrentZone = game.ZoneMap.FindZone(game.ViewModel.Tiles[0]);
            game.OnPlayerCommandSubmitText(player, "4", 0);
            // Every tile is answered, so Next takes the only player out.
            game.OnWordpadCommandNext(player);

            // Any progress other than Play counts as ended.
            Assert.NotEqual(ProgressEnum.Play, Progress(game));
        }

        [Fact]
        public void WebgameAnswerFlipPlayerWhoLeavesAfterGoingOutIsCountedOnce()
        {
            var pairs = Pairs("2+2:4", "3+3:6");
            var game = Start("Flip.WebgameAnswerFlipGame", pairs);
            // One right answer takes a player out.
            game.GameOptions.Single(o => o.XmlTag == "correctLimit").UntypedValue = 1;
            Join(game, 1, 2);
            game.OnWebgameCommandSubmitAnswer(0, "4", true, null, 1);
            // Player 1 is out after one right answer, and then leaves; player 2 still plays.
            game.OnWebgameCommandSubmitChoice(-1, null, 1);

            // Player 2 is still playing, so the game must stay in Play.
            Assert.Equal(ProgressEnum.Play, Progress(game));
        }

        [Fact]
        public void SketchTimeoutAfterSuccessLeavesTheToolsFree()
        {
            var game = Start("Sketch.ViewSketchGame", Content<SingleData>("Cat", "Dog"));
            // Success is reported first and the timeout after it.
            game.OnGameSuccess();
            game.OnGameTimeout();

            Assert.False(game.IsToolRunning);
        }

        [Fact]
        public void WhackCountdownTimerTicksAreTheSecondsSpent()
        {
            var game = Start("Boolean.WhackBooleanGame", Groups("True:2+2=4", "False:2+2=5"));
            // The 30 second countdown is started, stopped and ticked twice by hand; the game-over
            // menu shows the ticks as the time taken.
            var flags = System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic;
            // The timer is found through two private fields: timerBehaviour on the game, then
            // behaviour on the object held there.
            var proxy = typeof(WordwallGame).GetField("timerBehaviour", flags).GetValue(game);
            var timer = proxy.GetType().GetField("behaviour", flags).GetValue(proxy);
            timer.GetType().GetMethod("Start").Invoke(timer, null);
            timer.GetType().GetMethod("Stop").Invoke(timer, null);
            timer.GetType().GetProperty("IsPaused").SetValue(timer, false);
            // Tick is non-public and called directly, so no real time passes; each call counts as
            // one second in TimerTicks.
            timer.GetType().GetMethod("Tick", flags).Invoke(timer, null);
            timer.GetType().GetMethod("Tick", flags).Invoke(timer, null);

            Assert.Equal(2, typeof(WordwallGame).GetProperty("TimerTicks", flags).GetValue(game));
        }

        [Fact]
        public void ResultsGraphHasOnePanelForEachGraphView()
        {
            var graph = new DoubleWithLabelsData();
            graph.AddItem().Text = "Red";
            graph.AddItem().Text = "Blue";
            // CreateResultGraph builds a game around the graph data without Start; only its panel
            // types are checked, in order.
            var game = WordwallGame.CreateResultGraph(graph);

            Assert.Equal(new[] { "IBarGraphObjectPanel", "IPieChartObjectPanel", "ITallyObjectPanel" }, game.ObjectPanelTypes.Select(t => t.Name).ToArray());
        }

        [Fact]
        public void SortRankWithACorrectOrderStartsTheTilesShuffled()
        {
            var ranks = new SingleWithCheckData();
            // A new SingleWithCheckData already holds a first item, so that item is filled in
            // place and three more are added.
            ranks.Items[0].Text = "one";
            foreach (var text in new[] { "two", "three", "four" })
            {
                ranks.AddItem().Text = text;
            }
            // Unchecked is the editor's "Correct order (marked)": the items are given in order.
            ranks.IsChecked = false;
            var game = Start("Rank.SortRankGame", ranks);

            var tiles = game.ViewModel.Tiles.Cast<ListSortTileData>().ToList();
            // The arrays differ only when at least one tile does not start at its correct
            // position; a start in the correct order would fail.
            Assert.NotEqual(tiles.Select(t => t.CorrectAnswerPosition).ToArray(), tiles.Select(t => t.InitialUnsortedPosition).ToArray());
        }
    }
}
