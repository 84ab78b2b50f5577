/*
 * Keeps a game's activity log and turns it into leaderboard, review and graph data. Initialize
 * either continues an old LogData or builds a fresh one, running the subclass's Setup only in the
 * fresh case; lifecycle calls then append entries to that log. The review builders each collect
 * tagged OptionValue fields and merge them through AddToReviewData into a shared list keyed by
 * player id, where id 0 holds game-wide fields. The mark scheme and choice sets that subclasses
 * store with SetMarks and SetChoices are read back by GetMarks, GetChoice and GetChoiceCount,
 * which return null or 0 rather than throwing on out-of-range indices.
 */
using System;
using System.Collections.Generic;
using MILATOR.Response.Core;
using MILATOR.Response.Webgame.Game;
using MILATOR.Wordwall.Core.Behaviours.Log.Data;
using MILATOR.Wordwall.Core.Behaviours.SharedObjects.Response;
using MILATOR.Wordwall.Core.Behaviours.SharedObjects.Response.Poll;
using MILATOR.Wordwall.Core.ContentDatas;
using MILATOR.Wordwall.Core.ObjectDatas;
using MILATOR.Wordwall.Core.View;
using MILATOR.Wordwall.Localization;
using MILATOR.Webgames.Shared;

namespace MILATOR.Wordwall.Core.Behaviours.Log
{
    abstract class LogBehaviour : SilentBehaviour, ILogBehaviour
    {

        #region log

        /// <summary>
        /// Set to false when Initialize builds a fresh log and to true by End; continuing an old
        /// log leaves it unchanged.
        /// </summary>
        protected bool hasEnded;

        /// <summary>
        /// Runs only on the fresh-log path of Initialize, after the conversion functions are
        /// attached and before the start entry is logged; it does not run when an old log is
        /// continued.
        /// </summary>
        protected abstract void Setup();

        /// <summary>
        /// Initialize reuses an old log only when this is ContinueOldLog and an old log was
        /// actually passed.
        /// </summary>
        protected abstract PostHardRestartEnum InitializeMode { get ; }

        public LogData LogData { get; private set; }

        /// <summary>
        /// With a null oldLog the fresh path is taken whatever InitializeMode says. A continued log
        /// keeps its existing entries and converter functions as they were.
        /// </summary>
        public void Initialize(LogData oldLog)
        {
            if (oldLog != null && InitializeMode == PostHardRestartEnum.ContinueOldLog)
            {
                LogData = oldLog;
                // Restart is virtual, so a subclass override runs here with LogData already
                // pointing at the continued log.
                Restart();
            }
            else
            {
                LogData = new LogData();
                // The three converter getters return null unless a subclass overrides them, so a
                // fresh log may carry null converters.
                LogData.ConvertFunc = GetLogConvertFunc();
                LogData.ConvertPickListFunc = GetLogPickListFunc();
                LogData.ConvertTypeFunc = GetLogTypeFunc();
                Setup();
                // The start entry is added only after Setup has run.
                LogData.Add(new LogItem(Resources.GameLogStart));
                hasEnded = false;
            }
        }

        public virtual void TimerExpired()
        {
            LogData.Add(new LogItem(Resources.GameLogTimerExpired));
        }

        public virtual void Restart()
        {
            LogData.Add(new LogItem(Resources.GameLogRestart));
        }

        public virtual void Supercede()
        {
            // Delegates entirely to LogData; no entry is added here.
            LogData.Supercede();
        }

        public virtual void End()
        {
            LogData.Add(new LogItem(Resources.GameLogEnd));
            hasEnded = true;
        }
        #endregion log

        #region leaderboard-results-generic

