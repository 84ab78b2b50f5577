/*
 * Records which objects each player has ticked. It keeps per-object and per-player tick counts in
 * step with the per-player lists, so counts can be read without scanning. Setting a tick is
 * idempotent: the counts move only when a player's list actually changes. A separate key set
 * remembers which player and check pairs have already been seen, and Reset empties all of it.
 */
using System.Collections.Generic;
using MILATOR.Response.Core;
using MILATOR.Wordwall.Core.Behaviours.SharedObjects.Response.Poll;
using MILATOR.Wordwall.Core.ObjectDatas;
using MILATOR.Wordwall.Core.ObjectDatas.Check;

namespace MILATOR.Wordwall.Core.Behaviours.SharedObjects.Response
{
    internal class CheckResults : IResetableResults
    {
        readonly Dictionary<Player, List<ObjectData>> playerCheckLists;
        readonly Dictionary<ObjectData, int> checkSums;
        readonly Dictionary<Player, int> playerSums;
        readonly Dictionary<string, object> firstTimeDictionary;

        public CheckResults()
        {
            playerCheckLists = new Dictionary<Player, List<ObjectData>>();
            checkSums = new Dictionary<ObjectData, int>();
            playerSums = new Dictionary<Player, int>();
            firstTimeDictionary = new Dictionary<string, object>();
        }

        public void Reset()
        {
            playerCheckLists.Clear();
            checkSums.Clear();
            playerSums.Clear();
            firstTimeDictionary.Clear();
        }

        public bool GetChecked(Player player, ObjectData obj)
        {
            List<ObjectData> checkList;
            return playerCheckLists.TryGetValue(player, out checkList) && checkList.Contains(obj);
        }

        public void SetChecked(Player player, ObjectData obj, bool isChecked)
        {
            // Zero entries are created even when nothing changes, so the increments and decrements
            // below can index directly.
            if (!checkSums.ContainsKey(obj)) checkSums.Add(obj, 0);
            if (!playerSums.ContainsKey(player)) playerSums.Add(player, 0);
            List<ObjectData> checkList;
            if (!playerCheckLists.TryGetValue(player, out checkList))
            {
                checkList = new List<ObjectData>();
                playerCheckLists[player] = checkList;

            }
            if (isChecked)
            {
                if (!checkList.Contains(obj))
                {
                    checkList.Add(obj);
                    checkSums[obj]++;
                    playerSums[player]++;
                }
            }
            else
            {
                // Remove returns false for an object that was not ticked, so unticking twice does
                // not lower the counts a second time.
                if (checkList.Remove(obj))
                {
                    checkSums[obj]--;
                    playerSums[player]--;
                }
            }
        }

        public int GetCheckCount(Player player)
        {
            int result;
            if (playerSums.TryGetValue(player, out result))
            {
                return result;
            }
            return 0;
        }

        public int GetCheckCount(ObjectData obj)
        {
            int result;
            if (checkSums.TryGetValue(obj, out result))
            {
                return result;
            }
            return 0;
        }

        public bool IsFirstTime(Player player, CheckData check)
        {
            string key;
            // The key joins the chip id and the check's hash code, so chip 7 and hash 42 give
            // "7_42". The first call for a key returns true and records it, and later calls return
            // false until Reset.
            key = player.ChipId + "_" + check.GetHashCode();
            if (firstTimeDictionary.ContainsKey(key))
            {
                return false;
            }
            firstTimeDictionary.Add(key, new object());
            return true;
        }
    }
}
