/*
 * Shows an adorner on an object while the pointer is over it and removes it on leaving, by turning
 * HighlightOn into an adorner-add event and HighlightOff into an adorner-remove event through
 * Game.
 */
using System;
using MILATOR.Wordwall.Core.ObjectDatas;
using MILATOR.Wordwall.Core.ObjectDatas.Object.Interfaces;
using MILATOR.Wordwall.Core.ObjectDatas.Tile;
using MILATOR.Wordwall.Core.View;
using MILATOR.Wordwall.Localization;

namespace MILATOR.Wordwall.Core.Behaviours.Input
{
    /// <summary>
    /// Adds an appropriate adorner when a tile is hovered over, and removes when leaving
    /// </summary>
    internal class HoverToAdornGestureInputBehaviour : SilentBehaviour, IGestureInputBehaviour
    {
        public string Instruction { get { return null; } }
        public InputModeEnum Mode { get { return InputModeEnum.Undefined; } }

        public void OnObjectCommandGestureInput(ObjectData obj, GestureInfo gesture)
        {
            if (obj == null) { return; }
            
            // Objects that do not implement IInteractiveObjectData pass through; only those
            // reporting IsInteractive false are skipped.
            if (obj as IInteractiveObjectData != null)
            {
                if (!((IInteractiveObjectData)obj).IsInteractive)
                {
                    return;
                }
            }
            
            // Any other gesture type falls through both checks and does nothing.
            if (gesture.Type == GestureEnum.HighlightOn)
            {
                Game.InvokeObjectEventAdornerAdd(obj);
            }
            if (gesture.Type == GestureEnum.HighlightOff)
            {
                Game.InvokeObjectEventAdornerRemove(obj);
            }
        }
    }
}
