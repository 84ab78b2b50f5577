/*
 * Passes player start calls to the wrapped behaviour only while the predicate returns true. The
 * predicate is checked on each call, so a start missed while inactive is not replayed later.
 */
using System;
using MILATOR.Response.Core;
using MILATOR.Wordwall.Core.Behaviours.Response.Shared.PlayerStart;
using MILATOR.Wordwall.Core.ObjectDatas;

namespace MILATOR.Wordwall.Core.Behaviours.Proxies
{
    internal class PlayerStartBehaviourProxy : BehaviourProxy, IPlayerStartBehaviour
    {
        readonly Func<bool> activePredicate;
        readonly IPlayerStartBehaviour behaviour;

        public PlayerStartBehaviourProxy(IPlayerStartBehaviour behaviourIn, Func<bool> activePredicateIn)
            : base(behaviourIn)
        {
            this.behaviour = behaviourIn;
            this.activePredicate = activePredicateIn;
        }

        public void StartOfGame()
        {
            // Like Start and StartAt, this call is dropped silently when inactive.
            if (activePredicate()) behaviour.StartOfGame();
        }

        public void Start(Player player)
        {
            if (activePredicate()) behaviour.Start(player);
        }

        public void StartAt(Player player, ObjectData startObject)
        {
            if (activePredicate()) behaviour.StartAt(player, startObject);
        }
    }
}
