/*
 * Declares an input behaviour that receives gesture information together with the object
 * concerned.
 */
using MILATOR.Wordwall.Core.ObjectDatas;
using MILATOR.Wordwall.Core.View;

namespace MILATOR.Wordwall.Core.Behaviours.Input
{
    internal interface IGestureInputBehaviour : IInputBehaviour
    {
        void OnObjectCommandGestureInput(ObjectData obj, GestureInfo gesture);
    }
}
