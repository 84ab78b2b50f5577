/*
 * Keeps a separate PollResults for each page, created on first access, and remembers the last page
 * each player selected on. Overloads without a page argument use PageIndex. GetPlayerScore counts
 * correct and incorrect answers across the selections from every page. PlayerScore carries those
 * two counts and their total.
 */
using System.Collections.Generic;
using MILATOR.Response.Core;
using MILATOR.Wordwall.Core.Menu;
using MILATOR.Wordwall.Core.ObjectDatas;
using MILATOR.Wordwall.Core.ObjectDatas.Tile;

namespace MILATOR.Wordwall.Core.Behaviours.SharedObjects.Response.Poll
{
    internal class QuizResults : ISelectionResults, IResetableResults
    {
        /// <summary>
        /// Only exposed through HasIndexPage; nothing else in this class reads it.
        /// </summary>
        private readonly bool hasIndexPage;
        private readonly Dictionary<int, PollResults> selections;
        /// <summary>
        /// Holds each player's most recent selection page; a later selection overwrites it.
        /// </summary>
        private readonly Dictionary<Player, int> playerPages;

        public QuizResults(bool hasIndexPage)
        {
            this.hasIndexPage = hasIndexPage;
            this.selections = new Dictionary<int, PollResults>();
            this.playerPages = new Dictionary<Player, int>();
        }

        public void Reset()
        {
            this.selections.Clear();
            this.playerPages.Clear();
        }

        public bool HasIndexPage
        {
            get
            {
                return this.hasIndexPage;
            }
        }

        /// <summary>
        /// Sets the page used by the overloads that take no page number.
        /// </summary>
        public int PageIndex { get; set; }

        /// <summary>
        /// Returns -1 for a player who has not yet made a selection on any page.
        /// </summary>
        public int GetPage(Player player)
        {
            int page;
            if (this.playerPages.TryGetValue(player, out page))
            {
                return page;
            }
            return -1;
        }

        /// <summary>
        /// Collects the player's non-null selection from every page that has results, so the list
        /// holds at most one entry per page.
        /// </summary>
        public List<ObjectData> GetSelections(Player player)
        {
            var answeredObjects = new List<ObjectData>();

            foreach (var selections in this.selections.Values)
            {
                ObjectData answeredObject = selections.GetSelection(player);
                if (answeredObject != null)
                {
                    answeredObjects.Add(answeredObject);
                }
            }
            return answeredObjects;
        }

        /// <summary>
        /// Reads go through GetResultsForPage too, so asking about an unused page creates an empty
        /// PollResults for it.
        /// </summary>
        public int GetTotalSum(int page)
        {
            var results = GetResultsForPage(page);
            return results.GetTotalSum();
        }

        public void SetSelection(Player player, ObjectData obj, int page)
        {
            var results = GetResultsForPage(page);
            results.SetSelection(player, obj);
            this.playerPages[player] = page;
        }

        public ObjectData GetSelection(Player player, int page)
        {
            var results = GetResultsForPage(page);
            return results.GetSelection(player);
        }

        public int GetSum(ObjectData obj, int page)
        {
            var results = GetResultsForPage(page);
            return results.GetSum(obj);
        }

        public void SetSelection(Player player, ObjectData obj)
        {
            SetSelection(player, obj, this.PageIndex);
        }

        public ObjectData GetSelection(Player player)
        {
            return GetSelection(player, this.PageIndex);
        }

        public int GetSum(ObjectData obj)
        {
            return GetSum(obj, this.PageIndex);
        }

        public int GetTotalSum()
        {
            return GetTotalSum(this.PageIndex);
        }

        /// <summary>
        /// Creates the page's results on first use and stores them, so later calls for the same
        /// page share one PollResults.
        /// </summary>
        private PollResults GetResultsForPage(int page)
        {
            PollResults results;
            if (this.selections.TryGetValue(page, out results))
            {
                return results;
            }

            results = new PollResults();
            this.selections[page] = results;
            return results;
        }

        /// <summary>
        /// For example, selections on three pages where two tiles are correct and one is incorrect
        /// give PlayerScore(2, 1), with a TotalAnswers of 3.
        /// </summary>
        public PlayerScore GetPlayerScore(Player player)
        {
            int correctAnswers = 0;
            int incorrectAnswers = 0;

            List<ObjectData> answered = GetSelections(player);
            foreach (var obj in answered)
            {
                // Each selection must be a QuizTileData, or the cast throws.
                var tileAnswered = (QuizTileData)obj;
                // A tile is counted as correct only when IsCorrect equals true, and as incorrect
                // only when it equals false.
                if (tileAnswered.IsCorrect == true)
                {
                    correctAnswers++;
                }

                if (tileAnswered.IsCorrect == false) incorrectAnswers++;
            }

            return new PlayerScore(correctAnswers, incorrectAnswers);
        }
    }

    public struct PlayerScore
    {
        public int CorrectAnswers;
        public int IncorrectAnswers;

        /// <summary>
        /// Derived each time from the two counts, so it always matches them.
        /// </summary>
        public int TotalAnswers
        {
            get
            {
                return CorrectAnswers + IncorrectAnswers;
            }
        }

        public PlayerScore(int correctAnswers, int incorrectAnswers)
        {
            CorrectAnswers = correctAnswers;
            IncorrectAnswers = incorrectAnswers;
        }
    }
}
