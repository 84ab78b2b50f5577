/*
 * Checks three paths. A Register creates webfeed and webgame players, and their names come from a
 * device node, an anonymous number or the teacher's number. ViewModelHelper.CreateModel turns
 * tagged option values into webgame view model properties. RequestManager's private
 * AddStatusUpdateToData writes game_message and game_state into a JsonModel for each
 * GameStatusEnum value, and the test reaches it and the model's private dictionary by reflection.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using MILATOR.Response.Core;
using MILATOR.Response.Webfeed.Device;
using MILATOR.Response.Webgame.Device.Offline;
using MILATOR.Response.Webgame.Game;
using MILATOR.Webgames.Shared;
using MILATOR.Webgames.Shared.Helpers;
using MILATOR.Webgames.Shared.ViewModels;
using MILATOR.Wordwall.Core.Registers;
using MILATOR.Wordwall.Localization;
using MILATOR.Wordwall.Toolbox.TextAndNumber;
using Xunit;

namespace MILATOR.Wordwall.Tests
{
    /// <summary>
    /// The player (Response.Core) and the shared webgame model (Webgames.Shared) as their callers use them.
    /// </summary>
    public class ResponseCoreTests
    {
        [Fact]
        public void PlayerJoinsTheRegisterAndReadsBackItsNames()
        {
            Register register = new Register();
            // The node name holds an id followed by a name in parentheses. The asserts show the id
            // becoming UniqueId and the name the full name, and the node keeping a reference to
            // its player.
            WebfeedDeviceNode node = new WebfeedDeviceNode("UKA123 (Joe Bloggs)");
            WebfeedPlayer named = register.CreateWebfeedPlayer(node);
            // A nonzero number gives an anonymous player named by the ClassAnonymous resource with
            // {0} replaced by 7. Number 0 gives the teacher's name.
            WebgamePlayer anonymous = register.CreateWebgamePlayer(7);
            WebgamePlayer teacher = register.CreateWebgamePlayer(0);

            Assert.Same(named, node.WebfeedPlayer);
            Assert.Equal("UKA123", named.UniqueId);
            Assert.Equal("Joe Bloggs", named.GetFullName());
            Assert.True(anonymous.IsAnonymous());
            Assert.Equal(Resources.ClassAnonymous.Replace("{0}", "7"), anonymous.GetFullName());
            Assert.Equal(Resources.ClassTeacher, teacher.GetFullName());
        }

        [Fact]
        public void CreateModelCarriesTheOptionsTheGameSet()
        {
            // The options TextBrainstormWebgameInterface and TextCategoryBrainstormWebgameInterface add.
            OptionValue[] options = new[]
            {
                new OptionValue() { Tag = "maxsubmits", Value = "3" },
                new OptionValue() { Tag = "maxchars", Value = "120" },
                new OptionValue() { Tag = "titles", Value = DataHelper.ArrayToData(new[] { "Fruit", "Veg" }) },
                new OptionValue() { Tag = "pages", Value = "2" }
            };

            // Both models get the same options, and each reads the tags it uses. ArrayToData packs
            // the titles into one string, which the category model turns back into PageTitles.
            TextBrainstormViewModel brainstorm = (TextBrainstormViewModel)ViewModelHelper.CreateModel(WebgameIds.TextBrainstorm, options, "Chalk");
            TextCategoryBrainstormViewModel category = (TextCategoryBrainstormViewModel)ViewModelHelper.CreateModel(WebgameIds.TextCategoryBrainstorm, options, "Chalk");

            Assert.Equal(3, brainstorm.MaxSubmits);
            Assert.Equal(120, brainstorm.MaxChars);
            Assert.Equal(new[] { "Fruit", "Veg" }, category.PageTitles);
            Assert.Equal(2, category.Pages);
        }

        [Fact]
        public void EveryGameStatusGivesThePupilsPageItsMessageAndLock()
        {
            // A private static method, reached by reflection with its flags.
            MethodInfo addStatus = typeof(RequestManager).GetMethod("AddStatusUpdateToData", BindingFlags.NonPublic | BindingFlags.Static);
            // What the update answer carries for each status: its message and state (null where the field is not sent).
            var answers = new Dictionary<GameStatusEnum, string[]>
            {
                { GameStatusEnum.Resume, new[] { "", "unlock" } },
                { GameStatusEnum.Success, new[] { Resources.WebgameInstructionComplete, "lock" } },
                { GameStatusEnum.TimeOut, new[] { Resources.WebgameInstructionOver, "lock" } },
                { GameStatusEnum.Failure, new[] { Resources.WebgameInstructionOver, "lock" } },
                { GameStatusEnum.Neutral, new[] { Resources.WebgameInstructionTimeOut, "lock" } },
                { GameStatusEnum.Pause, new[] { Resources.WebgameInstructionPaused, "lock" } },
                { GameStatusEnum.Stopped, new[] { Resources.WebgameInstructionPollingStopped, "lock" } },
                { GameStatusEnum.BuzzLate, new[] { Resources.WebgameInstructionBuzzLate, null } },
                { GameStatusEnum.BuzzFirst, new[] { Resources.WebgameInstructionBuzzFirst, null } },
                { GameStatusEnum.BuzzWrong, new[] { Resources.WebgameInstructionBuzzWrong, null } },
                { GameStatusEnum.InTheLead, new[] { Resources.WebgameInstructionInTheLead, null } },
                { GameStatusEnum.LostTheLead, new[] { Resources.WebgameInstructionLostTheLead, null } },
                { GameStatusEnum.RestartAll, new[] { "", "restartall" } },
                { GameStatusEnum.RestartPage, new[] { "", "restartpage" } },
                { GameStatusEnum.Quit, new[] { null, "quit" } },
                { GameStatusEnum.Leaderboard1, new[] { string.Format(Resources.WebgameInstructionRanking, 0.FormatAsRank()), "lock" } },
                { GameStatusEnum.Leaderboard99, new[] { string.Format(Resources.WebgameInstructionRanking, 98.FormatAsRank()), "lock" } },
            };
            // The private field that holds the fields a JsonModel will send.
            FieldInfo fields = typeof(JsonModel).GetField("jsonDictionary", BindingFlags.NonPublic | BindingFlags.Instance);

            // Every enum value is tried, so a status missing from the answers table fails through
            // the indexer's KeyNotFoundException.
            foreach (GameStatusEnum status in Enum.GetValues(typeof(GameStatusEnum)))
            {
                // A new model for each status, so fields written for one status cannot carry over
                // to the next.
                JsonModel data = new JsonModel(null);
                // A status without a case throws, which answers the pupil's poll with 500.
                addStatus.Invoke(null, new object[] { data, (GameStatusEnum?)status });
                var sent = (Dictionary<string, object>)fields.GetValue(data);
                // A field the update did not write reads as null. For example Quit writes no
                // message, only the state "quit". Leaderboard1 and Leaderboard99 expect ranks 0
                // and 98, one below the number in their name.
                Assert.Equal(answers[status], new[] { "game_message", "game_state" }.Select(f => sent.ContainsKey(f) ? (string)sent[f] : null).ToArray());
            }
        }
    }
}