        /// <summary>
        /// Base version throws, so any subclass whose leaderboard goes through
        /// GetLeaderboardResults with a register present must override this.
        /// </summary>
        protected virtual Tuple<int, int> GetCorrectAndIncorrect(Player player)
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// Walks objs in order and uses each one's position as the question index into the mark
        /// scheme, with the player's answer as the choice. Marks of 0 add one to incorrect,
        /// positive marks add their value to correct, so correct is a marks total rather than a
        /// count. Unanswered objects and answers without defined marks count toward neither.
        /// Example: scheme {{0,2},{1,0}} with answer 1 on both objects gives GetMarks(1,0)=2 and
        /// GetMarks(1,1)=0, so the result is (2,1).
        /// </summary>
        protected Tuple<int, int> GetCorrectAndIncorrect(Player player, IEnumerable<ObjectData> objs, MatchedResults results)
        {
            int correct = 0;
            int incorrect = 0;
            int count = 0;
            foreach (var obj in objs)
            {
                int? answer = results.GetAnswer(player, obj);
                if (answer != null)
                {
                    int? marks = GetMarks(answer.Value, count);
                    if (marks.HasValue && marks.Value == 0)
                    {
                        incorrect += 1;
                    }
                    if (marks.HasValue && marks.Value > 0)
                    {
                        correct += marks.Value;
                    }
                }
                // Advances for unanswered objects too, keeping the index aligned with each
                // object's position in objs.
                count += 1;
            }
            return new Tuple<int, int>(correct, incorrect);
        }
        #endregion leaderboard-results-generic

        #region leaderboard-results

        /// <summary>
        /// Returns null when there is no register. Otherwise produces one row per registered player
        /// with correct and incorrect as the two displayed columns.
        /// </summary>
        public virtual LeaderboardResults GetLeaderboardResults()
        {
            if (Game.Register == null)
            {
                return null;
            }
            var leaderboardResults = new LeaderboardResults();
            leaderboardResults.Headings = new[] { Resources.GameLogCorrect, Resources.GameLogIncorrect };
            leaderboardResults.PlayerResults = new List<LeaderboardResult>();
            // Holds the Players lock for the whole enumeration.
            lock (Game.Register.Players)
            {
                foreach (var player in Game.Register.Players)
                {
                    // Calls the per-player overload, which throws in this base class unless a
                    // subclass overrides it.
                    var tuple = GetCorrectAndIncorrect(player);
                    var result = new LeaderboardResult
                    {
                        Player = player,
                        Name = PlayerHelper.GetFullName(player),
                        Id = player.ChipId,
                        Result1 = (tuple.Item1).ToString(),
                        Result2 = (tuple.Item2).ToString(),
                        PrimaryRank = tuple.Item1,
                        SecondaryRank = -tuple.Item2
                    };
                    // The sort keys are the correct total and the negated incorrect count, so a
                    // larger secondary key means fewer wrong answers: (5,1) gives -1, which is
                    // above (5,3) giving -3.
                    leaderboardResults.PlayerResults.Add(result);
                }
            }
            return leaderboardResults;
        }

        /// <summary>
        /// False unless overridden.
        /// </summary>
        public virtual bool HasLeaderboardResults { get { return false; } }
        #endregion leaderboard-results

        #region webgame-review

        /// <summary>
        /// Base returns null, meaning no review data.
        /// </summary>
        public virtual List<PlayerOptionValue> GetWebgameReview()
        {
            return null;
        }

        #region leaderboard-reviews

        /// <summary>
        /// Acts only if an entry for player id 0 is already present. It then makes one GUID in "N"
        /// format (32 hex digits, no hyphens) and adds it as a "shared" field to every entry
        /// lacking one, so all entries touched by one call carry the same value. Entries that
        /// already have a "shared" field keep it.
        /// </summary>
        protected void LinkSharedReviewData(List<PlayerOptionValue> data)
        {
            if (data.Find(p => p.PlayerId == 0) != null)
            {
                var guid = Guid.NewGuid().ToString("N");
                foreach (var pov in data)
                {
                    var fields = new List<OptionValue>(pov.Data);
                    if (fields.Find(p => p.Tag == "shared") == null)
                    {
                        fields.Add(new OptionValue { Tag = "shared", Value = guid });
                        pov.Data = fields.ToArray();
                    }
                }
            }
        }

        /// <summary>
        /// Merges into the first entry for this player whose Data is non-null: the new fields come
        /// first and the existing ones are appended after them. fieldsToAdd itself is extended in
        /// the process. If no such entry exists, a new one is added. Duplicate tags are not
        /// checked, so calling a builder twice repeats its fields.
        /// </summary>
        void AddToReviewData(int player, List<PlayerOptionValue> data, List<OptionValue> fieldsToAdd)
        {
            var pov = data.Find(p => p.PlayerId == player && p.Data != null);
            if (pov != null)
            {
                fieldsToAdd.AddRange(pov.Data);
                pov.Data = fieldsToAdd.ToArray();
            }
            else
            {
                data.Add(new PlayerOptionValue { PlayerId = player, Data = fieldsToAdd.ToArray() });
            }
        }

