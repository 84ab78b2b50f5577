/*
 * Gives one sketch page per content item. Navigation, adding and removing keep ContentData.Items
 * and the view model's pages in step. All pages share the place at Places[0]. After each page
 * change, UpdateSettings copies the current eraser, width and colour choices onto that place.
 */
using MILATOR.Wordwall.Core.Behaviours.SharedObjects.Sketch;
using MILATOR.Wordwall.Core.ContentDatas;
using MILATOR.Wordwall.Core.GameOptions;
using MILATOR.Wordwall.Core.ObjectDatas;
using MILATOR.Wordwall.Core.ObjectDatas.Place;
using MILATOR.Wordwall.Localization;

namespace MILATOR.Wordwall.Core.Behaviours.Page
{
    internal class SketchPerPageBehaviour : PageBehaviour
    {
        SketchSettings sketchSettings;

        public SketchPerPageBehaviour(SketchSettings sketchSettings)
        {
            this.sketchSettings = sketchSettings;
        }

        #region Page Behaviours

        public override int PageCount
        {
            get { return Game.ContentData.Items.Count; }
        }

        public override bool CanAddPage
        {
            get { return true; }
        }

        public override bool CanRemovePage
        {
            // At least one page must remain; OnPageRemove clears the last one instead of deleting
            // it.
            get { return PageCount > 1; }
        }

        /// <summary>
        /// Both navigation commands do nothing at either end of the range.
        /// </summary>
        public override void OnGameCommandPreviousPage()
        {
            if (PageIndex > 0)
            {
                Game.InvokePanelEventPage(--PageIndex, false);
                UpdateSettings();
            }
        }

        public override void OnGameCommandNextPage()
        {
            if (PageIndex < PageCount - 1)
            {
                Game.InvokePanelEventPage(++PageIndex, false);
                UpdateSettings();
            }
        }

        /// <summary>
        /// Puts the new page straight after the current one and moves onto it. At index 0 of 3
        /// pages, an item is inserted at 1 and OnGameCommandNextPage then moves to page 1.
        /// </summary>
        public override void OnPageAdd()
        {
            // True when the current page is the last one, so appending gives the same order as
            // inserting.
            if (PageCount == PageIndex + 1)
            {
                // We're at the end anyway, so simply add the page
                Game.ContentData.Items.Add(new Item());
                Game.ViewModel.AddPage();
            }
            else {
                // There are more pages after this one
                Game.ContentData.Items.Insert(PageIndex + 1, new Item());
                Game.ViewModel.InsertPage(PageIndex + 1);
            }

            OnGameCommandNextPage();
        }

        public override void OnPageRemove()
        {
            // Returns early when there are no items.
            if (PageCount == 0)
                return;

            // With a single page, its strokes are wiped, so the page stays but is blank.
            if (PageCount == 1)
            {
                // Erase paper but keep page
                var place = (SketchPlaceData)Game.ViewModel.Places[0];
                place.Strokes.Clear();
                Game.InvokeObjectEventSketchUpdate(place, null);
                UpdateSettings();
            }
            else {
                // Remove the item at the current index
                Game.ContentData.Items.RemoveAt(PageIndex);
                Game.ViewModel.RemovePage(PageIndex);

                // For example, removing index 2 of 3 pages leaves 2 pages with PageIndex still 2,
                // so it steps back to page 1.
                if (PageIndex == PageCount)
                {
                    // Removed the last one, zoom back to the new last one
                    OnGameCommandPreviousPage();
                }
                else {
                    // Otherwise the same index now shows the page that followed the removed one.
                    Game.InvokePanelEventPage(PageIndex, true);
                    UpdateSettings();
                }
            }
        }

        /// <summary>
        /// Needed after each page change so the shared place keeps the current eraser, width and
        /// colour choices.
        /// </summary>
        private void UpdateSettings()
        {
            // Update the multipage place with all of the current settings
            var place = (SketchPlaceData)Game.ViewModel.Places[0];
            place.IsEraserMode = sketchSettings.IsEraserMode;
            place.WidthIndex = sketchSettings.WidthIndex;
            place.ColourIndex = sketchSettings.ColourIndex;

            Game.InvokeObjectEventUpdate(place);
        }

        #endregion
    }
}
