/*
 * Collects one game session's answer log, groups it for display and export, and saves or loads it
 * as XML. While a game runs, Add stamps each LogItem with its player, question and elapsed
 * milliseconds, and Refresh rebuilds the event log, per-question and per-player groups from the
 * full item list. Each CompoundLogItem gets heading and width arrays chosen by the context type,
 * plus labeller delegates that map a column index to a value. Write saves the groups as nested
 * elements; Read rebuilds them and clears the dynamic flag, so later Refresh calls leave loaded
 * data as it is.
 */
using System;
using System.Collections.Generic;
using System.Xml;
using MILATOR.Response.Core;
using MILATOR.Wordwall.Core.ContentDatas;
using MILATOR.Wordwall.Core.Games;
using MILATOR.Wordwall.Core.ObjectDatas;
using MILATOR.Wordwall.Core.Properties;
using MILATOR.Wordwall.Core.Registers;
using MILATOR.Wordwall.Localization;
using MILATOR.Wordwall.Toolbox.Xml;

namespace MILATOR.Wordwall.Core.Behaviours.Log.Data
{
    /// <summary>
    /// Holds the item list, the registered contexts and the derived group lists; the static arrays
    /// below are shared column layouts, read once when the class is first initialised.
    /// </summary>
    public class LogData
    {
        /// <summary>
        /// Widths line up index by index with the heading array below and with the columns of
        /// LabelColumnForContextLog, so all three must change together; the marked set has a fifth
        /// column for marks.
        /// </summary>
        private static readonly Int32[] contextWidthMarkedContexts = { 60, 100, 100, 100, 40 };
        private static readonly String[] contextHeadingsMarkedContexts = { Resources.GameLogTime, Resources.ClassForename, Resources.ClassSurname, Resources.GameLogAnswer, Resources.GameLogMarks };
        private static readonly Int32[] contextWidthUnmarkedContexts = { 60, 100, 100, 140 };
        private static readonly String[] contextHeadingsUnmarkedContexts = { Resources.GameLogTime, Resources.ClassForename, Resources.ClassSurname, Resources.GameLogAnswer };

        /// <summary>
        /// Per-player layouts for the three context types; the heading and width arrays of each
        /// pair must keep the same length, matching the cases of LabelColumnForPlayerLog.
        /// </summary>
        private static readonly String[] playerHeadingsMarkedContexts = { Resources.GameLogTime, Resources.GameLogQuestion, Resources.GameLogAnswer, Resources.GameLogMarks};
        private static readonly Int32[] playerWidthsMarkedContexts = { 60, 200, 100, 40 };
        private static readonly String[] playerHeadingsUnmarkedContexts = { Resources.GameLogTime, Resources.GameLogQuestion, Resources.GameLogAnswer };
        private static readonly Int32[] playerWidthsUnmarkedContexts = { 60, 200, 140 };
        private static readonly String[] playerHeadingsNoContexts = { Resources.GameLogTime, Resources.GameLogAnswer };
        private static readonly Int32[] playerWidthsNoContexts = { 60, 340 };

        /// <summary>
        /// Six headings for the flat export, matching columns 0 to 5 of ExportLabelLogColumn.
        /// </summary>
        private static readonly String[] exportLogHeadings = { Resources.ClassForename, Resources.ClassSurname, Resources.GameLogTime, Resources.GameLogQuestion,
        Resources.GameLogAnswer, Resources.GameLogMarks };

        /// <summary>
        /// Summary headings matching ExportLabelPlayerSummaryColumn (six columns) and
        /// ExportLabelQuestionSummaryColumn (five columns).
        /// </summary>
        private static readonly String[] exportPlayerSummaryHeadings = { Resources.ClassForename, Resources.ClassSurname, Resources.GameLogTotalTime, Resources.GameLogMarks, Resources.GameLogSubmitCount, Resources.GameLogMarks + " (%)" };
        private static readonly String[] exportQuestionSummaryHeadings = { Resources.GameLogQuestion, Resources.GameLogAverageTime, Resources.GameLogMarks, Resources.GameLogSubmitCount, Resources.GameLogMarks + " (%)" };

        /// <summary>
        /// The on-screen event log shows a third column when text or sketch conversion is on;
        /// eventLogWidths has three entries so it serves both heading sets.
        /// </summary>
        private static readonly String[] eventLogHeadingsWithIncludeConvert = { Resources.GameLogTime, Resources.GameLogEvent, Resources.ReviewConvertInclude };
        private static readonly String[] eventLogHeadingsWithoutIncludeConvert = { Resources.GameLogTime, Resources.GameLogEvent };
        private static readonly Int32[] eventLogWidths = { 60, 400, 150 };

        /// <summary>
        /// Cached by Refresh and used as the maximum mark of a context group when marks are not
        /// counted from answers.
        /// </summary>
        private Int32 playerCount;
        /// <summary>
        /// Cached from the context count by Refresh and used as the maximum mark of a player group.
        /// </summary>
        private Int32 questionCount;
        /// <summary>
        /// True while the log is live; Read and ReadEvent clear it so Refresh no longer rebuilds
        /// groups from loaded data.
        /// </summary>
        private Boolean isDynamic;
        private ContextEnum contextType;