        /// <summary>
        /// Produces context0 to contextN-1 holding each context's description, plus a "contexts"
        /// count. Example: three contexts give context0, context1, context2 and contexts="3".
        /// </summary>
        protected void AddQuestionsToReviewData(List<PlayerOptionValue> data)
        {
            var fields = new List<OptionValue>();
            int questionIndex = 0;
            foreach (var context in LogData.Contexts)
            {
                var log = LogData.ByContextItems[questionIndex];
                fields.Add(new OptionValue { Tag = "context" + questionIndex, Value = context.Description });
                questionIndex += 1;
            }
            fields.Add(new OptionValue { Tag = "contexts", Value = LogData.Contexts.Count.ToString() });
            AddToReviewData(0, data, fields);
        }

        /// <summary>
        /// For questions that each have their own choice list, emits choiceQ_C with the label and
        /// totalQ_C with how many items in that context's log have AnswerIndex C. Example: if four
        /// items for question 1 picked choice 2, the fields are choice1_2 (label) and total1_2="4".
        /// </summary>
        protected void AddDifferentChoicesToReviewData(List<PlayerOptionValue> data)
        {
            var fields = new List<OptionValue>();
            int questionIndex = 0;
            foreach (var context in LogData.Contexts)
            {
                var log = LogData.ByContextItems[questionIndex];
                int choiceCount = GetChoiceCount(questionIndex);
                for (int choice = 0; choice < choiceCount; choice++)
                {
                    var field1 = new OptionValue { Tag = "choice" + questionIndex + "_" + choice, Value = GetChoice(choice, questionIndex) };
                    fields.Add(field1);
                    int total = 0;
                    foreach (var item in log.Items)
                    {
                        if (item.AnswerIndex == choice)
                        {
                            total += 1;
                        }
                    }
                    var field2 = new OptionValue { Tag = "total" + questionIndex + "_" + choice, Value = total.ToString() };
                    fields.Add(field2);
                }
                questionIndex += 1;
            }
            AddToReviewData(0, data, fields);
        }

        /// <summary>
        /// For a single choice list shared by every question, the labels and count are read once
        /// from index 0 and written as choiceC without a question number. Per-question totals still
        /// use totalQ_C, counted the same way as in AddDifferentChoicesToReviewData.
        /// </summary>
        protected void AddSameChoicesToReviewData(List<PlayerOptionValue> data)
        {
            var fields = new List<OptionValue>();
            int choiceCount = GetChoiceCount(0);
            for (int choice = 0; choice < choiceCount; choice++)
            {
                var field = new OptionValue { Tag = "choice" + choice, Value = GetChoice(choice, 0) };
                fields.Add(field);
            }
            int questionIndex = 0;
            foreach (var context in LogData.Contexts)
            {
                var log = LogData.ByContextItems[questionIndex];
                for (int choice = 0; choice < choiceCount; choice++)
                {
                    int total = 0;
                    foreach (var item in log.Items)
                    {
                        if (item.AnswerIndex == choice)
                        {
                            total += 1;
                        }
                    }
                    var field = new OptionValue { Tag = "total" + questionIndex + "_" + choice, Value = total.ToString() };
                    fields.Add(field);
                }
                questionIndex += 1;
            }
            AddToReviewData(0, data, fields);
        }

