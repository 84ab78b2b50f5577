/*
 * Scores word-game picks. The primary text of each selected tile, with tags stripped, is scored by
 * the function given at construction. The score is added to the player's running total, and the
 * tile is appended to that player's pick list. Totals read as zero and pick lists as null for
 * players who have never picked, and Reset forgets both.
 */
using System;
using System.Collections.Generic;
using MILATOR.Response.Core;
using MILATOR.Wordwall.Core.Behaviours.SharedObjects.Response.Results;
using MILATOR.Wordwall.Core.ObjectDatas;
using MILATOR.Wordwall.Toolbox.Xml;

namespace MILATOR.Wordwall.Core.Behaviours.SharedObjects.Response.Poll
{
    internal class WordgameResults : IWordgameResults, IResetableResults
    {
        private readonly Dictionary<Player, int> playerPoints;
        private readonly Dictionary<Player, List<ObjectData>> tilePlayer;
        private readonly Func<string, int> calculateWordScoreFunction;

        public WordgameResults(Func<string, int> calculateWordScore)
        {
            playerPoints = new Dictionary<Player, int>();
            calculateWordScoreFunction = calculateWordScore;
            tilePlayer = new Dictionary<Player, List<ObjectData>>();
        }

        public void Reset()
        {
            playerPoints.Clear();
            tilePlayer.Clear();
        }

        private void AssignPoints(Player player, int points)
        {
            if (playerPoints.ContainsKey(player))
            {
                playerPoints[player] += points;
            }
            else
            {
                playerPoints[player] = points;
            }
        }

        private void AssignPlayerToObjectData(Player player, ObjectData data)
        {
            if (!tilePlayer.ContainsKey(player))
            {
                tilePlayer[player] = new List<ObjectData>();
            }
            // The same tile can be added more than once, because no duplicate check is made.
            tilePlayer[player].Add(data);
        }

        /// <summary>
        /// The player's total of word scores, zero before the first pick.
        /// </summary>
        public int GetPlayersPoints(Player player)
        {
            int points;
            return playerPoints.TryGetValue(player, out points) ? points : 0;
        }

        /// <summary>
        /// The score that is added and the score that is returned come from two separate calls to
        /// the scoring function on the same word.
        /// </summary>
        public int SetSelection(Player player, ObjectData obj)
        {
            var word = obj.AsTile.PrimaryText.StripTags();
            AssignPoints(player, calculateWordScoreFunction(word));
            AssignPlayerToObjectData(player, obj);
            return calculateWordScoreFunction(word);
        }

        public List<ObjectData> GetSelections(Player player)
        {
            // Returns the stored list itself, so any changes a caller makes to it show up in later
            // reads.
            if (tilePlayer.ContainsKey(player))
            {
                return tilePlayer[player];
            }
            return null;
        }
    }
}
