/*
 * Holds three typed player lists. Only the list chosen by Mode is counted or enumerated, while Add
 * files each player into a list by its runtime type and Clear empties all three. The lists are the
 * caller's own instances kept by reference, so changes made through either side are seen by both.
 * GetEnumerator hands the current Mode and the same lists to PlayerEnumerator, which walks the
 * chosen list.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using MILATOR.Response.Core;
using MILATOR.Response.Webgame.Game;
using MILATOR.Response.Wordpad.Game;

namespace MILATOR.Wordwall.Core.Registers
{
    public class PlayerEnumerable : IEnumerable
    {
        /// <summary>
        /// Changing Mode switches the list used by Count and by new enumerators; an enumerator that
        /// already exists keeps the mode it was given.
        /// </summary>
        public PlayerModeEnum Mode { get; set; }
        private List<WordpadPlayer> wordpadPlayers;
        private List<WebgamePlayer> webgamePlayers;
        private List<WebfeedPlayer> webfeedPlayers;

        public PlayerEnumerable(
            List<WordpadPlayer> wordpadPlayers,
            List<WebgamePlayer> webgamePlayers,
            List<WebfeedPlayer> webfeedPlayers)
        {
            this.wordpadPlayers = wordpadPlayers;
            this.webgamePlayers = webgamePlayers;
            this.webfeedPlayers = webfeedPlayers;
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }

        public PlayerEnumerator GetEnumerator()
        {
            return new PlayerEnumerator(Mode, wordpadPlayers, webgamePlayers, webfeedPlayers);
        }

        /// <summary>
        /// Clears all three lists, whatever the Mode.
        /// </summary>
        public void Clear()
        {
            wordpadPlayers.Clear();
            webgamePlayers.Clear();
            webfeedPlayers.Clear();
        }

        public int Count
        {
            get
            {
                switch (Mode)
                {
                    case PlayerModeEnum.Webfeed:
                        return webfeedPlayers.Count;
                    case PlayerModeEnum.Webgame:
                        return webgamePlayers.Count;
                    case PlayerModeEnum.Wordpad:
                        return wordpadPlayers.Count;
                    // A mode without a list counts as empty, which matches the enumerator yielding
                    // nothing for it.
                    default:
                        return 0;
                }
            }
        }

        public void Add(Player player)
        {
            // Routing ignores Mode, so a player added to another mode's list isn't counted or
            // enumerated until Mode changes. A null player matches no check and throws.
            if (player is WebgamePlayer)
            {
                webgamePlayers.Add((WebgamePlayer)player);
            }
            else if (player is WebfeedPlayer)
            {
                webfeedPlayers.Add((WebfeedPlayer)player);
            }
            else if (player is WordpadPlayer)
            {
                wordpadPlayers.Add((WordpadPlayer)player);
            }
            else
            {
                throw new NotSupportedException();
            }
        }
    }
}