        /// <summary>
        /// Start of the session clock in milliseconds; Add and ReadableDuration measure against it.
        /// </summary>
        private Int64 startTicks;
        /// <summary>
        /// Every logged item, superseded ones included; all groups are built from this list.
        /// </summary>
        private List<LogItem> fullItemList;

        /// <summary>
        /// Decides which column layout the groups use; Undetermined is only set when a loaded
        /// results element has no usable context type.
        /// </summary>
        private enum ContextEnum 
        {
            Undetermined,
            NoContexts,
            UnmarkedContexts,
            MarkedContexts
        }

        /// <summary>
        /// A new log is live, timed from now and marked by percentage of questions answered until a
        /// game sets MarkType.
        /// </summary>
        public LogData()
        {
            fullItemList = new List<LogItem>();
            Contexts = new List<LogContext>();

            isDynamic = true;
            ResetClock();
            SessionIndex = 0;

            // default for Word Search and other existing games that don't explicitly set this.
            MarkType = MarkTypeEnum.PercentageOfQuestionsAnswered;
        }

        /// <summary>
        /// Write-only from outside; only MarksToString reads it to format totals, and Refresh reads
        /// it to choose the maximum mark.
        /// </summary>
        public MarkTypeEnum MarkType { private get; set; }

        public Int32 TemplateId { get; set; }
        public Int32 GameId { get; set; }
        public Int32 SessionIndex { get; set; }

        public override String ToString()
        {
            return Title;
        }

        public String Title { get; set; }
        public Func<LogData, Type, Int32?, ContentData> ConvertFunc { get; set; }
        public Func<LogData, Type, IEnumerable<String>> ConvertPickListFunc { get; set; }
        public Func<Type, Type> ConvertTypeFunc { get; set; }

        public CompoundLogItem EventLogItem { get; private set; }
        public List<LogItem> ConvertibleItems { get; private set; }
        public List<CompoundLogItem> ByPlayerItems { get; private set; }
        public List<CompoundLogItem> ByContextItems { get; private set; }
        public List<CompoundLogItem> ByAnswerItems { get; private set; }

        /// <summary>
        /// True only when all four views count as empty; a null view counts as empty.
        /// </summary>
        public Boolean IsEmpty
        {
            get { return IsEventLogItemEmpty && IsByPlayerItemsEmpty && IsByContextItemsEmpty && IsByAnswerItemsEmpty; }
        }
        public Boolean IsConvertable
        {
            get { return ConvertFunc != null && ConvertTypeFunc != null; }
        }
        public Boolean IsEventLogItemEmpty
        {
            // Fewer than three items still counts as empty, so an event log with one or two
            // entries does not make the log non-empty.
            get { return EventLogItem == null || EventLogItem.Items.Count < 3; }
        }
        public Boolean IsByPlayerItemsEmpty
        {
            get { return ByPlayerItems == null || ByPlayerItems.Count == 0; }
        }
        public Boolean IsByContextItemsEmpty
        {
            get { return ByContextItems == null || ByContextItems.Count == 0; }
        }
        public Boolean IsByAnswerItemsEmpty
        {
            get { return ByAnswerItems == null || ByAnswerItems.Count == 0; }
        }

        public List<LogContext> Contexts { get; private set; }

        /// <summary>
        /// The new context's Index is its position in Contexts, which FindContext relies on when
        /// passed an Int32; the description is passed through StripTags before storing.
        /// </summary>
        public LogContext AddContext(String description, ObjectData contextObject = null)
        {
            LogContext context = new LogContext()
                                     {
                Index = Contexts.Count, 
                Description = description.StripTags(), 
                Object = contextObject
                                     };
            Contexts.Add(context);
            return context;
        }

        /// <summary>
        /// Chooses the layout: no contexts at all gives NoContexts; otherwise one item with a
        /// non-null Awards anywhere in the full list, superseded or not, makes every context
        /// marked.
        /// </summary>
        private void UpdateContextType()
        {
            if (Contexts == null || Contexts.Count == 0)
            {
                contextType = ContextEnum.NoContexts;
                return;
            }

            LogItem item = fullItemList.Find(i => i.Awards != null);
            if (item != null)
            {
                contextType = ContextEnum.MarkedContexts;
                return;
            }
            contextType = ContextEnum.UnmarkedContexts;
        }

        /// <summary>
        /// Marks every item logged so far as superseded, so the next Refresh leaves them out of the
        /// player and context groups while the event log still lists them.
        /// </summary>
        public void Supercede()
        {
            foreach (LogItem item in fullItemList)
            {
                item.IsSuperceeded = true;
            }
        }

