/*
 * Declares a gesture input behaviour in the Multi input mode with no instruction text, which
 * checks each incoming gesture with GestureHelper.IsGestureFlick.
 */
using MILATOR.Wordwall.Core.ObjectDatas;
using MILATOR.Wordwall.Core.View;
using MILATOR.Wordwall.Localization;

namespace MILATOR.Wordwall.Core.Behaviours.Input
{
    internal class MultiTapToColourGestureInputBehaviour : SilentBehaviour, IGestureInputBehaviour
    {
        /// <summary>
        /// The hover, hold and tap behaviours shown report Undefined instead.
        /// </summary>
        public InputModeEnum Mode { get { return InputModeEnum.Multi; } }

        public void OnObjectCommandGestureInput(ObjectData obj, GestureInfo gesture)
        {
            if (Behaviours.Helpers.GestureHelper.IsGestureFlick(gesture))
            {
            }
        }

        public string Instruction { get { return null; } }
    }
}
