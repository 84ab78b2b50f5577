/*
 * Simulates poll responses. A ThreadManager tick handler submits one random choice for each
 * registered player, in shuffled order, until every player has answered, and then stops itself.
 * The player list is captured once, on the first tick that finds players, so players who register
 * later are not included. The engine starts once the rapid intro has completed.
 */
using System;
using System.Collections.Generic;
using MILATOR.Response.Core;
using MILATOR.Wordwall.Core.Behaviours.Input;
using MILATOR.Wordwall.Core.Registers;
using MILATOR.Wordwall.Core.Threading;
using MILATOR.Wordwall.Toolbox.Collections;

namespace MILATOR.Wordwall.Core.Behaviours.Engine
{
    /// <summary>
    /// Add fake responses to a game.
    /// </summary>
    class DemoSubmitChoiceEngineBehaviour : SilentBehaviour, IEngineBehaviour
    {
        /// <summary>
        /// Number of choices; each submission draws a value from 0 to choices - 1.
        /// </summary>
        private readonly int choices;
        private ThreadManager tm;
        private List<Player> players;
        readonly Random random = new Random();

        public DemoSubmitChoiceEngineBehaviour(int choices)
        {
            this.choices = choices;
        }
        #region IEngineBehaviour Members
        public void StartEngine()
        {
            // Stops any earlier run first, so a previous manager does not keep ticking alongside
            // the new one.
            this.StopEngine();
            tm = new ThreadManager(500, Int32.MaxValue, MILATOR.Wordwall.Toolbox.Threading.ThreadProtectionEnum.Page);
            tm.Execute += (s, e) =>
            {
                // Ticks that come before any player is registered return without submitting, and
                // the snapshot is tried again on the next tick.
                if (players == null)
                {
                    lock (Game.Register)
                    {
                        if (Game.Register.Players.Count > 0)
                        {
                            players = new List<Player>();
                            foreach (var player in Game.Register.Players)
                            {
                                players.Add(player);
                            }
                            players.Shuffle();
                        }
                        else
                        {
                            return;
                        }
                    }
                }

                // Submission uses the tick's Index minus one. A negative result submits nothing,
                // and once the result reaches the player count the manager is stopped.
                int index = e.Index - 1;
                if (index >= players.Count)
                {
                    tm.Stop();
                    return;
                }
                if (index >= 0)
                {
                    Game.OnWebgameCommandSubmitChoice(random.Next(choices), null, players[index].ChipId);
                }
                // Pauses the tick handler for a random 0 to 999 milliseconds.
                System.Threading.Thread.Sleep(random.Next(0, 1000));
            };
            tm.Start();
        }
        public void StopEngine()
        {
            if (tm != null)
            {
                tm.Stop();
                tm = null;
            }
        }
        public EngineStartEnum StartingCondition
        {
            get { return Input.EngineStartEnum.OnRapidIntroComplete; }
        }
        #endregion
    }
}
