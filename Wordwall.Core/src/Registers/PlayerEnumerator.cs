/*
 * Walks the one player list that matches the mode fixed at construction, following the IEnumerator
 * pattern: the position starts before the first item, MoveNext advances and reports whether an
 * item exists, and Current fails outside the range. The lists are read live on each call, so their
 * sizes at that moment decide where the walk ends.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using MILATOR.Response.Core;
using MILATOR.Response.Webgame.Game;
using MILATOR.Response.Wordpad.Game;

namespace MILATOR.Wordwall.Core.Registers
{
    public class PlayerEnumerator : IEnumerator
    {
        private List<WordpadPlayer> wordpadPlayers;
        private List<WebgamePlayer> webgamePlayers;
        private List<WebfeedPlayer> webfeedPlayers;
        private PlayerModeEnum mode;

        /// <summary>
        /// -1 means before the first item; the first MoveNext moves to 0.
        /// </summary>
        int position = -1;

        public PlayerEnumerator(
            PlayerModeEnum mode,
            List<WordpadPlayer> wordpadPlayers,
            List<WebgamePlayer> webgamePlayers,
            List<WebfeedPlayer> webfeedPlayers)
        {
            this.mode = mode;
            this.wordpadPlayers = wordpadPlayers;
            this.webgamePlayers = webgamePlayers;
            this.webfeedPlayers = webfeedPlayers;
        }

        public bool MoveNext()
        {
            // The increment happens before the check, so position keeps growing past the end but
            // stays out of range; two players give true, true, false, false.
            position++;
            switch(mode)
            {
                case PlayerModeEnum.Webfeed:
                    if (position >= webfeedPlayers.Count)
                    {
                        return false;
                    }
                    break;
                case PlayerModeEnum.Webgame:
                    if (position >= webgamePlayers.Count)
                    {
                        return false;
                    }
                    break;
                case PlayerModeEnum.Wordpad:
                    if (position >= wordpadPlayers.Count)
                    {
                        return false;
                    }
                    break;
                default:
                    // An unrecognised mode has no list, so enumeration ends immediately.
                    return false;
            }
            return true;
        }

        public void Reset()
        {
            position = -1;
        }

        object IEnumerator.Current
        {
            get { return Current; }
        }

        public Player Current
        {
            get
            {
                // Reading Current before MoveNext (position -1) or after the end makes the list
                // indexer throw ArgumentOutOfRangeException, which is turned into
                // InvalidOperationException.
                try
                {
                    switch(mode)
                    {
                        case PlayerModeEnum.Webfeed:
                            return webfeedPlayers[position];
                        case PlayerModeEnum.Webgame:
                            return webgamePlayers[position];
                        case PlayerModeEnum.Wordpad:
                            return wordpadPlayers[position];
                        default:
                            // An unknown mode returns null rather than throwing.
                            return null;
                    }
                }
                catch (ArgumentOutOfRangeException)
                {
                    throw new InvalidOperationException();
                }
            }
        }
    }
}
