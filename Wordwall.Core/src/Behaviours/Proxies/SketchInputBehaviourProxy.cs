/*
 * Gates a sketch input behaviour with a predicate checked on every call. While inactive, commands
 * are dropped and each query returns its own neutral value: null, true, false or Undefined.
 */
using System;
using MILATOR.Wordwall.Core.Behaviours.Input;
using MILATOR.Wordwall.Core.Behaviours.Input.Conveyor;
using MILATOR.Wordwall.Core.ObjectDatas.Object.Interfaces;

namespace MILATOR.Wordwall.Core.Behaviours.Proxies
{
    internal class SketchInputBehaviourProxy : BehaviourProxy, ISketchInputBehaviour
    {
        readonly Func<bool> activePredicate;
        readonly ISketchInputBehaviour behaviour;

        public SketchInputBehaviourProxy(ISketchInputBehaviour behaviourIn, Func<bool> activePredicateIn)
            : base(behaviourIn)
        {
            this.behaviour = behaviourIn;
            this.activePredicate = activePredicateIn;
        }

        public bool? OnObjectCommandSketchStart(ISketchObjectData tile, bool isErasing)
        {
            // The nullable result gives a third state: null means the wrapped behaviour was never
            // asked.
            return activePredicate() ? behaviour.OnObjectCommandSketchStart(tile, isErasing) : (bool?)null;
        }

        public bool OnObjectCommandSketchErase(ISketchObjectData tile, bool isErasing)
        {
            // When inactive, this returns true through the short-circuit. When active, it returns
            // the wrapped behaviour's answer.
            return !activePredicate() || behaviour.OnObjectCommandSketchErase(tile, isErasing);
        }

        public void OnObjectCommandSketchFinish(ISketchObjectData tile, bool isErasing)
        {
            if (activePredicate()) behaviour.OnObjectCommandSketchFinish(tile, isErasing);
        }

        public string Instruction
        {
            get { return activePredicate() ? behaviour.Instruction : null; }
        }

        public InputModeEnum Mode
        {
            get { return activePredicate() ? behaviour.Mode : InputModeEnum.Undefined; }
        }

        public bool IsToolbarVisible
        {
            // The toolbar shows only when the proxy is active and the wrapped behaviour wants it.
            get { return activePredicate() && behaviour.IsToolbarVisible; }
        }

        public void OnGameCommandSketch(bool isEraserMode, int? widthIndex, int? colourIndex)
        {
            if (activePredicate()) behaviour.OnGameCommandSketch(isEraserMode, widthIndex, colourIndex);
        }
    }
}