        public String ReadableDuration
        {
            get
            {
                // DateTime ticks are 100 ns, so dividing by 10000 gives milliseconds, the same
                // unit as startTicks.
                Int64 endTicks = DateTime.Now.Ticks / 10000;
                Int32 totalTicks = (Int32)(endTicks - startTicks);
                // Example: 12345 ms elapsed gives 12 whole seconds and (12345 / 100) % 10 = 3
                // tenths, so the result is "12.3"; tenths are truncated, not rounded.
                Int32 wholeSeconds = totalTicks / 1000;
                String strSeconds = wholeSeconds.ToString();
                Int32 fractionSecond = (totalTicks / 100) % 10;
                String strFraction = fractionSecond.ToString();
                return strSeconds + "." + strFraction;
            }
        }

        public Boolean IsTextConvertable { get; set; }
        public Boolean IsSketchConvertable { get; set; }

        /// <summary>
        /// Use to find an LogContext which has been constructed or supplied.
        /// </summary>
        /// <param name="context">
        /// Can be: Int32 - LogContext Index, LogContext - invarient, ObjectData - the object which was used with AddContext().
        /// </param> 
        /// <returns>LogContext</returns>
        public LogContext FindContext(Object context)
        {
            // Context comparisons elsewhere use reference equality, so the LogContext returned
            // here must be the instance stored in Contexts for Supercede to match items.
            LogContext lc = null;
            if (context is LogContext)
            {
                lc = (LogContext)context;
            }
            else if (context is Int32)
            {
                // Treated as an index into Contexts, which equals the Index given by AddContext;
                // anything outside 0 to Count-1 throws.
                Int32 index = (Int32)context;
                if (index < 0 || index >= Contexts.Count)
                {
                    throw new ArgumentOutOfRangeException();
                }
                lc = Contexts[index];
            }
            else if (context != null)
            {
                // Matches the object passed to AddContext by reference; an object never registered
                // throws ArgumentException rather than returning null.
                lc = Contexts.Find(c => (Object)c.Object == context);
                if (lc == null)
                {
                    throw new ArgumentException();
                }
            }
            else // Could be null.
            {
                // A null argument yields a null context, which in Supercede matches items logged
                // with no context.
                lc = null;
            }
            return lc;
        }

        /// <summary>
        /// Marks only the items whose player and resolved context both match by reference; passing
        /// null for either matches items that have none.
        /// </summary>
        public void Supercede(Player player, Object context)
        {
            LogContext lc = FindContext(context);
            foreach (LogItem item in fullItemList)
            {
                if (item.Player == player && item.Context == lc)
                {
                    item.IsSuperceeded = true;
                }
            }
        }

        /// <summary>
        /// Restarts the session clock; items already added keep their old Ticks, so times are only
        /// comparable within one clock run.
        /// </summary>
        public void ResetClock()
        {
            startTicks = DateTime.Now.Ticks / 10000;
        }

        /// <summary>
        /// Overwrites any Question, names and Ticks already on the item: Question comes from the
        /// context's description, missing player gives empty names, and Ticks is milliseconds since
        /// the last ResetClock.
        /// </summary>
        public void Add(LogItem item)
        {
            Int64 currentTicks = DateTime.Now.Ticks / 10000;
            item.Question = item.Context != null ? item.Context.Description : null;
            item.Surname = item.Player == null ? String.Empty : item.Player.Surname;
            item.Forename = item.Player == null ? String.Empty : item.Player.Forename;
            item.Ticks = (Int32)(currentTicks - startTicks);
            fullItemList.Add(item);
        }

        /// <summary>
        /// Removes every item whose AnswerObject equals the argument; matches are gathered first
        /// because removing from a List while enumerating it with foreach throws.
        /// </summary>
        public void Remove(Object answerObject)
        {
            List<LogItem> logItems = new List<LogItem>();
            foreach (LogItem item in fullItemList)
            {
                if (item.AnswerObject == answerObject)
                {
                    logItems.Add(item);
                }
            }
            foreach (LogItem logItem in logItems)
            {
                fullItemList.Remove(logItem);
            }
        }

        public delegate Boolean LogItemDelegate(LogItem item);

        /// <summary>
        /// Same two-pass removal as above, with the caller's predicate deciding which items go.
        /// </summary>
        public void Remove(LogItemDelegate d)
        {
            List<LogItem> logItems = new List<LogItem>();
            foreach (LogItem item in fullItemList)
            {
                if (d(item))
                {
                    logItems.Add(item);
                }
            }
            foreach (LogItem logItem in logItems)
            {
                fullItemList.Remove(logItem);
            }
        }

        /// <summary>
        /// Each item is removed by List.Remove, which drops only the first occurrence; a null
        /// collection is ignored.
        /// </summary>
        public void Remove(IEnumerable<LogItem> logs)
        {
            if (logs == null)
            {
                return;
            }

            foreach (var item in logs)
            {
                fullItemList.Remove(item);
            }
        }

