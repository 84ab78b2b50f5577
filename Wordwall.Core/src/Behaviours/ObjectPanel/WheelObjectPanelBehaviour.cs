/*
 * Builds a wheel game: one arrow static and one segment tile per content item. Each segment gets
 * an equal share of 360 degrees and a rotation that grows with its position, so together the
 * segments go once around the circle. The shuffle option decides the order in which items are
 * taken, and the face chosen at construction is passed to every segment. Configure leaves the
 * panel unchanged.
 */
using System.Collections.Generic;
using MILATOR.Wordwall.Core.Behaviours.Build;
using MILATOR.Wordwall.Core.Behaviours.Helpers;
using MILATOR.Wordwall.Core.GameOptions;
using MILATOR.Wordwall.Core.ObjectDatas.Static;
using MILATOR.Wordwall.Core.ObjectDatas.Tile;
using MILATOR.Wordwall.Core.ObjectDatas.Tile.Enumerations;
using MILATOR.Wordwall.Core.ObjectPanel;
using MILATOR.Wordwall.Core.View;
using MILATOR.Wordwall.Localization;

namespace MILATOR.Wordwall.Core.Behaviours.ObjectPanel
{
	/// <summary>
    /// Building for the Wheel - a game with a group of images arranged in sections of a circle
    /// </summary>
    class WheelObjectPanelBehaviour : SilentBehaviour, IObjectPanelBehaviour, IBuildBehaviour
    {
        /// <summary>
        /// Check option exposed through GetOptions; its value is passed to
        /// BuildHelper.CreateShuffleList when Build orders the items.
        /// </summary>
        readonly CheckGameOption shuffleProperty = new CheckGameOption(Core.Properties.Xml.ShuffleProperty, false, Resources.OptionShuffle, true);

        private FaceEnum frontOrBack;

        public WheelObjectPanelBehaviour(FaceEnum frontOrBack)
        {
            this.frontOrBack = frontOrBack;
        }

        public override IEnumerable<GameOption> GetOptions()
        {
            return new List<GameOption> { shuffleProperty };
        }

        public override ThemeCapabilities GetThemeRequirements()
        {
            return new ThemeCapabilities { SegmentTile = true };
        }
        
        public void Configure(IObjectPanel panel)
        {
        }

        public System.Type ObjectPanelType
        {
            get { return typeof (IWheelObjectPanel); }
        }

        public void Build(ThemeCapabilities themeCapabilities, int pageIndex)
        {
            var wheelPanel = Game.ViewModel;

            // The result is read as a map from wheel position to content item index.
            var shuffleList = BuildHelper.CreateShuffleList(Game.ContentData.Items.Count, this.shuffleProperty.Value, 0);

            var staticData = new StaticData(StaticEnum.WheelArrowRight);
            wheelPanel.Statics.Add(staticData);

            // Each segment spans 360 divided by the item count. For example, 8 items give 45
            // degrees each, with rotations 0, 45, and so on up to 315. With no items, the loop
            // adds no tiles.
            var angle = 360.0 / Game.ContentData.Items.Count;
            var rotation = 0.0;

			for (int index = 0; index < Game.ContentData.Items.Count; index++)
			{
				var contentItem = Game.ContentData.Items[shuffleList[index]];
				// index is the position on the wheel, not the item's original position in the
				// content list.
				var data = new SegmentTileData(contentItem, angle, rotation, index, this.frontOrBack);

				wheelPanel.Tiles.Add(data);

				rotation += angle;
			}
        }

        public bool IsTilesVisibleAtStart
        {
            get
            {
                return false;
            }
        }
    }
}
