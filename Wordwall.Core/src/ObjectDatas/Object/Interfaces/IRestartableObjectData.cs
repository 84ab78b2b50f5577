/*
 * Contract for object data that can restart and report whether restarting is available.
 */
namespace MILATOR.Wordwall.Core.ObjectDatas.Object.Interfaces
{
    public interface IRestartableObjectData
    {
        void Restart();
        bool IsRestartAvailable { get; }
    }
}