        /// <summary>
        /// Formats a group total. When no item in the group carried awards the total is a plain
        /// count, so only the number is shown.
        /// </summary>
        private String MarksToString(Int32 marks, Int32 maxMarks, Boolean nullSum)
        {
            if (nullSum)
            {
                return marks.ToString();
            }
            String text = marks.ToString();

            switch (MarkType)
            {
                case MarkTypeEnum.PercentageOfQuestionsAnswered:
                    // Example: 7 marks of 10 gives "7 / 10   (70%)"; integer division truncates,
                    // so 2 of 3 shows 66%, and a maximum of 0 omits the percentage.
                    text += " / " + maxMarks.ToString();
                    
                    if(maxMarks != 0)
                    {
                        Int32 percentage = 100 * marks / maxMarks;
                        text += "   (" + percentage.ToString() + "%)";
                    }
                    break;
                // Raw points have no maximum, so 7 marks become "7 points".
                case MarkTypeEnum.RawPoints:
                    text += " points";
                    break;
                case MarkTypeEnum.PercentageOfTotalQuestions:
                    text += " / " + maxMarks.ToString();
                    
                    if(maxMarks != 0)
                    {
                        Int32 percentage = (100 * marks) / maxMarks;
                        text += "   (" + percentage.ToString() + "%)";
                    }
                    break;
            }

            return text;
        }

        /// <summary>
        /// Builds one group per registered context, in Contexts order, from its non-superseded
        /// items; with no contexts the result is an empty list, and it is null only if Contexts or
        /// the item list is null.
        /// </summary>
        private void RefreshByContext(WordwallGame game)
        {
            if (this.Contexts != null && this.fullItemList != null)
            {
                ByContextItems = new List<CompoundLogItem>();

                foreach (LogContext context in this.Contexts)
                {
                    List<LogItem> logItems = fullItemList.FindAll(i => i != null && i.Context == context && i.IsSuperceeded == false);
                    Int32 marks = 0;
                    Boolean hasNullMarks = true;

                    // An item without awards counts as one mark; any item with awards switches the
                    // group to summed marks, so a mix adds 1 per unmarked item plus the awarded
                    // values.
                    foreach (var item in logItems)
                    {
                        if (item.Awards == null)
                        {
                            ++marks;
                        }
                        else
                        {
                            hasNullMarks = false;
                            marks += item.Awards.Value;
                        }
                    }

                    // calculate max mark based on type
                    Int32 maxMarks = MarkType == MarkTypeEnum.PercentageOfQuestionsAnswered ? logItems.Count : this.playerCount;

                    // Undetermined and NoContexts both fall to the unmarked layout here, since
                    // only MarkedContexts is tested.
                    CompoundLogItem group = new CompoundLogItem()
                    {
                        Description = context.Description,
                        Items = logItems,
                        Widths = this.contextType == ContextEnum.MarkedContexts ? contextWidthMarkedContexts : contextWidthUnmarkedContexts,
                        Headings = this.contextType == ContextEnum.MarkedContexts ? contextHeadingsMarkedContexts : contextHeadingsUnmarkedContexts,
                        Value = MarksToString(marks, maxMarks, hasNullMarks),
                        ColumnLabeller = LabelColumnForContextLog,
                        ExportLogHeadings = exportLogHeadings,
                        ExportLogColumnLabeller = ExportLabelLogColumn,
                        ExportQuestionSummaryHeadings = exportQuestionSummaryHeadings,
                        ExportQuestionSummaryColumnLabeller = ExportLabelQuestionSummaryColumn
                    };
                    this.ByContextItems.Add(group);
                }
            }
            else
            {
                ByContextItems = null;
            }
        }

        /// <summary>
        /// Needs a register and player logging enabled; otherwise ByPlayerItems is set to null
        /// rather than an empty list.
        /// </summary>
        private void RefreshByPlayer(WordwallGame game)
        {
            if (game.Register != null && game.IsPlayerLoggingEnabled && this.fullItemList != null)
            {
                ByPlayerItems = new List<CompoundLogItem>();

                // Holds the register's player list locked while iterating, so other code locking
                // the same list cannot change it mid-loop.
                lock (game.Register.Players)
                    foreach (var player in game.Register.Players)
                    {
                        // Items belong to a player by reference to the Player object, so names
                        // alone never group items together.
                        List<LogItem> logItems = fullItemList.FindAll(i => i != null && i.Player == player && i.IsSuperceeded == false);
                        Int32 marks = 0;
                        Boolean hasNullMarks = true;
                        foreach (var item in logItems)
                        {
                            if (item.Awards == null)
                            {
                                ++marks;
                            }
                            else
                            {
                                marks += item.Awards.Value;
                                hasNullMarks = false;
                            }
                            
                        }

                        // calculate max mark based on type
                        Int32 maxMarks = MarkType == MarkTypeEnum.PercentageOfQuestionsAnswered ? logItems.Count : this.questionCount;

                        var group = new CompoundLogItem()
                        {
                            Description = player.GetFullName(),
                            Forename = player.HasForenameOrSurname() ? player.Forename : player.GetFullName(),
                            Surname = player.Surname,
                            Items = logItems,
                            Value = MarksToString(marks, maxMarks, hasNullMarks),
                            ColumnLabeller = LabelColumnForPlayerLog,
                            ExportLogHeadings = exportLogHeadings,
                            ExportLogColumnLabeller = ExportLabelLogColumn,
                            ExportPlayerSummaryHeadings = exportPlayerSummaryHeadings,
                            ExportPlayerSummaryColumnLabeller = ExportLabelPlayerSummaryColumn
                        };

                        // With Undetermined no case matches and the group keeps no widths or
                        // headings.
                        switch (contextType)
                        {
                            case ContextEnum.NoContexts:
                                group.Widths = playerWidthsNoContexts;
                                group.Headings = playerHeadingsNoContexts;
                                break;
                            case ContextEnum.MarkedContexts:
                                group.Widths = playerWidthsMarkedContexts;
                                group.Headings = playerHeadingsMarkedContexts;
                                break;
                            case ContextEnum.UnmarkedContexts:
                                group.Widths = playerWidthsUnmarkedContexts;
                                group.Headings = playerHeadingsUnmarkedContexts;
                                break;
                        }
                        ByPlayerItems.Add(group);
                    }
            }
            else
            {
                ByPlayerItems = null;
            }
        }

