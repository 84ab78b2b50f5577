using MILATOR.Wordwall.Core.ObjectDatas;
using MILATOR.Wordwall.Core.View;

namespace MILATOR.Wordwall.Core.Behaviours.Input
{
    /// <summary>
    /// Base for gesture input behaviours that run in the normal input mode
    /// </summary>
    internal abstract class SwipeGestureInputBehaviour : SilentBehaviour, IGestureInputBehaviour
    {
        public abstract string Instruction { get; }

        public abstract void OnObjectCommandGestureInput(ObjectData obj, GestureInfo gesture);

        /// <summary>
        /// Every subclass runs in the normal input mode; only the gesture handling and instruction
        /// differ.
        /// </summary>
        public InputModeEnum Mode
        {
            get { return InputModeEnum.Normal; }
        }
    }
}
