/*
 * Defines a listener for Wordpad status changes, the registration and device status enumerations,
 * and a delegate for device-change events.
 */
namespace MILATOR.Response.Wordpad.Device
{
	public interface IWordpadStatusListener
	{
        /// <summary>
        /// Old and new values arrive together, so a listener can tell which transition happened
        /// without keeping its own copy of the previous status.
        /// </summary>
        void OnWordpadStatusChanged(WordpadDevice device, WordpadStatusEnum oldStatus, WordpadStatusEnum newStatus, bool wasAvailable, bool isAvailable);
    }

    public enum RegistrationEnum
    {
        Requested,
        Confirmed,
        Rejected,
        Ignored,
        Kicked
    }

    public enum WordpadStatusEnum
    {
        Disconnected,
        Connected,
        Initialized,
        Active,
        Sleeping,
        Error,
        BadFirmware,
        TimedOut
    }

    /// <summary>
    /// Its signature matches both IWmDeviceChangeListener methods, so either can be attached
    /// through this delegate type.
    /// </summary>
    public delegate void WmDeviceEventHandler(object sender, WmDeviceChangeEventArgs e);
}
