/*
 * Declares an input behaviour that handles a chip mouse gesture, given the player, the container
 * object and the gesture.
 */
using MILATOR.Response.Core;
using MILATOR.Wordwall.Core.ObjectDatas;
using MILATOR.Wordwall.Core.View;

namespace MILATOR.Wordwall.Core.Behaviours.Input
{
    internal interface IChipInputBehaviour : IInputBehaviour
    {
        void OnChipCommandMouseGesture(Player player, ObjectData container, GestureEnum gesture);
    }
}
