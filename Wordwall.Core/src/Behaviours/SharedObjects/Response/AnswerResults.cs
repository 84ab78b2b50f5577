/*
 * Keeps per-player and per-object answer tallies in two dictionaries whose entries are created on
 * first use. SetCorrect, SetIncorrect and SetGameOver write the tallies, and the getters read
 * them, giving zero or false for anything never recorded. Reset empties both maps and zeroes the
 * summary properties. Only SetCorrect moves the lead: HighScore tracks the best player correct
 * count seen, and InTheLead the player who first reached it.
 */
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using MILATOR.Response.Core;
using MILATOR.Wordwall.Core.Behaviours.SharedObjects.Response.Poll;
using MILATOR.Wordwall.Core.ObjectDatas;

namespace MILATOR.Wordwall.Core.Behaviours.SharedObjects.Response
{
    class AnswerResults : IMarkedResults, IResetableResults
    {
        public AnswerResults()
        {
            objectMap = new Dictionary<ObjectData, ObjectStats>();
            playerMap = new Dictionary<Player, PlayerStats>();
        }

        /// <summary>
        /// Nothing here changes GameOverCount except this reset; callers set it through the
        /// property.
        /// </summary>
        public void Reset()
        {
            objectMap.Clear();
            playerMap.Clear();
            InTheLead = null;
            HighScore = 0;
            GameOverCount = 0;
        }

        public Player InTheLead { get; set; }
        public int HighScore { get; set; }
        public int GameOverCount { get; set; }

        /// <summary>
        /// Each call counts on both maps, so an object's totals add up every player's answers on
        /// that object.
        /// </summary>
        public void SetCorrect(Player player, ObjectData obj)
        {
            PlayerStats playerStats;
            if (!playerMap.TryGetValue(player, out playerStats))
            {
                playerStats = new PlayerStats();
                playerMap.Add(player, playerStats);
            }

            playerStats.Correct += 1;

            // The strict comparison keeps ties with the earlier leader: if A reaches 3 first and B
            // then reaches 3, A stays in the lead until someone reaches 4.
            if (playerStats.Correct > HighScore)
            {
                HighScore = playerStats.Correct;
                InTheLead = player;
            }

            ObjectStats objectStats;
            if (!objectMap.TryGetValue(obj, out objectStats))
            {
                objectStats = new ObjectStats();
                objectMap.Add(obj, objectStats);
            }
            objectStats.Correct += 1;
        }

        /// <summary>
        /// Incorrect answers never change HighScore or InTheLead, even though they create the
        /// player's entry.
        /// </summary>
        public void SetIncorrect(Player player, ObjectData obj)
        {
            PlayerStats playerStats;
            if (!playerMap.TryGetValue(player, out playerStats))
            {
                playerStats = new PlayerStats();
                playerMap.Add(player, playerStats);
            }
            playerStats.Incorrect += 1;

            ObjectStats objectStats;
            if (!objectMap.TryGetValue(obj, out objectStats))
            {
                objectStats = new ObjectStats();
                objectMap.Add(obj, objectStats);
            }
            objectStats.Incorrect += 1;
        }

        /// <summary>
        /// Recording game over creates a player entry with zero counts if none exists yet.
        /// </summary>
        public void SetGameOver(Player player, bool isGameOver)
        {
            PlayerStats stats;
            if (!playerMap.TryGetValue(player, out stats))
            {
                stats = new PlayerStats();
                playerMap.Add(player, stats);
            }

            stats.IsGameOver = isGameOver;
        }

        /// <summary>
        /// An unknown player reads as not game over, and the lookup adds no entry.
        /// </summary>
        public bool GetGameOver(Player player)
        {
            PlayerStats stats;
            if (!playerMap.TryGetValue(player, out stats))
            {
                return false;
            }

            return stats.IsGameOver;
        }

        /// <summary>
        /// This getter and the three below return 0 for an object or player never recorded, without
        /// adding an entry.
        /// </summary>
        public int GetCorrect(ObjectData obj)
        {
            ObjectStats stats;
            if (!objectMap.TryGetValue(obj, out stats))
            {
                return 0;
            }

            return stats.Correct;
        }

        public int GetIncorrect(ObjectData obj)
        {
            ObjectStats stats;
            if (!objectMap.TryGetValue(obj, out stats))
            {
                return 0;
            }

            return stats.Incorrect;
        }

        public int GetCorrect(Player player)
        {
            PlayerStats stats;
            if (!playerMap.TryGetValue(player, out stats))
            {
                return 0;
            }

            return stats.Correct;
        }

        public int GetIncorrect(Player player)
        {
            PlayerStats stats;
            if (!playerMap.TryGetValue(player, out stats))
            {
                return 0;
            }

            return stats.Incorrect;
        }

        [SuppressMessage("Microsoft.Performance", "CA1812:AvoidUninstantiatedInternalClasses", Justification="Not sure what's stopping me from instantiating this class")]
        private class ObjectStats
        {
            public int Correct { get; set; }
            public int Incorrect { get; set; }
        }

        [SuppressMessage("Microsoft.Performance", "CA1812:AvoidUninstantiatedInternalClasses", Justification="Not sure what's stopping me from instantiating this class")]
        private class PlayerStats
        {
            public int Correct { get; set; }
            public int Incorrect { get; set; }
            public bool IsGameOver { get; set; }
        }

        /// <summary>
        /// Entries are never removed one at a time; only Reset clears the maps.
        /// </summary>
        private readonly Dictionary<ObjectData, ObjectStats> objectMap;
        private readonly Dictionary<Player, PlayerStats> playerMap;
    }
}