        /// <summary>
        /// Emits markQ_C for every choice with defined marks. It also builds correctQ by joining,
        /// with " / ", the labels of all choices scoring above zero. Example: labels A, B, C with
        /// marks 0, 1, 1 give mark fields 0, 1, 1 and correct "B / C". No correct field is written
        /// when no choice scores above zero.
        /// </summary>
        protected void AddMarkingToReviewData(List<PlayerOptionValue> data)
        {
            var fields = new List<OptionValue>();
            var questionIndex = 0;
            foreach (var context in LogData.Contexts)
            {
                var log = LogData.ByContextItems[questionIndex];
                string correct = null;
                int choiceCount = GetChoiceCount(questionIndex);
                for (int choice = 0; choice < choiceCount; choice++)
                {
                    var marks = GetMarks(choice, questionIndex);
                    if (marks != null)
                    {
                        var field = new OptionValue { Tag = "mark" + questionIndex + "_" + choice, Value = marks.ToString() };
                        fields.Add(field);
                        if (marks > 0)
                        {
                            if (correct == null)
                            {
                                correct = GetChoice(choice, questionIndex);
                            }
                            else
                            {
                                correct += " / " + GetChoice(choice, questionIndex);
                            }
                        }
                    }
                }
                if (correct != null)
                {
                    var field = new OptionValue { Tag = "correct" + questionIndex, Value = correct };
                    fields.Add(field);
                }
                questionIndex += 1;
            }
            AddToReviewData(0, data, fields);
        }

        /// <summary>
        /// Game-wide summary: readable duration, webgame player count, game name, and allsubmits,
        /// which counts event-log items that have a player attached.
        /// </summary>
        protected void AddBasicStatsToReviewData(List<PlayerOptionValue> data)
        {
            var fields = new List<OptionValue>();
            fields.Add(new OptionValue { Tag = "duration", Value = LogData.ReadableDuration });
            fields.Add(new OptionValue { Tag = "players", Value = Game.Register.WebgamePlayers.Count.ToString() });
            fields.Add(new OptionValue { Tag = "game", Value = Game.ReadableName });
            int submits = 0;
            foreach (var item in LogData.EventLogItem.Items)
            {
                if (item.Player != null)
                {
                    submits += 1;
                }
            }
            fields.Add(new OptionValue { Tag = "allsubmits", Value = submits.ToString() });
            AddToReviewData(0, data, fields);
        }

