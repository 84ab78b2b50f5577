using System;
using System.Collections.Generic;
using MILATOR.Wordwall.Core.ObjectDatas;

namespace MILATOR.Wordwall.Core.Behaviours.Log.Data
{
    /// <summary>
    /// A collection of log items
    /// </summary>
    public class CompoundLogItem
    {
        /// <summary>
        /// This should contain metadata for the gameplay, eg "Captain Cognito & the Mystery of Etheria".
        /// </summary>
        public string Description { get; set; }

        /// <summary>
        /// This should contain the version number or equivalent.
        /// </summary>
        public string Value { get; set; }

        /// <summary>
        /// The forename (nickname, only if unique) of the player that carried out these actions.
        /// </summary>
        public string Forename { get; set; }

        /// <summary>
        /// The surname (nickname, only if unique) of the player that carried out these actions.
        /// </summary>
        public string Surname { get; set; }

        /// <summary>
        /// The collection of log items.
        /// </summary>
        public List<LogItem> Items { get; set; }

        /// <summary>
        /// The default headings in weekly non-localized format.
        /// </summary>
        public string[] Headings { get; set; }

        /// <summary>
        /// The default headings' widths in weekly format.
        /// </summary>
        public int[] Widths { get; set; }

        /// <summary>
        /// The default headings, localized or otherwise, but standardized.
        /// </summary>
        public LogColumnLabeller ColumnLabeller { get; set; }

        /// <summary>
        /// By default, this will be the same as the Headings list. This property can
        /// be used to extends or uniformly alter the headings when writing them to the
        /// CSV export: for WWS reasons. This should make it easier to be backwards-compatible
        /// in future, to autmatically translate the logs, and to add more columns without
        /// messing up imports and creating regression.
        /// The disadvantage is that I'll have to do some pointless mapping&copying, and
        /// once, going forward, I'll have to implement all reports in this manner.
        /// </summary>
        public string[] ExportLogHeadings { get; set; }

        /// <summary>
        /// By default, this will be the same as the Headings list. This property can
        /// be used to extends or uniformly alter the headings when writing them to the
        /// CSV export: for WWS reasons. This should make it easier to be backwards-compatible
        /// in future, to autmatically translate the logs, and to add more columns without
        /// messing up imports and creating regression.
        /// The disadvantage is that I'll have to do some pointless mapping&copying, and
        /// once, going forward, I'll have to implement all reports in this manner.
        /// </summary>
        public LogColumnLabeller ExportLogColumnLabeller { get; set; }

        /// <summary>
        /// By default, this will be the same as the Headings list. This property can
        /// be used to extends or uniformly alter the headings when writing them to the
        /// CSV export: for WWS reasons. This should make it easier to be backwards-compatible
        /// in future, to autmatically translate the logs, and to add more columns without
        /// messing up imports and creating regression.
        /// The disadvantage is that I'll have to do some pointless mapping&copying, and
        /// once, going forward, I'll have to implement all reports in this manner.
        /// </summary>
        public string[] ExportQuestionSummaryHeadings { get; set; }

        /// <summary>
        /// By default, this will be the same as the Headings list. This property can
        /// be used to extends or uniformly alter the headings when writing them to the
        /// CSV export: for WWS reasons. This should make it easier to be backwards-compatible
        /// in future, to autmatically translate the logs, and to add more columns without
        /// messing up imports and creating regression.
        /// The disadvantage is that I'll have to do some pointless mapping&copying, and
        /// once, going forward, I'll have to implement all reports in this manner.
        /// </summary>
        public SummaryColumnLabeller ExportQuestionSummaryColumnLabeller { get; set; }

        /// <summary>
        /// By default, this will be the same as the Headings list. This property can
        /// be used to extends or uniformly alter the headings when writing them to the
        /// CSV export: for WWS reasons. This should make it easier to be backwards-compatible
        /// in future, to autmatically translate the logs, and to add more columns without
        /// messing up imports and creating regression.
        /// The disadvantage is that I'll have to do some pointless mapping&copying, and
        /// once, going forward, I'll have to implement all reports in this manner.
        /// </summary>
        public string[] ExportPlayerSummaryHeadings { get; set; }

        /// <summary>
        /// By default, this will be the same as the Headings list. This property can
        /// be used to extends or uniformly alter the headings when writing them to the
        /// CSV export: for WWS reasons. This should make it easier to be backwards-compatible
        /// in future, to autmatically translate the logs, and to add more columns without
        /// messing up imports and creating regression.
        /// The disadvantage is that I'll have to do some pointless mapping&copying, and
        /// once, going forward, I'll have to implement all reports in this manner.
        /// </summary>
        public SummaryColumnLabeller ExportPlayerSummaryColumnLabeller { get; set; }

        public bool IsVisualizable { get; set; }

        public int ContextIndex { get; set; }

        /// <summary>
        /// Sum of all item ticks shown as seconds with one decimal, truncated. For example 12345
        /// ticks gives "12.3". This assumes ticks are milliseconds.
        /// </summary>
        public string TotalReadableTicks
        {
            get
            {
                // Summed in an int, so a very large total would overflow.
                int ticks = 0;
                int count = 0;
                foreach ( LogItem item in this.Items )
                {
                    ticks += item.Ticks;
                    count++;
                }
                // With no items an empty string is returned rather than "0.0". A null Items list
                // throws.
                if ( count == 0 )
                    return string.Empty;

                return ( ticks / 1000 ).ToString() + "." + ( ( ticks / 100 ) % 10 ).ToString();
            }
        }

        /// <summary>
        /// Same format as TotalReadableTicks, but for the mean per item. Integer division
        /// truncates: 3 items totalling 10000 give 3333, shown as "3.3".
        /// </summary>
        public string AverageReadableTicks
        {
            get
            {
                int ticks = 0;
                int count = 0;
                foreach ( LogItem item in this.Items )
                {
                    ticks += item.Ticks;
                    count++;
                }

                if ( count == 0 )
                    return string.Empty;

                ticks /= count;

                return ( ticks / 1000 ).ToString() + "." + ( ( ticks / 100 ) % 10 ).ToString();
            }
        }

        /// <summary>
        /// Sum of awards over items that have a value. Items with null awards are skipped, and an
        /// empty string is returned only when every item is null or the list is empty.
        /// </summary>
        public string ReadableAwards
        {
            get
            {
                int awards = 0;
                bool found = false;
                foreach ( LogItem item in this.Items )
                    if ( item.Awards != null )
                    {
                        awards += item.Awards.Value;
                        found = true;
                    }
                if ( found )
                    return awards.ToString();
                return string.Empty;
            }
        }
        /// <summary>
        /// Awards as a percentage of the item count. Items with null awards still count in the
        /// denominator: 3 awards over 4 items gives "75". The result is not rounded, so it can have
        /// many decimals.
        /// </summary>
        public string ReadablePercentageAwards
        {
            get
            {
                int awards = 0;
                bool found = false;
                foreach ( LogItem item in this.Items )
                    if ( item.Awards != null )
                    {
                        awards += item.Awards.Value;
                        found = true;
                    }
                if ( found )
                    return ( ( ( double ) awards * 100.0 ) / ( double ) this.Items.Count ).ToString();
                return string.Empty;
            }
        }
    }
}
