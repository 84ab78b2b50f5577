/*
 * Checks the toolbox extension helpers through their public calls: English ordinals and plural
 * words under a British UI culture, reading and writing Wordwall XML numbers, splitting marked-up
 * text into words, readable times, and moving an XML reader through child elements. One test
 * reaches the internal thread managers by reflection and checks which protection levels an abort
 * stops. Each test that changes the thread's culture puts the old one back in finally, because the
 * culture belongs to the thread and would carry over to later tests.
 */
using System;
using System.Globalization;
using System.IO;
using System.Reflection;
using System.Threading;
using System.Xml;
using MILATOR.Wordwall.Toolbox.DateAndTime;
using MILATOR.Wordwall.Toolbox.TextAndNumber;
using MILATOR.Wordwall.Toolbox.Threading;
using MILATOR.Wordwall.Toolbox.Xml;
using Xunit;

namespace MILATOR.Wordwall.Tests
{
    public class ToolboxTests
    {
        [Fact]
        public void EnglishNumbersGetOrdinalsAndPluralWords()
        {
            CultureInfo previous = Thread.CurrentThread.CurrentUICulture;
            // LCID 2057 is English (United Kingdom); the rank and plural helpers read the UI
            // culture, not the formatting culture.
            Thread.CurrentThread.CurrentUICulture = new CultureInfo(2057);
            try
            {
                // FormatAsRank counts from zero: 0 gives "1st", 11 gives "12th" (teens take "th"),
                // and 21 gives "22nd".
                Assert.Equal("1st", 0.FormatAsRank());
                Assert.Equal("12th", 11.FormatAsRank());
                Assert.Equal("22nd", 21.FormatAsRank());
                // FormatEx turns the word after the placeholder into its plural when the count is
                // not 1: "comment" adds "s", "class" adds "es", and "reply" becomes "replies".
                Assert.Equal("3 comments here", "{0} comment here".FormatEx(3));
                Assert.Equal("2 classes to go", "{0} class to go".FormatEx(2));
                Assert.Equal("2 replies so far", "{0} reply so far".FormatEx(2));
                Assert.Equal("5 likes", "{0} like".FormatEx(5));
            }
            finally
            {
                Thread.CurrentThread.CurrentUICulture = previous;
            }
        }

        /// <summary>
        /// WordwallApp.AbortWorkers reaches the game threads through PublicThreadManager; the
        /// managers themselves are internal to Wordwall.Core.
        /// </summary>
        [Fact]
        public void AbortThreadsStopsManagersAtOrBelowTheLevelOnly()
        {
            Type type = Type.GetType("MILATOR.Wordwall.Core.Threading.ThreadManager, Wordwall.Core", true);
            MethodInfo abortWorkers = type.Assembly.GetType("MILATOR.Wordwall.Core.Threading.PublicThreadManager", true).GetMethod("AbortThreads");
            // The binding flags include NonPublic so that a non-public constructor of the internal
            // type can be called.
            Func<ThreadProtectionEnum, object> create = level => Activator.CreateInstance(type,
                BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, new object[] { 0, 1, level }, null);
            PropertyInfo isAborted = type.GetProperty("IsAborted");
            object page = create(ThreadProtectionEnum.Page);
            object game = create(ThreadProtectionEnum.Game);
            object application = create(ThreadProtectionEnum.Application);

            // Aborting at Game level stops the Page and Game managers but leaves the Application
            // manager running.
            abortWorkers.Invoke(null, new object[] { ThreadProtectionEnum.Game });

            Assert.True((bool)isAborted.GetValue(page));
            Assert.True((bool)isAborted.GetValue(game));
            Assert.False((bool)isAborted.GetValue(application));
        }

        [Fact]
        public void SplitIntoWordsStripsTagsAndSeparatesPunctuation()
        {
            // Tags are removed, the comma becomes its own token, the apostrophe stays inside
            // "Tom's", and "&lt;" is kept as one token without being unescaped.
            Assert.Equal(new[] { "Tom's", "cat", ",", "1", "&lt;", "2" }, "<n>Tom's cat</n><b>, 1 &lt; 2</b>".SplitIntoWords());
        }

        [Fact]
        public void WordwallXmlIntegersReadWithoutTagsOrGroupingCommas()
        {
            // The grouping comma is dropped, so "1,234" reads as 1234, and text that is not a
            // number gives 0.
            Assert.Equal(1234, "<i>1,234</i>".ConvertWordwallXmlToInteger());
            Assert.Equal(0, "<n>many</n>".ConvertWordwallXmlToInteger());
            Assert.Equal("<i>1234</i>", 1234.ConvertIntegerToWordwallXml());
        }

        [Fact]
        public void WordwallXmlFloatsKeepADecimalPointUnderACommaCulture()
        {
            CultureInfo previous = Thread.CurrentThread.CurrentCulture;
            Thread.CurrentThread.CurrentCulture = new CultureInfo("de-DE");
            try
            {
                // Under de-DE the float is still written and read with a point, so 1.5 round-trips
                // as "<f>1.5</f>".
                Assert.Equal("<f>1.5</f>", WordwallXmlHelper.ConvertFloatToWordwallXml(1.5));
                Assert.Equal(1.5, "<f>1.5</f>".ConvertWordwallXmlToFloat());
            }
            finally
            {
                Thread.CurrentThread.CurrentCulture = previous;
            }
        }

        [Fact]
        public void ReadableTimePadsSecondsToTwoDigits()
        {
            // The value is in seconds: 75 gives 1 minute 15, and 5 gives "0:05".
            Assert.Equal("1:15", 75.ToReadableTime());
            Assert.Equal("0:05", 5.ToReadableTime());
        }

        [Fact]
        public void GoToElementFindsChildrenUntilTheClosingElement()
        {
            var xml = new XmlTextReader(new StringReader("<list><item>a</item><item>b</item></list><after/>"));

            // With no parent name the reader looks for "list" anywhere; the later calls look for
            // "item" only until "</list>" closes.
            Assert.Equal("list", xml.GoToElement("list", null));
            Assert.Equal("item", xml.GoToElement("item", "list"));
            Assert.Equal("item", xml.GoToElement("item", "list"));
            // Once the closing "list" element is reached the search returns null, so the reader
            // never moves on to "<after/>".
            Assert.Null(xml.GoToElement("item", "list"));
        }
    }
}