        /// <summary>
        /// First works out the maximum attainable award. Without a mark scheme this is one per
        /// context. With a scheme it is the sum, over questions that have choices, of the highest
        /// marks among their choices, with a floor of 0. Example: two questions whose best choices
        /// score 2 and 1 give working 3, so the award histogram has slots 0 to 3.
        /// </summary>
        protected void AddMarkingStatsToReviewData(List<PlayerOptionValue> data, IMarkedResults results)
        {
            var globalFields = new List<OptionValue>();
            int working = 0;
            int questionIndex = 0;
            if (!HasMarkScheme)
            {
                working = LogData.Contexts.Count;
            }
            else
            {
                foreach (var context in LogData.Contexts)
                {
                    var log = LogData.ByContextItems[questionIndex];
                    int choiceCount = GetChoiceCount(questionIndex);
                    if (choiceCount > 0)
                    {
                        int max = 0;
                        for (int choice = 0; choice < choiceCount; choice++)
                        {
                            int? marks = GetMarks(choice, questionIndex);
                            if (marks != null && marks > max)
                            {
                                max = marks.Value;
                            }
                        }
                        working += max;
                    }
                    questionIndex += 1;
                }
            }
            int playerIndex = 0;
            int best = 0;
            int playerCount = Game.Register.WebgamePlayers.Count;
            int total = 0;
            int[] awardCounts = null;
            // The histogram exists only when a positive maximum is known; otherwise no awardsK
            // fields are written.
            if (working > 0)
            {
                awardCounts = new int[working + 1];
            }
            lock (Game.Register.Players)
            {
                foreach (var player in Game.Register.WebgamePlayers)
                {
                    var fields = new List<OptionValue>();
                    int award;
                    // With marked results, a player's rank is 1 plus the number of webgame players
                    // with more correct answers, or equal correct and fewer incorrect, so tied
                    // players share a rank. Example: (4,1), (4,1), (3,0) gives ranks 1, 1 and 3.
                    // The award here is the correct total.
                    if (results != null)
                    {
                        int myCorrect = results.GetCorrect(player);
                        int myIncorrect = results.GetIncorrect(player);
                        fields.Add(new OptionValue { Tag = "mycorrect", Value = myCorrect.ToString() });
                        fields.Add(new OptionValue { Tag = "myincorrect", Value = myIncorrect.ToString() });
                        int myRank = 1;
                        lock (Game.Register.Players)
                        {
                            foreach (var other in Game.Register.WebgamePlayers)
                            {
                                int otherCorrect = results.GetCorrect(other);
                                int otherIncorrect = results.GetIncorrect(other);
                                if (otherCorrect > myCorrect || (otherCorrect == myCorrect && otherIncorrect < myIncorrect))
                                {
                                    myRank += 1;
                                }
                            }
                        }
                        fields.Add(new OptionValue { Tag = "myrank", Value = myRank.ToString() });
                        award = myCorrect;
                    }
                    else
                    {
                        award = 0;
                        // Without marked results, the award is the sum of Awards on the first item
                        // found per context in this player's log. The player's log is taken by
                        // position, so ByPlayerItems must be in the same order as WebgamePlayers.
                        var log = LogData.ByPlayerItems[playerIndex];
                        for (int contextIndex = 0; contextIndex < LogData.Contexts.Count; contextIndex += 1)
                        {
                            var context = LogData.Contexts[contextIndex];
                            var item = log.Items.Find(p => p.Context == context);
                            if (item != null && item.Awards != null)
                            {
                                award += item.Awards.Value;
                            }
                        }
                        fields.Add(new OptionValue { Tag = "myawards", Value = award.ToString() });
                    }
                    if (award > best)
                    {
                        best = award;
                    }
                    total += award;
                    if (awardCounts != null)
                    {
                        awardCounts[award] += 1;
                    }
                    // Each player's fields are stored under their chip id.
                    AddToReviewData(player.ChipId, data, fields);
                    playerIndex += 1;
                }
                // The mean is over all webgame players and formatted to one decimal: a total of 7
                // over 3 players gives "2.3".
                double mean = (double)total / playerCount;
                globalFields.Add(new OptionValue { Tag = "meanawards", Value = string.Format("{0:F1}", mean) });
                globalFields.Add(new OptionValue { Tag = "bestawards", Value = best.ToString() });
                if (awardCounts != null)
                {
                    // Writes awards0 to awardsN, where N is the maximum attainable award, each
                    // holding how many players reached exactly that award.
                    for (int award = 0; award < awardCounts.Length; award++)
                    {
                        globalFields.Add(new OptionValue { Tag = "awards" + award, Value = awardCounts[award].ToString() });
                    }
                }
                // Game-wide fields are merged under id 0 after every player's own entry.
                AddToReviewData(0, data, globalFields);
            }
        }

        /// <summary>
        /// For one answer per question, only the player's latest item for each context is reported,
        /// found with FindLast. Fields are answerQ, selectQ, ticksQ and awardQ, each gated by its
        /// flag. An AnswerIndex of -1, blank answer text, zero ticks or null awards each suppress
        /// that field. Player logs are matched to WebgamePlayers by position.
        /// </summary>
        protected void AddSubmitsFromQuestionSeriesToReviewData(List<PlayerOptionValue> data, bool addIndices, bool addLabels, bool addTiming, bool addMarking)
        {
            int playerIndex = 0;
            lock (Game.Register.Players)
            {
                foreach (var player in Game.Register.WebgamePlayers)
                {
                    var playerLog = LogData.ByPlayerItems[playerIndex];
                    var fields = new List<OptionValue>();
                    for (int questionIndex = 0; questionIndex < LogData.Contexts.Count; questionIndex += 1)
                    {
                        var context = LogData.Contexts[questionIndex];
                        var questionText = questionIndex.ToString();
                        var fieldAnswerText = "answer" + questionText;
                        var fieldAnswerIndex = "select" + questionText;
                        var fieldTimeTaken = "ticks" + questionText;
                        var fieldAward = "award" + questionText;
                        var item = playerLog.Items.FindLast(i => i.Context == context);
                        if (item != null)
                        {
                            if (addIndices && item.AnswerIndex != -1)
                            {
                                fields.Add(new OptionValue { Tag = fieldAnswerIndex, Value = item.AnswerIndex.ToString() });
                            }
                            if (addLabels && !string.IsNullOrWhiteSpace(item.AnswerText))
                            {
                                fields.Add(new OptionValue { Tag = fieldAnswerText, Value = item.AnswerText });
                            }
                            if (addTiming && item.Ticks != 0)
                            {
                                fields.Add(new OptionValue { Tag = fieldTimeTaken, Value = item.ReadableTicks });
                            }
                            if (addMarking)
                            {
                                if (item.Awards != null)
                                {
                                    fields.Add(new OptionValue { Tag = fieldAward, Value = item.ReadableAwards });
                                }
                            }
                        }
                    }
                    AddToReviewData(player.ChipId, data, fields);
                    playerIndex += 1;
                }
            }
        }