        private void RefreshByAnswer(WordwallGame game)
        {
        }

        /// <summary>
        /// Items is the full list itself, not a copy, so later Add calls show up in
        /// EventLogItem.Items at once while Value keeps the count from this refresh.
        /// </summary>
        private void RefreshEventLog(WordwallGame game)
        {
            if (fullItemList != null)
            {
                var log = fullItemList;
                EventLogItem = new CompoundLogItem()
                {
                    Description = Resources.ResultsEventLog,
                    Items = log,
                    Widths = eventLogWidths,
                    Headings = IsTextConvertable || IsSketchConvertable ? eventLogHeadingsWithIncludeConvert : eventLogHeadingsWithoutIncludeConvert,
                    Value = log.Count.ToString(),
                    ColumnLabeller = LabelColumnForTimeLog,
                    ExportLogHeadings = eventLogHeadingsWithoutIncludeConvert,
                    ExportLogColumnLabeller = LabelColumnForTimeLog
                };
            }
        }

        /// <summary>
        /// Does nothing once the log has been read from XML. The counts and context type are set
        /// first because the builders that follow read them; a null Contexts keeps the previous
        /// question count.
        /// </summary>
        public void Refresh(WordwallGame game)
        {
            if (isDynamic == false)
            {
                return;
            }
            playerCount = game.Register != null ? game.Register.Players.Count : 0;
            if (Contexts != null)
            {
                questionCount = this.Contexts.Count;
            }
            UpdateContextType();
            RefreshEventLog(game);
            RefreshByContext(game);
            RefreshByPlayer(game);
            RefreshByAnswer(game);
            RefreshConvertible();
        }

        /// <summary>
        /// Keeps every non-null, enabled, convertible item, superseded ones included; unlike the
        /// other views this is also rebuilt after Read.
        /// </summary>
        public void RefreshConvertible()
        {
            ConvertibleItems = new List<LogItem>();
            foreach (var item in fullItemList)
            {
                if (item == null || item.IsDisabled || item.IsConvertible == false)
                {
                    continue;
                }
                ConvertibleItems.Add(item);
            }
        }

        /// <summary>
        /// Columns are time, description and the disabled flag; the third column only has a heading
        /// when conversion is shown.
        /// </summary>
        private Object LabelColumnForTimeLog(Int32 column, LogItem item)
        {
            switch (column)
            {
                case 0:     return item.ReadableTicks;
                case 1:     return item.Description;
                case 2:     return item.IsDisabled;
                default:    return String.Empty;
            }
        }
        /// <summary>
        /// Returns the appropriate value for the column of a log item for the given contextType.
        /// </summary>
        /// <param name="column">The column ID.</param>
        /// <param name="item">The log item to retrieve the value from.</param>
        private Object LabelColumnForPlayerLog(Int32 column, LogItem item)
        {
            switch (contextType)
            {
                case ContextEnum.MarkedContexts:
                    switch (column)
                    {
                        case 0: return item.ReadableTicks;
                        case 1: return item.Question;
                        // Returns the sketch object when there is one and the answer text
                        // otherwise, so callers must handle either type.
                        case 2: return item.AnswerSketch == null ? (Object) item.AnswerText : item.AnswerSketch;
                        case 3: return item.Awards == null ? String.Empty : item.Awards.ToString();
                    }
                    break;
                case ContextEnum.UnmarkedContexts:
                    switch (column)
                    {
                        case 0: return item.ReadableTicks;
                        case 1: return item.Question;
                        case 2: return item.AnswerSketch == null ? (Object)item.AnswerText : item.AnswerSketch;
                    }
                    break;
                case ContextEnum.NoContexts:
                    switch (column)
                    {
                        case 0: return item.ReadableTicks;
                        case 1: return item.AnswerSketch == null ? (Object)item.AnswerText : item.AnswerSketch;
                    }
                    break;
            }
            return String.Empty;
        }

