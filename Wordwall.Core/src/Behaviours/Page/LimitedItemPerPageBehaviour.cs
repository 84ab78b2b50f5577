/*
 * Sets the page count from a user-adjustable "pages" spin option. The option is capped by the
 * number of content items, so there are never more pages than items.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using MILATOR.Wordwall.Core.GameOptions;
using MILATOR.Wordwall.Localization;

namespace MILATOR.Wordwall.Core.Behaviours.Page
{
    internal class LimitedItemPerPageBehaviour : PageBehaviour
    {
        readonly SpinGameOption pagesProperty;

        public LimitedItemPerPageBehaviour(int defaultLimit, int minimumLimit = 1, int maximumLimit = 999)
        {
            // The option's range comes from the constructor: 1 to 999 unless the caller sets other
            // limits.
            this.pagesProperty = new SpinGameOption(Properties.Xml.PagesProperty, defaultLimit, Resources.OptionPages, minimumLimit, maximumLimit);
        }

        public override System.Collections.Generic.IEnumerable<GameOption> GetOptions()
        {
            return new GameOption[] { pagesProperty };
        }

        #region Page Behaviours

        public override int PageCount
        {
            // For example, 12 items with the option at 5 give 5 pages, and 3 items give 3.
            get { return Math.Min(Game.ContentData.Items.Count, pagesProperty.Value); }
        }

        public int WebgamePageCount
        {
            // Returns the same value as PageCount.
            get { return PageCount; }
        }

        #endregion
    }
}
