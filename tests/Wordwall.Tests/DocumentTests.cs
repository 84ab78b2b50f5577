using System;
using System.Reflection;
using MILATOR.Response.Core;
using MILATOR.Wordwall.Application;
using MILATOR.Wordwall.Core.Behaviours.Log;
using MILATOR.Wordwall.Core.Behaviours.Log.Data;
using MILATOR.Wordwall.Core.ContentDatas;
using MILATOR.Wordwall.Core.Games;
using MILATOR.Wordwall.Localization;
using Xunit;

namespace MILATOR.Wordwall.Tests
{
    /// <summary>
    /// The documents' paths that touch no WPF type: ExportManager's text export of a results log
    /// (File, Export and Results, Export write it as CSV or to the clipboard).
    /// </summary>
    public class DocumentTests
    {
        [Fact]
        public void ExportWritesResultsLogAsCsvByQuestion()
        {
            var log = new LogData();
            var context = log.AddContext("Capital of \"France\"");
            log.Add(new LogItem(new VirtualPlayer { Forename = "Ann", Surname = "Lee" }, context, 1, "Paris"));
            var type = typeof(WordwallGame).Assembly.GetType("MILATOR.Wordwall.Core.Games.Check.WebgameCheckGame", true);
            log.Refresh(WordwallGame.Create(type, new SingleData()));

            // BasicExport is what Export runs for CSV (',' and '"') after the save dialog.
            var basicExport = typeof(ExportManager).GetMethod("BasicExport", BindingFlags.NonPublic | BindingFlags.Static);
            var lines = ((string)basicExport.Invoke(null, new object[] { log, ',', (char?)'"' })).Split(new[] { Environment.NewLine }, StringSplitOptions.None);

            Assert.Equal("\"" + Resources.ResultsGroupByQuestion + "\"", lines[0]);
            Assert.Equal(string.Format("\"{0}\",\"{1}\",\"{2}\",\"{3}\",\"{4}\",\"{5}\"", Resources.ClassForename, Resources.ClassSurname,
                Resources.GameLogTime, Resources.GameLogQuestion, Resources.GameLogAnswer, Resources.GameLogMarks), lines[1]);
            // A double quote inside a cell becomes a single one, so the enclosure needs no escape.
            Assert.StartsWith("\"Ann\",\"Lee\",\"", lines[2]);
            Assert.EndsWith("\",\"Capital of 'France'\",\"Paris\",\"1\"", lines[2]);
            Assert.Equal("", lines[3]);
        }
    }
}