        /// <summary>
        /// Column order follows exportLogHeadings: forename, surname, time, question, answer,
        /// marks.
        /// </summary>
        private Object ExportLabelLogColumn(Int32 column, LogItem item)
        {
            switch (column)
            {
                case 0:     return item.Forename;
                case 1:     return item.Surname;
                case 2:     return item.ReadableTicks;
                case 3:     return item.Question;
                case 4:     return item.AnswerSketch == null ? (Object)item.AnswerText : item.AnswerSketch;
                case 5:     return item.ReadableAwards;
                default:    return String.Empty;
            }
        }

        /// <summary>
        /// Returns the appropriate value for the column of a player summary.
        /// </summary>
        /// <param name="column">The column ID.</param>
        /// <param name="item">The compound log item that this column is in.</param>
        private Object ExportLabelPlayerSummaryColumn(Int32 column, CompoundLogItem item)
        {
            switch (column)
            {
                case 0: return item.Forename;
                case 1: return item.Surname;
                case 2: return item.TotalReadableTicks;
                case 3: return item.ReadableAwards;
                case 4: return item.Items.Count.ToString();
                case 5: return item.ReadablePercentageAwards;
            }
            return String.Empty;
        }

        /// <summary>
        /// Returns the appropriate value for the column of a question summary.
        /// </summary>
        /// <param name="column">The column ID.</param>
        /// <param name="item">The compound log item that this column is in.</param>
        private Object ExportLabelQuestionSummaryColumn(Int32 column, CompoundLogItem item)
        {
            switch (column)
            {
                case 0: return item.Description;
                case 1: return item.AverageReadableTicks;
                case 2: return item.ReadableAwards;
                case 3: return item.Items.Count.ToString();
                case 4: return item.ReadablePercentageAwards;
            }
            return String.Empty;
        }

        /// <summary>
        /// Column order follows the context heading arrays; column 4 only has a heading in the
        /// marked layout.
        /// </summary>
        private Object LabelColumnForContextLog(Int32 column, LogItem item)
        {
            switch (column)
            {
                case 0:     return item.ReadableTicks;
                case 1:     return item.Forename;
                case 2:     return item.Surname;
                case 3:     return item.AnswerSketch == null ? (Object) item.AnswerText : item.AnswerSketch;
                case 4:     return item.ReadableAwards;
                default:    return String.Empty;
            }
        }

        /// <summary>
        /// Replaces the item list and group lists, then scans up to 100000 elements until
        /// GoToElement returns null. The results element sets the context type, which the player
        /// and context readers use for their layouts, so it must come before them in the XML.
        /// </summary>
        public void Read(XmlTextReader xml)
        {
            this.fullItemList = new List<LogItem>();
            this.ByPlayerItems = new List<CompoundLogItem>();
            this.ByContextItems = new List<CompoundLogItem>();
            this.ByAnswerItems = new List<CompoundLogItem>();

            for (Int32 loop = 0; loop < 100000; loop++)
            {
                // Each element name found is dispatched to its reader, which consumes that
                // element's children before the loop resumes.
                String element = xml.GoToElement(null, Xml.ResultsElement);
                if (element == null)
                {
                    break;
                }
                if (element == Xml.ResultsElement)
                {
                    ReadResults(xml);
                }
                if (element == Xml.PlayerElement)
                {
                    ReadPlayer(xml);
                }
                if (element == Xml.ContextElement)
                {
                    ReadContext(xml);
                }
                if (element == Xml.AnswerElement)
                {
                    ReadAnswer(xml);
                }
                if (element == Xml.EventElement)
                {
                    ReadEvent(xml);
                }
            }
            // Only the convertible list is rebuilt; the loaded groups keep the values stored in
            // the XML, and clearing isDynamic stops Refresh from replacing them.
            this.RefreshConvertible();
            this.isDynamic = false;
        }

        /// <summary>
        /// Each attribute falls back on its own: a missing or unparsable context type gives
        /// Undetermined, and a missing or bad game or template id gives 0.
        /// </summary>
        private void ReadResults(XmlTextReader xml)
        {
            try
            {
                String contextTypeAttribute = xml.GetAttribute(Xml.ContextTypeAttribute);
                this.contextType = (ContextEnum) Enum.Parse(typeof(ContextEnum), contextTypeAttribute);
            }
            catch (Exception)
            {
                this.contextType = ContextEnum.Undetermined;
            }
            try
            {
                this.GameId = Int32.Parse(xml.GetAttribute(Xml.GameAttribute));
            }
            catch (Exception) //FormatException OverflowException ArgumentNullException
            {
                this.GameId = 0;
            }
            try
            {
                this.TemplateId = Int32.Parse(xml.GetAttribute(Xml.TemplateAttribute));
            }
            catch (Exception)
            {
                this.TemplateId = 0;
            }
        }

