/*
 * Fills a carousel panel with one feed tile per item of the requested page and, for solo content,
 * adds a label built from the URL in the item's text. The FeedItemCollection given to the
 * constructor is initialized on the first Build and then supplies the items and their count for
 * each page. Configure resets the panel's offset to 0 and stores the panel in the CarouselPosition
 * given to the constructor, so that object holds the same panel instance that this behaviour
 * configured.
 */
using System;
using MILATOR.Response.Core;
using MILATOR.Response.Webgame;
using MILATOR.Wordwall.Core.Behaviours.Build;
using MILATOR.Wordwall.Core.Behaviours.Helpers;
using MILATOR.Wordwall.Core.Behaviours.SharedObjects.Feed;
using MILATOR.Wordwall.Core.ContentDatas;
using MILATOR.Wordwall.Core.GameOptions;
using MILATOR.Wordwall.Core.ObjectDatas.Label;
using MILATOR.Wordwall.Core.ObjectDatas.Tile;
using MILATOR.Wordwall.Core.ObjectPanel;
using MILATOR.Wordwall.Core.View;
using MILATOR.Wordwall.Localization;

namespace MILATOR.Wordwall.Core.Behaviours.ObjectPanel
{
    internal class CarouselObjectPanelBehaviour : SilentBehaviour, IObjectPanelBehaviour
    {

        private readonly FeedItemCollection feedItems;
        private readonly CarouselPosition carouselPosition;

        public CarouselObjectPanelBehaviour(FeedItemCollection feedItems, CarouselPosition carouselPosition)
        {
            this.feedItems = feedItems;
            this.carouselPosition = carouselPosition;
        }

        public void Build(View.ThemeCapabilities themeCapabilities, int pageIndex)
        {
            // Initialization runs only once; later Build calls for other pages reuse the same
            // collection.
            if (!feedItems.IsInitialized)
                feedItems.Initialize();
            if (Game.ContentData is SoloData)
            {
                var item = ((SoloData)(Game.ContentData)).SoloItem;
                String title; String url;
                // ProcessUrl returns a title and a url through out parameters; only url is used
                // for the label.
                WebfeedHelper.ProcessUrl(item.Text, out title, out url);
                FeedLabelData typedLabel = new FeedLabelData(url);
                Game.ViewModel.Labels.Add(typedLabel);
            }
            // The loop index is the position within the page, passed to GetItem together with
            // pageIndex, so tile indices restart at 0 on every page.
            var max = feedItems.GetCount(pageIndex);
            for (int i = 0; i < max; i++)
			{
                var item = feedItems.GetItem(i, pageIndex);
                var tile = new FeedTileData(item, i);
                Game.ViewModel.Tiles.Add(tile);
			}
        }

        public override Wordwall.Core.View.ThemeCapabilities GetThemeRequirements()
        {
            return new Wordwall.Core.View.ThemeCapabilities { SquareTile = true, LabelControl = true };
        }

        public void Configure(IObjectPanel panel)
        {
            ICarouselObjectPanel carousel = (ICarouselObjectPanel)panel;
            // The offset is reset before the panel is handed to carouselPosition, so it starts at
            // the first item.
            carousel.Offset = 0;
            carouselPosition.ObjectPanel = carousel;
        }

        public bool IsTilesVisibleAtStart { get { return false; } }

        public Type ObjectPanelType
        {
            get
            {
                return typeof(ICarouselObjectPanel);
            }
        }
    }
}
