using System;
using System.Linq;
using MILATOR.Wordwall.Localization;

namespace MILATOR.Wordwall.Services
{
    internal class DeviceHelper
    {
        // Online help pages for improving device recognition
        private const string neitherHelpUrl = "no-whitelist";
        private const string blackHelpUrl = "blacklist";

        // Store these device Ids when we need to record that a template has no device info
        private const int deviceId_NoInfo = -2;
        private const int deviceId_NeitherBlackOrWhite = -1;

        // This must correspond to the Id of the Dictonardy.Device SMART Board MT/Smart Player SBM280 in the DeviceRule table.
        private const int deviceId_SBSMTVDEVICE = 1;

        private WordwallEntities _context;

        // PUBLIC

        public DeviceHelper(WordwallEntities context)
        {
            this._context = context;
        }

        /// <summary>
        /// Retrieves device information for a template from a list of device codes
        /// </summary>
        /// <param name="devices">Comma-separated list of device codes</param>
        /// <param name="capabilityId">The Capability to analyse</param>
        /// <param name="deviceInfluence">The type of influence and its source</param>
        /// <param name="deviceInfluenceError">The localised error message</param>
        /// <returns>The Id of any rule which led us to the given device influence. If we can't
        /// analyse this template, returns a specific "no info" device id.</returns>
        public int GetDeviceInfluence(
            string devices,
            int capabilityId,
            out DeviceInfluenceEnum deviceInfluence,
            out string deviceInfluenceError,
            out string deviceInfluenceHelpUrl)
        {
            deviceInfluenceError = null;
            deviceInfluenceHelpUrl = null;

            // An empty list is treated as whitelisted but reports the "no info" id rather than a
            // rule id.
            if (String.IsNullOrWhiteSpace(devices))
            {
                deviceInfluence = DeviceInfluenceEnum.Whitelisted;
                return deviceId_NoInfo;
            }

            try
            {
                // Codes are separated by carriage returns only, so a trailing '\n' stays on each
                // following entry; FindDeviceCodes still finds VID_/PID_ inside it.
                string[] deviceStrs = devices.Split('\r');

                foreach (string txt in deviceStrs)
                {
                    string vid;
                    string pid;

                    if (this.FindDeviceCodes(txt, out vid, out pid))
                    {
                        string vidClosure = vid;

                        var matches = from d in _context.DeviceRules
                                      where d.VID == vidClosure
                                      select d;

                        foreach (var device in matches)
                        {
                            // A rule with an empty PID matches every product from that vendor.
                            // Rules are checked in the order the query returns them, and the first
                            // match decides the result.
                            if (String.IsNullOrEmpty(device.PID) || device.PID.Trim() == pid)
                            {
                                // A matching rule whitelists only when its capability equals the
                                // one asked about; any other capability on a matching rule
                                // blacklists.
                                if (device.CapabilityId == capabilityId)
                                {
                                    deviceInfluence = DeviceInfluenceEnum.Whitelisted;
                                }
                                else
                                {
                                    deviceInfluenceHelpUrl = blackHelpUrl;
                                    deviceInfluenceError = Resources.MessageHardwareBlackDeviceWarning;
                                    deviceInfluence = DeviceInfluenceEnum.Blacklisted;
                                }
                                // Returns on the first matching code, so later lines in the list
                                // are never examined.
                                return device.Id;
                            }
                        }
                    }
                    else
                    {
                        // A SMART Board has almost exactly the same ID as a Mimio DualBoard (but with slightly different product label). 
                        // It's easier to treat them all the same as Mimio devices.
                        if (txt.Contains("SBSMTVDEVICE") && txt.Contains("2D595CA7"))
                        {
                            if (capabilityId == (int)CapabilityEnum.Mimio)
                            {
                                deviceInfluence = DeviceInfluenceEnum.Whitelisted;
                            }
                            else
                            {
                                deviceInfluenceHelpUrl = blackHelpUrl;
                                deviceInfluenceError = Resources.MessageHardwareBlackDeviceWarning;
                                deviceInfluence = DeviceInfluenceEnum.Blacklisted;
                            }
                            return deviceId_SBSMTVDEVICE;
                        }
                    }
                }
            }
            catch (Exception)
            {
            }

            // Reached when no line matched a rule, including when every line lacked codes.
            deviceInfluenceHelpUrl = neitherHelpUrl;
            deviceInfluenceError = Resources.MessageHardwareNoDeviceWarning;
            deviceInfluence = DeviceInfluenceEnum.NeitherBlackOrWhitelisted;
            return deviceId_NeitherBlackOrWhite;
        }

        /// <summary>
        /// Does the capability actually affect device assessment?
        /// </summary>
        /// <param name="capabilityId">The capability to check</param>
        public bool IsDeviceRelevant(WordwallEntities context, int capabilityId)
        {
            Capability capability = DatabaseHelper.GetCapability(context, capabilityId);
            if (capability != null && (capability.BlackTemplates != null || capability.WhiteTemplates != null))
            {
                return true;
            }
            return false;
        }

        // Nothing specific to our database here. I'm leaving the method in DeviceHelper
        // because it's only used here.
        public string SimplifyDeviceId(string deviceId)
        {
            // Example: "usb\vid_1234&pid_5678&mi_00\7&abc" becomes "USB\VID_1234&PID_5678".
            deviceId = deviceId.ToUpper();

            int slash1Index = deviceId.IndexOf('\\');
            // If there is no first backslash, slash1Index is -1 and the search starts at 0, so a
            // single backslash is treated as the second one and the string is cut there.
            int slash2Index = deviceId.IndexOf('\\', slash1Index + 1);
            if (slash2Index != -1)
            {
                deviceId = deviceId.Substring(0, slash2Index);
            }

            int miIndex = deviceId.IndexOf("&MI_");
            if (miIndex != -1)
            {
                deviceId = deviceId.Substring(0, miIndex);
            }

            return deviceId;
        }

        // PRIVATE

        /// <summary>
        /// Finds a device's vendor and product codes from a longer string
        /// </summary>
        /// <param name="text">The string to search</param>
        /// <param name="vid">Receives the found vendor code</param>
        /// <param name="pid">Receives the found product code</param>
        /// <returns>True if we found codes; false otherwise</returns>
        private bool FindDeviceCodes(string text, out string vid, out string pid)
        {
            int vidIndex = text.IndexOf("VID_");
            // Needs the 4 characters after "VID_", so vidIndex + 8 must not exceed the length.
            if (vidIndex == -1 || vidIndex + 8 > text.Length)
            {
                vid = null;
                pid = null;
                return false;
            }
            int pidIndex = text.IndexOf("PID_");
            if (pidIndex == -1 || pidIndex + 8 > text.Length)
            {
                vid = null;
                pid = null;
                return false;
            }
            // Codes are always exactly 4 characters, and case is kept as in the text, so they are
            // compared to rule VIDs and PIDs as they are stored.
            vid = text.Substring(vidIndex + 4, 4);
            pid = text.Substring(pidIndex + 4, 4);
            return true;
        }
    }
}
