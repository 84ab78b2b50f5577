/*
 * Sets or clears an object's IsHighlighted flag as the pointer enters or leaves it, then raises an
 * update event so the view picks up the new state; null objects and interactive objects reporting
 * IsInteractive false are left alone.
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
    /// Mark tile as highlighted when hovered over, unmark when leaving.
    /// </summary>
    internal class HoverToHighlightGestureInputBehaviour : SilentBehaviour, IGestureInputBehaviour
    {
        public InputModeEnum Mode { get { return InputModeEnum.Undefined; } }
        public string Instruction { get { return null; } }
        
        public void OnObjectCommandGestureInput(ObjectData obj, GestureInfo gesture)
        {
            if (obj == null) { return; }
            
            if(obj as IInteractiveObjectData != null)
            {
                if(!((IInteractiveObjectData)obj).IsInteractive)
                {
                    return;
                }
            }
            
            if (gesture.Type == GestureEnum.HighlightOn)
            {
                // The flag is written before the update event, so listeners see the new value.
                obj.IsHighlighted = true;
                Game.InvokeObjectEventUpdate(obj);
                // Returning here keeps the HighlightOff check from being reached after a
                // HighlightOn.
                return;
            }
            if (gesture.Type == GestureEnum.HighlightOff)
            {
                obj.IsHighlighted = false;
                Game.InvokeObjectEventUpdate(obj);
            }
        }
    }
}
