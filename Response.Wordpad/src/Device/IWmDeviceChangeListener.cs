/*
 * Callback contract for device arrival and removal; both methods take the same sender and
 * WmDeviceChangeEventArgs pair.
 */
namespace MILATOR.Response.Wordpad.Device
{
	public interface IWmDeviceChangeListener
	{
		void OnWmDeviceChangeInserted (object sender, WmDeviceChangeEventArgs e);
		void OnWmDeviceChangeRemoved(object sender, WmDeviceChangeEventArgs e);
	}
}