        /// <summary>
        /// For several submissions per context, every item in the player's log is first stamped
        /// with its overall position in SubmitIndex, which changes the log items themselves. Then
        /// each context's items get suffix Q_I, and orderQ_I is always written with that overall
        /// position. Example: with contexts [A, B] and a log of B, A, B, the fields are order0_0=1,
        /// order1_0=0 and order1_1=2.
        /// </summary>
        protected void AddSubmitsFromCategorizedSeriesToReviewData(List<PlayerOptionValue> data, bool addIndices, bool addLabels, bool addTiming, bool addMarking)
        {
            int playerIndex = 0;
            lock (Game.Register.Players)
            {
                foreach (var player in Game.Register.WebgamePlayers)
                {
                    var playerLog = LogData.ByPlayerItems[playerIndex];
                    var fields = new List<OptionValue>();
                    int submitIndex = 0;
                    foreach (var logItem in playerLog.Items)
                    {
                        logItem.SubmitIndex = submitIndex++;
                    }
                    for (int questionIndex = 0; questionIndex < LogData.Contexts.Count; questionIndex += 1)
                    {
                        var context = LogData.Contexts[questionIndex];
                        var items = playerLog.Items.FindAll(k => k.Context == context);
                        int itemInContextIndex = 0;
                        foreach (var logItem in items)
                        {
                            var fieldSuffix = questionIndex + "_" + itemInContextIndex;
                            var fieldAnswerText = "answer" + fieldSuffix;
                            var fieldAnswerIndex = "select" + fieldSuffix;
                            var fieldTimeTaken = "ticks" + fieldSuffix;
                            var fieldAward = "award" + fieldSuffix;
                            var fieldOrder = "order" + fieldSuffix;
                            fields.Add(new OptionValue { Tag = fieldOrder, Value = logItem.SubmitIndex.ToString() });
                            if (addIndices && logItem.AnswerIndex != -1)
                            {
                                fields.Add(new OptionValue { Tag = fieldAnswerIndex, Value = logItem.AnswerIndex.ToString() });
                            }
                            if (addLabels && !string.IsNullOrWhiteSpace(logItem.AnswerText))
                            {
                                fields.Add(new OptionValue { Tag = fieldAnswerText, Value = logItem.AnswerText });
                            }
                            if (addTiming && logItem.Ticks != 0)
                            {
                                fields.Add(new OptionValue { Tag = fieldTimeTaken, Value = logItem.ReadableTicks });
                            }
                            if (addMarking)
                            {
                                if (logItem.Awards != null)
                                {
                                    fields.Add(new OptionValue { Tag = fieldAward, Value = logItem.ReadableAwards });
                                }
                            }
                            itemInContextIndex += 1;
                        }
                    }
                    AddToReviewData(player.ChipId, data, fields);
                    playerIndex += 1;
                }
            }
        }

