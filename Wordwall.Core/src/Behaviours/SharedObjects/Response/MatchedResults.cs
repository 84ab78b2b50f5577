/*
 * Stores each player's integer answer per object in nested dictionaries. SetAnswer is the only
 * write path, and a null answer removes the stored entry. The GetSum overloads count answer
 * entries rather than adding values. The average and modal queries work over the answers given for
 * one object.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using MILATOR.Response.Core;
using MILATOR.Wordwall.Core.Behaviours.SharedObjects.Response.Poll;
using MILATOR.Wordwall.Core.ObjectDatas;

namespace MILATOR.Wordwall.Core.Behaviours.SharedObjects.Response
{
    internal class MatchedResults : IResetableResults
    {
        /// <summary>
        /// The outer key is the player. The inner dictionary maps each object that player has
        /// answered to the answer value.
        /// </summary>
        private readonly Dictionary<Player, Dictionary<ObjectData, int>> playerTileAnswers;

        public MatchedResults()
        {
            this.IsEmpty = true;
            this.playerTileAnswers = new Dictionary<Player, Dictionary<ObjectData, int>>();
        }

        public void Reset()
        {
            this.IsEmpty = true;
            playerTileAnswers.Clear();
        }

        /// <summary>
        /// Counts the players holding an answer for obj, whatever the values are. For example,
        /// answers 4 and 7 give 2, not 11.
        /// </summary>
        public int GetSum(ObjectData obj)
        {
            int sum = 0;
            foreach (Dictionary<ObjectData, int> sums in this.playerTileAnswers.Values)
            {
                if (sums.ContainsKey(obj))
                {
                    sum++;
                }
            }
            return sum;
        }

        /// <summary>
        /// Returns the number of objects the player has answered, or 0 for a player never seen.
        /// </summary>
        public int GetSum(Player player)
        {
            Dictionary<ObjectData, int> sums;
            if (this.playerTileAnswers.TryGetValue(player, out sums))
            {
                return sums.Count;
            }
            return 0;
        }

        public bool GetAnyAnswer(Player player)
        {
            Dictionary<ObjectData, int> sums;
            // An inner dictionary left empty by cleared answers counts as no answer.
            return this.playerTileAnswers.TryGetValue(player, out sums) && sums != null && sums.Count > 0;
        }

        /// <summary>
        /// Returns null for a null object, for an unknown player, or when the player has no answer
        /// for that object.
        /// </summary>
        public int? GetAnswer(Player player, ObjectData obj)
        {
            if (obj == null)
            {
                return null;
            }

            Dictionary<ObjectData, int> sums;
            if (this.playerTileAnswers.TryGetValue(player, out sums))
            {
                int answer;
                if (sums.TryGetValue(obj, out answer))
                {
                    return answer;
                }
                return null;
            }
            return null;
        }

        /// <summary>
        /// Returns one entry per object, in the same order, with null wherever no answer is stored.
        /// </summary>
        public List<int?> GetAnswers(Player player, IEnumerable<ObjectData> objs)
        {
            List<int?> answers = new List<int?>();
            foreach (ObjectData obj in objs)
            {
                int? answer = null;
                answer = GetAnswer(player, obj);
                answers.Add(answer);
            }
            return answers;
        }

        /// <summary>
        /// Goes through SetAnswer with null, so even clearing creates an inner dictionary for an
        /// unknown player and marks the results non-empty.
        /// </summary>
        public void ClearAnswers(Player player, IEnumerable<ObjectData> objs)
        {
            foreach (ObjectData obj in objs)
            {
                SetAnswer(player, obj, null);
            }
        }

        /// <summary>
        /// Pairs objects with answers by position: the first object gets the first answer, and so
        /// on.
        /// </summary>
        public void SetAnswers(Player player, IEnumerable<ObjectData> objs, IEnumerable<int?> answers)
        {
            var answersEnumerator = answers.GetEnumerator();
            foreach (ObjectData obj in objs)
            {
                answersEnumerator.MoveNext();
                int? answer = answersEnumerator.Current;
                SetAnswer(player, obj, answer);
            }
        }

        public void SetAnswer(Player player, ObjectData obj, int? answer)
        {
            Dictionary<ObjectData, int> sums;
            // The inner dictionary is created on the player's first write, including a write that
            // clears an answer.
            if (!this.playerTileAnswers.TryGetValue(player, out sums))
            {
                sums = new Dictionary<ObjectData, int>();
                this.playerTileAnswers[player] = sums;
            }

            if (answer == null)
            {
                sums.Remove(obj);
            }
            else
            {
                sums[obj] = answer.Value;
            }

            // Becomes false after any call, even one that only removes an answer; only Reset makes
            // IsEmpty true again.
            this.IsEmpty = false;
        }

        public bool IsEmpty { get; private set; }

        /// <summary>
        /// Invokes func once for each stored answer, passing the player, the object and the value.
        /// </summary>
        public void ForEachResult(MatchedForEachResult func)
        {
            foreach (var p in this.playerTileAnswers)
            {
                foreach (var o in p.Value)
                {
                    func(p.Key, o.Key, o.Value);
                }
            }
        }

        /// <summary>
        /// Averages only over players who answered this object. For example, answers 2, 3 and 5
        /// give 10 / 3, about 3.33. The method returns null when no one answered.
        /// </summary>
        public double? GetAverageCategory(ObjectData objectData)
        {
            IEnumerable<int> values =
                this.playerTileAnswers.
                Select(t => t.Value).
                Where(k => k.ContainsKey(objectData)).
                Select(l => l[objectData]);

            double avg = 0;
            int count = 0;
            foreach (var value in values)
            {
                avg += value;
                count++;
            }
            if (count == 0)
            {
                return null;
            }
            avg = avg / count;
            return avg;
        }

        /// <summary>
        /// Returns the most frequent answer for the object, or null when no one answered. On a tie,
        /// the stable OrderByDescending keeps whichever value's group came first in enumeration.
        /// For example, the values 1, 2, 2, 1 return 1.
        /// </summary>
        public int? GetModalCategory(ObjectData objectData)
        {
            IEnumerable<int> values =
                            this.playerTileAnswers.
                            Select(t => t.Value).
                            Where(k => k.ContainsKey(objectData)).
                            Select(l => l[objectData]);

            var frequencies = from v in values
                              group v by v into g
                              select new { Value = g.Key, Count = g.Count() };
            var mode = frequencies.OrderByDescending(g => g.Count).FirstOrDefault();

            if (mode != null && mode.Count > 0)
            {
                return mode.Value;
            }
            else
            {
                return null;
            }
        }
    }
}
