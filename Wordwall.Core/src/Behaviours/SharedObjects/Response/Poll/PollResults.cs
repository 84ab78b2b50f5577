/*
 * Tracks one current selection per player and how many players have each object selected. Changing
 * a player's selection lowers the old object's count and raises the new one's, so each player is
 * counted against a single object. Reset clears both maps.
 */
using System.Collections.Generic;
using System.Linq;
using MILATOR.Response.Core;
using MILATOR.Wordwall.Core.ObjectDatas;

namespace MILATOR.Wordwall.Core.Behaviours.SharedObjects.Response.Poll
{
    internal class PollResults : ISelectionResults, IResetableResults
    {
        private readonly Dictionary<Player, ObjectData> playerObjects;
        private readonly Dictionary<ObjectData, int> objectSums;

        public PollResults()
        {
            playerObjects = new Dictionary<Player, ObjectData>();
            objectSums = new Dictionary<ObjectData, int>();
        }

        public void Reset()
        {
            playerObjects.Clear();
            objectSums.Clear();
        }

        public void ForEachResult(SelectionForEachResult func)
        {
            foreach (KeyValuePair<Player, ObjectData> kvp in playerObjects)
            {
                func.Invoke(kvp.Key, kvp.Value);
            }
        }

        /// <summary>
        /// For example, a player picks A and then B: A goes from 1 to 0 and B from 0 to 1. Picking
        /// B again decrements and then increments B, leaving it at 1.
        /// </summary>
        public void SetSelection(Player player, ObjectData obj)
        {
            var oldSelection = GetSelection(player);
            if (oldSelection != null)
            {
                DecrementSelection(oldSelection);
            }
            playerObjects[player] = obj;
            IncrementSelection(obj);
        }

        private void DecrementSelection(ObjectData selection)
        {
            if (objectSums[selection] > 0) objectSums[selection]--;
        }

        private void IncrementSelection(ObjectData selection)
        {
            if (objectSums.ContainsKey(selection))
            {
                objectSums[selection]++;
                return;
            }
            objectSums[selection] = 1;
        }

        /// <summary>
        /// Returns null when the player has never selected. SetSelection relies on this to skip the
        /// decrement on a first pick.
        /// </summary>
        public ObjectData GetSelection(Player player)
        {
            ObjectData result;
            if (playerObjects.TryGetValue(player, out result))
            {
                return result;
            }
            return null;
        }

        public int GetSum(ObjectData obj)
        {
            int sum;
            if (objectSums.TryGetValue(obj, out sum))
            {
                return sum;
            }
            return 0;
        }

        public int GetTotalSum()
        {
            // Counts players who have a selection, not selections made, since each player holds
            // only one entry.
            return playerObjects.Count();
        }
    }
}
