/*
 * Stores label placements: for each player, one pin coordinate per object, plus running counts of
 * placements per player and per object. SetAnswer is the only writer and keeps the counts matched
 * to the stored pins. Replacing a pin leaves the counts unchanged, and a null answer removes the
 * pin and lowers both counts. Reads return null or zero for anything never set, and IsEmpty shows
 * whether any answer has been written since construction or Reset.
 */
using System.Collections.Generic;
using MILATOR.Response.Core;
using MILATOR.Wordwall.Core.Behaviours.SharedObjects.Response.Poll;
using MILATOR.Wordwall.Core.ObjectDatas;

namespace MILATOR.Wordwall.Core.Behaviours.SharedObjects.Response
{
    /// <summary>
    /// The x and y coordinates of a placed pin.
    /// </summary>
    internal class PinPoint
    {
        public PinPoint(double x, double y)
        {
            X = x;
            Y = y;
        }

        public double X { get; set; }

        public double Y { get; set; }
    }

    internal class LabelResults : IResetableResults
    {
        readonly Dictionary<Player, Dictionary<ObjectData, PinPoint>> playerTileAnswers;
        readonly Dictionary<Player, int> playerSums;
        readonly Dictionary<ObjectData, int> objectSums;

        public LabelResults()
        {
            IsEmpty = true;
            playerTileAnswers = new Dictionary<Player, Dictionary<ObjectData, PinPoint>>();
            playerSums = new Dictionary<Player, int>();
            objectSums = new Dictionary<ObjectData, int>();
        }

        public void Reset()
        {
            IsEmpty = true;
            playerTileAnswers.Clear();
            playerSums.Clear();
            objectSums.Clear();
        }

        public PinPoint GetAnswer(Player player, ObjectData obj)
        {
            Dictionary<ObjectData, PinPoint> tileAnswers;
            if (playerTileAnswers.TryGetValue(player, out tileAnswers))
            {
                PinPoint pinPoint;
                if (tileAnswers.TryGetValue(obj, out pinPoint))
                {
                    return pinPoint;
                }
                return null;
            }
            return null;
        }

        public int GetSum(Player player)
        {
            int sum;
            if (playerSums.TryGetValue(player, out sum))
            {
                return sum;
            }
            return 0;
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

        /// <summary>
        /// Returns one entry per object in the given order, with null where the player has no pin,
        /// so the list lines up with objs.
        /// </summary>
        public List<PinPoint> GetAnswers(Player player, IEnumerable<ObjectData> objs)
        {
            List<PinPoint> letters = new List<PinPoint>();
            foreach (ObjectData obj in objs)
            {
                var answer = GetAnswer(player, obj);
                letters.Add(answer);
            }
            return letters;
        }

        /// <summary>
        /// Objects and answers are paired by position. The answers sequence is expected to supply
        /// at least as many items as objs, because the result of MoveNext is not checked.
        /// </summary>
        public void SetAnswers(Player player, IEnumerable<ObjectData> objs, IEnumerable<PinPoint> answers)
        {
            var enumerator = answers.GetEnumerator();
            foreach (ObjectData obj in objs)
            {
                enumerator.MoveNext();
                PinPoint answer = enumerator.Current;

                SetAnswer(player, obj, answer);
            }
        }

        public void SetAnswer(Player player, ObjectData obj, PinPoint answer)
        {
            Dictionary<ObjectData, PinPoint> tileAnswers;
            if (!playerTileAnswers.TryGetValue(player, out tileAnswers))
            {
                tileAnswers = new Dictionary<ObjectData, PinPoint>();
                playerTileAnswers[player] = tileAnswers;
            }
            // A pin already stored for this object was counted when it was stored, so it is
            // uncounted first. Both count entries exist at this point because they were created
            // together with that pin.
            if (tileAnswers.ContainsKey(obj))
            {
                objectSums[obj]--;
                playerSums[player]--;
            }
            if (answer == null)
            {
                tileAnswers.Remove(obj);
            }
            else
            {
                // For example, a new pin raises the object and player counts from 0 to 1.
                // Replacing it lowers them to 0 above and then raises them back to 1.
                tileAnswers[obj] = answer;
                int objSum;
                if (objectSums.TryGetValue(obj, out objSum))
                {
                    objectSums[obj] = objSum + 1;
                }
                else
                {
                    objectSums[obj] = 1;
                }
                int playerSum;
                if (playerSums.TryGetValue(player, out playerSum))
                {
                    playerSums[player] = (playerSum + 1);
                }
                else
                {
                    playerSums[player] = 1;
                }
            }
            // This is set even when the call only removed a pin, so IsEmpty becomes false once any
            // answer is written, whether or not a pin is still stored.
            IsEmpty = false;
        }

        public bool IsEmpty { get; private set; }

        public void ForEachResult(LabelForEachResult func)
        {
            foreach (var kvp in playerTileAnswers)
            {
                foreach (var tileAnswer in kvp.Value)
                {
                    func.Invoke(kvp.Key, tileAnswer.Key, tileAnswer.Value);
                }
            }
        }
    }
}
