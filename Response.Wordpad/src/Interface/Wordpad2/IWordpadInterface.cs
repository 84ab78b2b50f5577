/*
 * Receiving side of a Wordpad interface: raw device packets, game shutdown, and per-player updates
 * carrying an untyped hint.
 */
using MILATOR.Response.Wordpad.Device;
using MILATOR.Response.Wordpad.Game;

namespace MILATOR.Response.Wordpad.Interface.Wordpad2
{
    public interface IWordpadInterface
    {
        void OnWordpadDevicePacket(DataPacket packet);

        void OnGameEventShutdown();

        void OnWordpadEventUpdate(WordpadPlayer player, object hint);
    }
}