        /// <summary>
        /// Reports every item in the player's log, numbered by position alone with no question
        /// number (answerI, selectI, ticksI, awardI), under the same per-field gates as the other
        /// submit builders.
        /// </summary>
        protected void AddSubmitsFromSingleQuestionToReviewData(List<PlayerOptionValue> data, bool addIndices, bool addLabels, bool addTiming, bool addMarking)
        {
            int playerIndex = 0;
            lock (Game.Register.Players)
            {
                foreach (var player in Game.Register.WebgamePlayers)
                {
                    var log = LogData.ByPlayerItems[playerIndex];
                    var fields = new List<OptionValue>();
                    int itemIndex = 0;
                    foreach (var item in log.Items)
                    {
                        var itemText = itemIndex.ToString();
                        var fieldAnswerText = "answer" + itemText;
                        var fieldAnswerIndex = "select" + itemText;
                        var fieldTimeTaken = "ticks" + itemText;
                        var fieldAward = "award" + itemText;
                        if (addIndices && item.AnswerIndex != -1)
                        {
                            fields.Add(new OptionValue { Tag = fieldAnswerIndex, Value = item.AnswerIndex.ToString() });
                        }
                        if (addLabels && !string.IsNullOrWhiteSpace(item.AnswerText))
                        {
                            fields.Add(new OptionValue { Tag = fieldAnswerText, Value = item.AnswerText });
                        }
                        if (addTiming && item.Ticks != 0)
                        {
                            fields.Add(new OptionValue { Tag = fieldTimeTaken, Value = item.ReadableTicks });
                        }
                        if (addMarking)
                        {
                            if (item.Awards != null)
                            {
                                fields.Add(new OptionValue { Tag = fieldAward, Value = item.ReadableAwards });
                            }
                        }
                        itemIndex += 1;
                    }
                    AddToReviewData(player.ChipId, data, fields);
                    playerIndex += 1;
                }
            }
        }

        /// <summary>
        /// The rank is the item's position in that context's log, counting from 1, so it follows
        /// the order items were logged. Items without a player still use up a rank number, so the
        /// written ranks can skip values. Each ranked item gets nrankC_R with the player's full
        /// name and trankC_R with the readable time.
        /// </summary>
        protected void AddTimeRankingsToReviewData(List<PlayerOptionValue> data)
        {
            var fields = new List<OptionValue>();
            int contextIndex = 0;
            foreach (var context in LogData.Contexts)
            {
                var log = LogData.ByContextItems[contextIndex];
                int rank = 1;
                foreach (var item in log.Items)
                {
                    if (item.Player != null)
                    {
                        fields.Add(new OptionValue { Tag = "nrank" + contextIndex + "_" + rank, Value = PlayerHelper.GetFullName(item.Player) });
                        fields.Add(new OptionValue { Tag = "trank" + contextIndex + "_" + rank, Value = item.ReadableTicks });
                    }
                    rank += 1;
                }
                contextIndex += 1;
            }
            AddToReviewData(0, data, fields);
        }

        #endregion leaderboard-reviews
        #endregion webgame-review

        #region marked

        /// <summary>
        /// True once SetMarks has stored a non-null scheme; AddMarkingStatsToReviewData uses it to
        /// choose how the maximum award is computed.
        /// </summary>
        protected bool HasMarkScheme { get { return markScheme != null; } }

        /// <summary>
        /// Indexed as [question][choice] to give the marks for that choice; a null row means that
        /// question has no marks.
        /// </summary>
        int[][] markScheme;

        protected void SetMarks(int[][] markScheme)
        {
            this.markScheme = markScheme;
        }

        /// <summary>
        /// Returns null when there is no scheme, the question index is out of range, its row is
        /// null, or the answer is out of range; otherwise it returns the stored value, which may be
        /// 0. Example: with {{0,1}}, GetMarks(1,0)=1 and GetMarks(2,0)=null.
        /// </summary>
        protected int? GetMarks(int answer, int questionOrContext)
        {
            if (markScheme == null)
            {
                return null;
            }
            if (questionOrContext < 0 || questionOrContext >= markScheme.Length)
            {
                return null;
            }
            var array = markScheme[questionOrContext];
            if (array == null || answer < 0 || answer >= array.Length)
            {
                return null;
            }
            return array[answer];
        }

        #endregion marked
        #region choices

        /// <summary>
        /// When both fields are set, choiceSet wins, because GetChoiceCount and GetChoice check it
        /// first. Each SetChoices overload sets only its own field.
        /// </summary>
        string[] choiceSet;
        string[][] seriesOfChoiceSets;

        protected void SetChoices(string[] choiceSet)
        {
            this.choiceSet = choiceSet;
        }

        protected void SetChoices(string[][] seriesOfChoiceSets)
        {
            this.seriesOfChoiceSets = seriesOfChoiceSets;
        }

