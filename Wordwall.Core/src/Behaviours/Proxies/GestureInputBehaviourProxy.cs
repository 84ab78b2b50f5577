/*
 * Gates a gesture input behaviour with a predicate checked on each call. Gestures pass through
 * only while it returns true; otherwise they are dropped, Instruction is null and Mode is
 * Undefined.
 */
using System;
using MILATOR.Wordwall.Core.Behaviours.Input;
using MILATOR.Wordwall.Core.ObjectDatas;
using MILATOR.Wordwall.Core.View;

namespace MILATOR.Wordwall.Core.Behaviours.Proxies
{
    internal class GestureInputBehaviourProxy : BehaviourProxy, IGestureInputBehaviour
    {
        readonly Func<bool> activePredicate;
        readonly IGestureInputBehaviour behaviour;

        public GestureInputBehaviourProxy(IGestureInputBehaviour behaviourIn, Func<bool> activePredicateIn)
            : base(behaviourIn)
        {
            this.behaviour = behaviourIn;
            this.activePredicate = activePredicateIn;
        }


        public void OnObjectCommandGestureInput(ObjectData obj, GestureInfo info)
        {
            // The predicate is read at call time, so a gesture is judged by the state at that
            // moment.
            if (activePredicate()) behaviour.OnObjectCommandGestureInput(obj, info);
        }

        public string Instruction
        {
            get { return activePredicate() ? behaviour.Instruction : null; }
        }

        public InputModeEnum Mode
        {
            get { return activePredicate() ? behaviour.Mode : InputModeEnum.Undefined; }
        }
    }
}