        /// <summary>
        /// Rebuilds a player group with its saved description and total; no summary headings are
        /// set, unlike a group built by RefreshByPlayer.
        /// </summary>
        private void ReadPlayer(XmlTextReader xml)
        {
            CompoundLogItem group = new CompoundLogItem()
            {
                Description = xml.GetAttribute(Xml.DescriptionAttribute),
                Items = new List<LogItem>(),
                Value = xml.GetAttribute(Xml.ValueAttribute),
                ColumnLabeller = LabelColumnForPlayerLog,
                ExportLogHeadings = exportLogHeadings,
                ExportLogColumnLabeller = ExportLabelLogColumn
            };

            switch (this.contextType)
            {
                case ContextEnum.NoContexts:
                    group.Widths = playerWidthsNoContexts;
                    group.Headings = playerHeadingsNoContexts;
                    break;
                case ContextEnum.MarkedContexts:
                    group.Widths = playerWidthsMarkedContexts;
                    group.Headings = playerHeadingsMarkedContexts;
                    break;
                case ContextEnum.UnmarkedContexts:
                    group.Widths = playerWidthsUnmarkedContexts;
                    group.Headings = playerHeadingsUnmarkedContexts;
                    break;
            }

            this.ByPlayerItems.Add(group);

            // An empty element has no children, so the scan for log elements is skipped.
            if (xml.IsEmptyElement)
            {
                return;
            }

            lock (group.Items)
                for (Int32 loop = 0; loop < 100000; loop++)
                {
                    String element = xml.GoToElement(null, Xml.PlayerElement);

                    if (element == null)
                    {
                        break;
                    }

                    // Each log item goes into both the full list and this group; elements other
                    // than log elements are passed over.
                    if (element == Xml.LogElement)
                    {
                        LogItem item = this.ReadLogItem(xml);
                        this.fullItemList.Add(item);
                        group.Items.Add(item);
                    }
                }
        }

        /// <summary>
        /// Rebuilds a context group with its saved description and total, using the marked layout
        /// only when the loaded type is MarkedContexts.
        /// </summary>
        private void ReadContext(XmlTextReader xml)
        {
            CompoundLogItem group = new CompoundLogItem()
            {
                Description = xml.GetAttribute(Xml.DescriptionAttribute),
                Value = xml.GetAttribute(Xml.ValueAttribute),
                Items = new List<LogItem>(),
                Widths = this.contextType == ContextEnum.MarkedContexts ? contextWidthMarkedContexts : contextWidthUnmarkedContexts,
                Headings = this.contextType == ContextEnum.MarkedContexts ? contextHeadingsMarkedContexts : contextHeadingsUnmarkedContexts,
                ColumnLabeller = LabelColumnForContextLog,
                ExportLogHeadings = exportLogHeadings,
                ExportLogColumnLabeller = ExportLabelLogColumn
            };
            this.ByContextItems.Add(group);

            if (xml.IsEmptyElement)
            {
                return;
            }

            // The loop ends when GoToElement returns null for this context, or after 100000
            // elements.
            for (Int32 loop = 0; loop < 100000; loop++)
            {
                String element = xml.GoToElement(null, Xml.ContextElement);

                if (element == null)
                {
                    return;
                }

                if (element == Xml.LogElement)
                {
                    LogItem item = this.ReadLogItem(xml);
                    this.fullItemList.Add(item);
                    group.Items.Add(item);
                }
            }
        }

        private void ReadAnswer(XmlTextReader xml)
        {
        }

        /// <summary>
        /// Replaces any earlier event log with a new group whose Items list is separate from the
        /// full list, unlike the one built by RefreshEventLog.
        /// </summary>
        private void ReadEvent(XmlTextReader xml)
        {
            EventLogItem = new CompoundLogItem()
            {
                Description = xml.GetAttribute(Xml.DescriptionAttribute),
                Value = xml.GetAttribute(Xml.ValueAttribute),
                Items = new List<LogItem>(),
                Widths = eventLogWidths,
                Headings = eventLogHeadingsWithoutIncludeConvert,
                ColumnLabeller = LabelColumnForTimeLog,
                ExportLogHeadings = eventLogHeadingsWithoutIncludeConvert,
                ExportLogColumnLabeller = LabelColumnForTimeLog
            };

            if (xml.IsEmptyElement)
            {
                return;
            }

            for (Int32 loop = 0; loop < 100000; loop++)
            {
                String element = xml.GoToElement(null, Xml.EventElement);
                if (element == null)
                {
                    break;
                }
                if (element == Xml.LogElement)
                {
                    LogItem item = this.ReadLogItem(xml);
                    this.fullItemList.Add(item);
                    EventLogItem.Items.Add(item);
                }
            }
            // Reading an event element also marks the log as loaded, so Refresh leaves it alone.
            this.isDynamic = false;
        }

