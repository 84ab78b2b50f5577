/*
 * Errors raised for the wordpad device, all derived from one abstract base. There are four
 * concrete kinds: an unrecognised or excessive font character, a memory overrun, no response, and
 * a firmware version mismatch. All messages except the font one come from localized resources.
 */
using System;
using MILATOR.Response.Wordpad.Interface.Firmware;
using MILATOR.Wordwall.Localization;

namespace MILATOR.Response.Wordpad.Interface
{
    public abstract class WordpadException : Exception
    {
        public WordpadException(string message)
            : base(message)
        {
        }
    }

    public class WordpadFontException : WordpadException
    {
        public WordpadFontException()
            : base("Font character not recognised or too many different font characters")
        {
        }
    }

    public class WordpadMemoryException : WordpadException
    {
        public WordpadMemoryException()
            : base(Resources.MessageHardwareErrorOverrunBody)
        {
        }
    }

    public class WordpadTimeOutException : WordpadException
    {
        public WordpadTimeOutException()
            : base(Resources.MessageHardwareErrorNoResponseBody)
        {
        }
    }

    public class WordpadBadFirmwareException : WordpadException
    {
        /// <summary>
        /// Both version numbers are converted to text by ProgramHelper and formatted into the
        /// localized upgrade message in the order given.
        /// </summary>
        public WordpadBadFirmwareException(int v1, int v2)
            : base(string.Format(Resources.MessageFirmwareUpgrade, ProgramHelper.ConvertVersionToText(v1), ProgramHelper.ConvertVersionToText(v2)))
        {
        }
    }
}
