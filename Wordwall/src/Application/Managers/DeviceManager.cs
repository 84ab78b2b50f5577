using System;
using System.Management;
using System.Text;

namespace MILATOR.Wordwall.Application.Managers
{
    /// <summary>
    /// Lists the displays and USB devices of this machine for the login request, so that the web
    /// service can match them against its device rules. Each device is one line
    /// "deviceId,name,manufacturer" ended by a carriage return; a list that cannot be read is null.
    /// </summary>
    public static class DeviceManager
    {
        /// <summary>
        /// The monitors of this machine
        /// </summary>
        public static string GetDisplayDeviceList()
        {
            return Query("SELECT PNPDeviceID, Name, MonitorManufacturer FROM Win32_DesktopMonitor", "MonitorManufacturer", false);
        }

        /// <summary>
        /// The USB devices of this machine; with isVidPidOnly, only those whose id holds a vendor
        /// and product id (VID_xxxx, PID_xxxx), which are the ones the device rules can name.
        /// </summary>
        public static string GetUsbDeviceList(bool isVidPidOnly)
        {
            return Query("SELECT PNPDeviceID, Name, Manufacturer FROM Win32_PnPEntity WHERE PNPDeviceID LIKE 'USB%'", "Manufacturer", isVidPidOnly);
        }

        private static string Query(string wql, string manufacturerProperty, bool isVidPidOnly)
        {
            try
            {
                StringBuilder list = new StringBuilder();
                using (ManagementObjectSearcher searcher = new ManagementObjectSearcher(wql))
                {
                    foreach (ManagementBaseObject device in searcher.Get())
                    {
                        string id = Field(device, "PNPDeviceID");
                        if (string.IsNullOrEmpty(id) || (isVidPidOnly && (id.IndexOf("VID_", StringComparison.OrdinalIgnoreCase) < 0 || id.IndexOf("PID_", StringComparison.OrdinalIgnoreCase) < 0)))
                        {
                            continue;
                        }

                        list.Append(id).Append(',').Append(Field(device, "Name")).Append(',').Append(Field(device, manufacturerProperty)).Append('\r');
                    }
                }
                return list.ToString();
            }
            catch (Exception)
            {
                return null;
            }
        }

        /// <summary>
        /// A property as text, without the commas and line ends that separate the list.
        /// </summary>
        private static string Field(ManagementBaseObject device, string name)
        {
            object value = device[name];
            return value == null ? string.Empty : value.ToString().Replace(",", " ").Replace("\r", " ").Replace("\n", " ");
        }
    }
}
