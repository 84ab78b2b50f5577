/*
 * Internal contract for object data holding an integer value that can be incremented, decremented
 * or set directly.
 */
namespace MILATOR.Wordwall.Core.ObjectDatas.Object.Interfaces
{
    interface IScorableObjectData
    {
        void IncrementValue();
        void DecrementValue();
        void SetValue(int value);
    }
}
