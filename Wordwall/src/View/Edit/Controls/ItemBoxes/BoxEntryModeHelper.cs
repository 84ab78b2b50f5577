/*
 * Wrappers that ask EntryModeHelper whether a RichSubitemBox's entry mode allows images, text or
 * equations; a null box allows none of them.
 */
using MILATOR.Wordwall.Core.ContentDatas;

namespace MILATOR.Wordwall.View.Edit.Controls.ItemBoxes
{
    public static class BoxEntryModeHelper 
    {
        // -------------------- Interface --------------------

        public static bool IsImageAllowed(RichSubitemBox box)
        {
            // A missing box answers false instead of throwing, so callers can pass a possibly null
            // box directly.
            if (box == null)
                return false;
            return EntryModeHelper.IsImageAllowed(box.EntryMode);
        }

        public static bool IsTextAllowed(RichSubitemBox box)
        {
            if (box == null)
                return false;
            return EntryModeHelper.IsTextAllowed(box.EntryMode);
        }

        public static bool IsEquationAllowed (RichSubitemBox box)
        {
            if (box == null)
                return false;
            return EntryModeHelper.IsEquationAllowed(box.EntryMode);
        }
    }
}
