/*
 * Holds one circular node of a spider diagram, linked to a Parent with a Children list. The first
 * constructor makes a node without a parent. The second makes either a centre, from a blank
 * level-0 item, or an item node that records its level, position and parent for Restart. The third
 * makes a "+" add node. Restart puts a node back under its starting parent by appending it to that
 * parent's Children. ClearChildren empties a node's own list.
 */
using System.Collections.Generic;
using MILATOR.Wordwall.Core.ContentDatas;
using MILATOR.Wordwall.Core.ObjectDatas.Object.Interfaces;
using MILATOR.Wordwall.Core.ObjectDatas.Spoke;
using MILATOR.Wordwall.Core.ObjectDatas.Tile.Enumerations;
using MILATOR.Wordwall.Core.ObjectDatas.Tile.Interfaces;
using MILATOR.Wordwall.Toolbox.Xml;

namespace MILATOR.Wordwall.Core.ObjectDatas.Tile
{
    public class SpiderTileData : TileData, ISpokedTileData, IRestartableObjectData
    {
        private int startingLevel;
        private int startingPosition;
        private SpiderTileData startingParent;

        /// <summary>
        /// Level, Position and the starting fields keep their defaults of 0 and null. A Restart
        /// therefore sets Level 0, Position 0 and Parent null.
        /// </summary>
        public SpiderTileData(string content, int paletteIndex)
        {
            PrimaryText = content;
            PaletteIndex = paletteIndex;
            Shape = TileShapeEnum.Circular;
            FaceShown = FaceEnum.Front;
            Children = new List<SpiderTileData>();
            CircularTileType = CircularTileShapeEnum.Node;
        }

        public SpiderTileData(Item item, SpiderTileData parent, int level, int position)
        {
            MemoryItem = item;
            // A level-0 item with blank text becomes the centre. The early return leaves the
            // starting fields at 0 and null, and leaves the parent argument unused.
            if (item != null && level == 0 && string.IsNullOrWhiteSpace(item.Text))
            {
                PrimaryText = null;
                PaletteIndex = -1;
                Shape = TileShapeEnum.Circular;
                CircularTileType = CircularTileShapeEnum.Centre;
                Position = 0;
                Level = 0;
                Parent = null;
                FaceShown = FaceEnum.Front;
                Children = new List<SpiderTileData>();
                return;
            }

            if (item != null)
                PrimaryText = item.Text.StripTags();

            // With no item, the text is an empty string.
            if (PrimaryText == null)
                PrimaryText = string.Empty;

            // Each level gets its own palette index.
            PaletteIndex = level;
            Shape = TileShapeEnum.Circular;
            Position = position;
            Level = level;
            Parent = parent;
            FaceShown = FaceEnum.Front;
            Children = new List<SpiderTileData>();
            CircularTileType = CircularTileShapeEnum.Node;
            startingLevel = Level;
            startingPosition = Position;
            startingParent = Parent;
        }

        /// <summary>
        /// Builds a "+" node of the Add type. It does not record a starting state.
        /// </summary>
        public SpiderTileData(SpiderTileData parent, int level, int position)
        {
            PrimaryText = "+";
            PaletteIndex = level;
            Shape = TileShapeEnum.Circular;
            Position = position;
            Level = level;
            Parent = parent;
            FaceShown = FaceEnum.Front;
            Children = new List<SpiderTileData>();
            CircularTileType = CircularTileShapeEnum.Add;
        }

        public List<SpiderTileData> Children { get; private set; }

        public SpiderTileData Parent { get; set; }

        public int Position { get; set; }

        public override CircularTileShapeEnum? CircularTileType { get; set; }

        public Item MemoryItem { get; private set; }

        public int Level { get; set; }

        /// <summary>
        /// Nodes under the same parent share that parent's hash code as their zoom group. Nodes
        /// without a parent use 0.
        /// </summary>
        public override int? ZoomGroup
        {
            get
            {
                return Parent != null ? Parent.GetHashCode() : 0;
            }
        }

        /// <summary>
        /// Only Level and Position are traded. Parent and Children links stay as they were. The
        /// cast throws InvalidCastException for any other tile type.
        /// </summary>
        public override bool Swap(TileData otherTile)
        {
            var otherSpiderTile = (SpiderTileData)otherTile;
            var position = Position;
            Position = otherSpiderTile.Position;
            otherSpiderTile.Position = position;
            var level = Level;
            Level = otherSpiderTile.Level;
            otherSpiderTile.Level = level;
            return true;
        }

        public TileData SpokePartner
        {
            get { return Parent; }
        }

        public SpokeData SpokeData { get; set; }

        /// <summary>
        /// Appends this node to the starting parent's Children without checking whether it is
        /// already there. It also clears IsEliminated.
        /// </summary>
        public void Restart()
        {
            Level = startingLevel;
            Position = startingPosition;
            Parent = startingParent;
            if (Parent != null)
                Parent.Children.Add(this);
            IsEliminated = false;
        }

        /// <summary>
        /// Restart is always reported as available, whatever state the node is in.
        /// </summary>
        public bool IsRestartAvailable
        {
            get { return true; }
        }

        public void ClearChildren()
        {
            Children.Clear();
        }

    }
}