        /// <summary>
        /// A single choice set gives its length for any context. A series gives the length of that
        /// context's row, or 0 when the context is out of range. No choices at all gives 0.
        /// </summary>
        protected int GetChoiceCount(int context)
        {
            if (choiceSet != null)
            {
                return choiceSet.Length;
            }
            if (seriesOfChoiceSets != null)
            {
                if (context < 0 || context >= seriesOfChoiceSets.Length)
                {
                    return 0;
                }
                return seriesOfChoiceSets[context].Length;
            }
            return 0;
        }

        /// <summary>
        /// Follows the same precedence as GetChoiceCount and returns null for any out-of-range
        /// choice or question rather than throwing.
        /// </summary>
        protected string GetChoice(int choice, int questionOrContext)
        {
            if (choiceSet == null && seriesOfChoiceSets == null)
            {
                return null;
            }
            if (choiceSet != null)
            {
                if (choice < 0 || choice >= choiceSet.Length)
                {
                    return null;
                }
                return choiceSet[choice];
            }
            if (questionOrContext < 0 || questionOrContext >= seriesOfChoiceSets.Length)
            {
                return null;
            }
            var array = seriesOfChoiceSets[questionOrContext];
            if (choice < 0 || choice >= array.Length)
            {
                return null;
            }
            return array[choice];
        }

        /// <summary>
        /// One bar of a results graph. GetResultsGraphData shows Frequency in italics, writes Marks
        /// as empty text when null, and lists Players beneath the bar.
        /// </summary>
        protected class GraphPoint
        {
            public string Category;
            public int Frequency;
            public int? Marks;
            public IEnumerable<Player> Players;

        }
        #endregion choices

        #region resultsGraph

        /// <summary>
        /// Throws unless overridden; meant to be paired with overriding CanCreateResultsGraph to
        /// return true.
        /// </summary>
        public virtual DoubleWithLabelsData GetResultsGraphData(int contextIndex)
        {
            throw new NotImplementedException("must implement if CanCreateResultsGraph returns true");
        }

        public virtual bool CanCreateResultsGraph { get { return false; } }

        /// <summary>
        /// Adds the title, category label and frequency label as the first three label items, in
        /// that order. Each point then becomes one entry: its category as Text, its frequency
        /// wrapped in &lt;i&gt; tags as Text1, and its marks or empty text as Text2, with one
        /// sub-item per player holding chip id and forename.
        /// </summary>
        protected static DoubleWithLabelsData GetResultsGraphData(string title, string categoryLabel, string frequencyLabel, IEnumerable<GraphPoint> points)
        {
            var data = new DoubleWithLabelsData();
            data.LabelItems.Add(new Item { Text = title });
            data.LabelItems.Add(new Item { Text = categoryLabel });
            data.LabelItems.Add(new Item { Text = frequencyLabel });
            foreach (var graphPoint in points)
            {
                var label = new Item { Text = graphPoint.Category, Text1 = "<i>" + graphPoint.Frequency + "</i>", Text2 = graphPoint.Marks == null ? string.Empty : graphPoint.Marks.ToString() };
                if (graphPoint.Players != null)
                {
                    foreach (var player in graphPoint.Players)
                    {
                        label.Items.Add(new Item { Text1 = player.ChipId.ToString(), Text2 = player.Forename });
                    }
                }
                data.DoubleItems.Add(label);
            }
            return data;
        }
        #endregion resultsGraph

        #region custom-log-display

        /// <summary>
        /// These three getters are read only when Initialize builds a fresh log; the base versions
        /// return null.
        /// </summary>
        protected virtual Func<LogData, Type, int?, Wordwall.Core.ContentDatas.ContentData> GetLogConvertFunc()
        {
            return null;
        }

        protected virtual Func<LogData, Type, IEnumerable<string>> GetLogPickListFunc()
        {
            return null;
        }

        protected virtual Func<Type, Type> GetLogTypeFunc()
        {
            return null;
        }

        #endregion custom-log-display

        #region custom-log-display-helpers

        /// <summary>
        /// Adds the number to the code of 'A', so 0 gives "A", 1 gives "B" and 25 gives "Z".
        /// </summary>
        protected string ConvertAnswerValueToLetter(int answerNumber)
        {
            return ((char)(answerNumber + 'A')).ToString();
        }
        #endregion custom-log-display-helpers
    }
}
