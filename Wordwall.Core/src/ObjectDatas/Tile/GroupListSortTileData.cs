/*
 * Holds one tile of a group-and-order sort. A tile is either in the unsorted list, at
 * UnsortedPosition, or placed in a Group at PositionWithinGroup; -1 in the unused fields means
 * "not there". Swap, Restart and Reveal move a tile between these states by rewriting all four
 * placement fields together. Marking and correctness look only at the group, so the order inside a
 * group never makes a tile wrong.
 */
using MILATOR.Wordwall.Core.ContentDatas;
using MILATOR.Wordwall.Core.ObjectDatas.Label.Interfaces;
using MILATOR.Wordwall.Core.ObjectDatas.Object.Interfaces;
using MILATOR.Wordwall.Core.ObjectDatas.Tile.Enumerations;
using MILATOR.Wordwall.Core.ObjectDatas.Tile.Interfaces;

namespace MILATOR.Wordwall.Core.ObjectDatas.Tile
{
    public class GroupListSortTileData : TileData, IMarkableTileData, IRestartableObjectData, IRevealableTileData, IAnswerableTileData, IIsUnsortedObjectData
    {
        /// <summary>
        /// The palette index comes from the starting unsorted slot, so the tile keeps its colour
        /// when it moves. Group and PositionWithinGroup start at -1 because the tile begins
        /// unsorted.
        /// </summary>
        public GroupListSortTileData(Item item, int initialUnsortedPosition, int correctGroup, int correctPositionWithinGroup, TileShapeEnum shape)
        {
            PrimaryText = item.Text;
            Shape = shape;
            Group = -1;
            IsUnsorted = true;
            PositionWithinGroup = -1;
            InitialUnsortedPosition = UnsortedPosition = initialUnsortedPosition;
            CorrectGroup = correctGroup;
            CorrectPositionWithinGroup = correctPositionWithinGroup;
            PaletteIndex = initialUnsortedPosition;
            PrimaryImage = item.Image;
            FaceShown = FaceEnum.Front;
        }

        /// <summary>
        /// Tiles are marked in the order of their unsorted slots.
        /// </summary>
        public int MarkingOrder
        {
            get { return UnsortedPosition; }
        }

        public bool IsUnsorted { get; set; }

        public int InitialUnsortedPosition { get; set; }

        public int UnsortedPosition { get; set; }

        public int PositionWithinGroup { get; set; }

        public int CorrectPositionWithinGroup { get; set; }

        public int Group { get; set; }

        public int CorrectGroup { get; set; }

        /// <summary>
        /// Unsorted tiles belong to no zoom group; placed tiles are grouped by Group.
        /// </summary>
        public override int? ZoomGroup
        {
            get
            {
                return IsUnsorted ? (int?)null : Group;
            }
        }

        /// <summary>
        /// Only the group is compared. PositionWithinGroup and CorrectPositionWithinGroup have no
        /// effect here.
        /// </summary>
        public bool IsCorrect
        {
            get
            {
                return Group == CorrectGroup;
            }
        }

        public bool IsMarked
        {
            get
            {
                return PrimaryGlyph != GlyphEnum.Collapsed;
            }
        }

        /// <summary>
        /// The cast throws InvalidCastException for any other tile type. All four placement fields
        /// are traded, so an unsorted tile and a placed tile swap states. Example: this tile is
        /// unsorted in slot 2 and the other is in group 1 at position 0. Afterwards this tile is in
        /// group 1 at position 0 and the other is unsorted in slot 2. Glyphs are not swapped.
        /// </summary>
        public override bool Swap(TileData otherTile)
        {
            var otherGroupListSortTileData = (GroupListSortTileData)otherTile;

            var position = this.PositionWithinGroup;
            this.PositionWithinGroup = otherGroupListSortTileData.PositionWithinGroup;
            otherGroupListSortTileData.PositionWithinGroup = position;

            var group = this.Group;
            this.Group = otherGroupListSortTileData.Group;
            otherGroupListSortTileData.Group = group;

            var unsorted = this.UnsortedPosition;
            this.UnsortedPosition = otherGroupListSortTileData.UnsortedPosition;
            otherGroupListSortTileData.UnsortedPosition = unsorted;

            var isUnsorted = this.IsUnsorted;
            this.IsUnsorted = otherGroupListSortTileData.IsUnsorted;
            otherGroupListSortTileData.IsUnsorted = isUnsorted;

            return true;
        }

        public bool IsAnswered
        {
            get { return !IsUnsorted; }
        }

        #region IRestartableObjectData Members
        /// <summary>
        /// Clears the glyph and puts the tile back in its own starting slot. This undoes both Swap
        /// and Reveal.
        /// </summary>
        public void Restart()
        {
            PrimaryGlyph = GlyphEnum.Collapsed;

            IsUnsorted = true;
            UnsortedPosition = InitialUnsortedPosition;
            PositionWithinGroup = -1;
            Group = -1;
        }

        public bool IsRestartAvailable
        {
            get { return IsAnswered; }
        }
        #endregion

        #region IMarkableTileData Members

        /// <summary>
        /// An unsorted tile gets no glyph. A placed tile gets Correct or Incorrect from its group
        /// alone.
        /// </summary>
        public void Mark()
        {
            if(IsUnsorted)
                PrimaryGlyph = GlyphEnum.Collapsed;
            else
                PrimaryGlyph = IsCorrect ? GlyphEnum.Correct : GlyphEnum.Incorrect;
        }
        #endregion


        #region IRevealableTileData Members
        /// <summary>
        /// Places the tile at its correct group and position. UnsortedPosition -1 records that it
        /// holds no unsorted slot.
        /// </summary>
        public void Reveal()
        {
            PrimaryGlyph = GlyphEnum.Correct;

            PositionWithinGroup = CorrectPositionWithinGroup;
            Group = CorrectGroup;
            IsUnsorted = false;
            UnsortedPosition = -1;
        }

        public bool IsRevealAvailable
        {
            get
            {
                return !IsAnswered;
            }
        }
        #endregion

        /// <summary>
        /// The answer is compared as a group index.
        /// </summary>
        public bool IsAnswerCorrect(int answer)
        {
            return answer == CorrectGroup;
        }
    }


}
