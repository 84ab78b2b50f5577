using System;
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
using Xunit;

namespace MILATOR.Wordwall.Tests
{
    /// <summary>
    /// The player (006) and the shared webgame model (010) as their callers use them.
    /// </summary>
    public class ResponseCoreTests
    {
        [Fact]
        public void PlayerJoinsTheRegisterAndReadsBackItsNames()
        {
            Register register = new Register();
            WebfeedDeviceNode node = new WebfeedDeviceNode("UKA123 (Joe Bloggs)");
            WebfeedPlayer named = register.CreateWebfeedPlayer(node);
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

            TextBrainstormViewModel brainstorm = (TextBrainstormViewModel)ViewModelHelper.CreateModel(WebgameIds.TextBrainstorm, options, "Chalk");
            TextCategoryBrainstormViewModel category = (TextCategoryBrainstormViewModel)ViewModelHelper.CreateModel(WebgameIds.TextCategoryBrainstorm, options, "Chalk");

            Assert.Equal(3, brainstorm.MaxSubmits);
            Assert.Equal(120, brainstorm.MaxChars);
            Assert.Equal(new[] { "Fruit", "Veg" }, category.PageTitles);
            Assert.Equal(2, category.Pages);
            Assert.Equal("theme-a", new[] { new OptionValue() { Tag = "theme", Value = "theme-a" } }.ReadAsString("theme"));
        }

        [Fact]
        public void EveryGameStatusReachesACaseInTheOfflineUpdate()
        {
            MethodInfo addStatus = typeof(RequestManager).GetMethod("AddStatusUpdateToData", BindingFlags.NonPublic | BindingFlags.Static);
            GameStatusEnum[] statuses = Enum.GetValues(typeof(GameStatusEnum)).Cast<GameStatusEnum>()
                .Concat(new[] { GameStatusEnum.Leaderboard1 + 4 }).ToArray();

            foreach (GameStatusEnum status in statuses)
            {
                // A status without a case throws NotImplementedException, which answers the pupil's poll with 500.
                addStatus.Invoke(null, new object[] { new JsonModel("update"), (GameStatusEnum?)status });
            }
        }
    }
}
