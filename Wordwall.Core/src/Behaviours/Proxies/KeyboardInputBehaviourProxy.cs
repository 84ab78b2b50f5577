/*
 * Gates a keyboard input behaviour with a predicate checked on every call. While it returns true,
 * text, control keys, focus and initialisation pass through. Otherwise commands are dropped and
 * queries return null or Undefined.
 */
using System;
using MILATOR.Wordwall.Core.Behaviours.Input;
using MILATOR.Wordwall.Core.Behaviours.Input.Keyboard;
using MILATOR.Wordwall.Core.ObjectDatas.Tile;
using MILATOR.Wordwall.Core.View;

namespace MILATOR.Wordwall.Core.Behaviours.Proxies
{
    internal class KeyboardInputBehaviourProxy : BehaviourProxy, IKeyboardInputBehaviour
    {
        readonly Func<bool> activePredicate;
        readonly IKeyboardInputBehaviour behaviour;

        public KeyboardInputBehaviourProxy(IKeyboardInputBehaviour behaviourIn, Func<bool> activePredicateIn)
            : base(behaviourIn)
        {
            this.behaviour = behaviourIn;
            this.activePredicate = activePredicateIn;
        }


        public string Instruction
        {
            get { return activePredicate() ? behaviour.Instruction : null; }
        }

        public InputModeEnum Mode
        {
            get { return activePredicate() ? behaviour.Mode : InputModeEnum.Undefined; }
        }

        public void SetFocus(TileData tile)
        {
            if (activePredicate()) behaviour.SetFocus(tile);
        }

        public TileData FocusObject
        {
            // When inactive, this reports null. A caller testing FocusObject for null sees that as
            // "no focused tile", even if the wrapped behaviour has one.
            get { return activePredicate() ? behaviour.FocusObject : null; }
        }

        public void OnGameCommandKeyboardText(char text)
        {
            if (activePredicate()) behaviour.OnGameCommandKeyboardText(text);
        }

        public void OnGameCommandKeyboardControl(KeyboardControlEnum control)
        {
            if (activePredicate()) behaviour.OnGameCommandKeyboardControl(control);
        }

        /// <summary>
        /// Initialisation is skipped too if the predicate is false when this is called.
        /// </summary>
        public void Initialize()
        {
            if (activePredicate()) behaviour.Initialize();
        }
    }
}