        /// <summary>
        /// Ticks is required: Int32.Parse throws on a missing or non-numeric value and the whole
        /// read fails. The answer text is restored into AnswerObject, since Write saves AnswerText
        /// under the answer attribute.
        /// </summary>
        private LogItem ReadLogItem(XmlTextReader xml)
        {
            LogItem item = new LogItem();
            String attribute;

            attribute = xml.GetAttribute(Xml.TicksAttribute);
            item.Ticks = Int32.Parse(attribute);

            item.Forename = xml.GetAttribute(Xml.ForenameAttribute);
            item.Surname = xml.GetAttribute(Xml.SurnameAttribute);
            item.Question = xml.GetAttribute(Xml.QuestionAttribute);
            item.AnswerObject = xml.GetAttribute(Xml.AnswerAttribute);
            try
            {
                // A missing or bad chip id becomes 0, the value Write leaves out.
                item.ChipId = Int32.Parse(xml.GetAttribute(Xml.ChipAttribute));
            }
            catch (Exception)
            {
                item.ChipId = 0;
            }
            attribute = xml.GetAttribute(Xml.MarksAttribute);
            // A missing or blank marks attribute restores as null awards, matching Write, which
            // omits marks when Awards has no value; any other non-numeric text throws.
            item.Awards = String.IsNullOrWhiteSpace(attribute) ? (Int32?)null : Int32.Parse(attribute);
            item.Description = xml.GetAttribute(Xml.DescriptionAttribute);

            return item;
        }

        /// <summary>
        /// Writes the results element with context type and ids, then player groups, context
        /// groups, answer groups and the event log in that order.
        /// </summary>
        public void Write(XmlTextWriter xml)
        {
            xml.WriteStartElement(Xml.ResultsElement);
            xml.WriteAttributeString(Xml.ContextTypeAttribute, this.contextType.ToString());
            xml.WriteAttributeString(Xml.TemplateAttribute, this.TemplateId.ToString());
            xml.WriteAttributeString(Xml.GameAttribute, this.GameId.ToString());
            if (this.ByPlayerItems != null)
            {
                foreach (CompoundLogItem group in this.ByPlayerItems)
                {
                    xml.WriteStartElement(Xml.PlayerElement);
                    xml.WriteAttributeString(Xml.DescriptionAttribute, group.Description);
                    xml.WriteAttributeString(Xml.ValueAttribute, group.Value);
                    // An item in both a player and a context group is written once under each, and
                    // Read creates a separate LogItem for each copy.
                    WriteGroup(xml, group);
                    xml.WriteEndElement();
                }
            }
            if (this.ByContextItems != null)
            {
                foreach (CompoundLogItem group in this.ByContextItems)
                {
                    xml.WriteStartElement(Xml.ContextElement);
                    xml.WriteAttributeString(Xml.DescriptionAttribute, group.Description);
                    xml.WriteAttributeString(Xml.ValueAttribute, group.Value);
                    WriteGroup(xml, group);
                    xml.WriteEndElement();
                }
            }
            if (this.ByAnswerItems != null)
            {
                foreach (CompoundLogItem group in this.ByAnswerItems)
                {
                    xml.WriteStartElement(Xml.AnswerElement);
                    xml.WriteAttributeString(Xml.DescriptionAttribute, group.Description);
                    xml.WriteAttributeString(Xml.ValueAttribute, group.Value);
                    WriteGroup(xml, group);
                    xml.WriteEndElement();
                }
            }
            if (this.EventLogItem != null)
            {
                // The event element gets no value attribute, so after Read its Value is whatever
                // GetAttribute returns for a missing attribute.
                xml.WriteStartElement(Xml.EventElement);
                xml.WriteAttributeString(Xml.DescriptionAttribute, this.EventLogItem.Description);
                WriteGroup(xml, EventLogItem);
                xml.WriteEndElement();
            }
            xml.WriteEndElement();
        }

        /// <summary>
        /// Optional fields are only written when set, so Read's defaults of null, null awards and 0
        /// chip id restore them.
        /// </summary>
        private void WriteGroup(XmlTextWriter xml, CompoundLogItem group)
        {
            foreach (LogItem item in group.Items)
            {
                xml.WriteStartElement(Xml.LogElement);
                xml.WriteAttributeString(Xml.TicksAttribute, item.Ticks.ToString());
                if (item.AnswerText != null)
                {
                    xml.WriteAttributeString(Xml.AnswerAttribute, item.AnswerText);
                }
                if (item.Question != null)
                {
                    xml.WriteAttributeString(Xml.QuestionAttribute, item.Question);
                }
                if (item.Awards.HasValue)
                {
                    xml.WriteAttributeString(Xml.MarksAttribute, item.Awards.ToString());
                }
                if (item.Forename != null)
                {
                    xml.WriteAttributeString(Xml.ForenameAttribute, item.Forename);
                }
                if (item.Surname != null)
                {
                    xml.WriteAttributeString(Xml.SurnameAttribute, item.Surname);
                }
                // Descriptions flagged as constructed are not saved.
                if (item.Description != null && item.IsDescriptionConstructed == false)
                {
                    xml.WriteAttributeString(Xml.DescriptionAttribute, item.Description);
                }
                if (item.ChipId != 0)
                {
                    xml.WriteAttributeString(Xml.ChipAttribute, item.ChipId.ToString());
                }
                xml.WriteEndElement();
            }
        }
    }
}
