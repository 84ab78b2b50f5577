using MILATOR.Wordwall.Core.ContentDatas;
using MILATOR.Wordwall.Core.ObjectDatas.Tile.Enumerations;
using MILATOR.Wordwall.Core.ObjectDatas.Tile.Interfaces;
using MILATOR.Wordwall.Core.ObjectDatas.Object.Interfaces;

namespace MILATOR.Wordwall.Core.ObjectDatas.Tile
{
    /// <summary>
    /// A tile in a grouped list, holding its current, initial and correct group and position so it
    /// can be marked, revealed and restarted.
    /// </summary>
    public class GroupListTileData : TileData, IMarkableTileData, IRestartableObjectData, IRevealableTileData, IAnswerableTileData
    {
        private FaceEnum initialFaceShown;
        /// <summary>
        /// Instantiates a GroupListTileData.
        /// </summary>
        public GroupListTileData(Item item, int initialGroup, int initialPositionWithinGroup, int correctGroup, int correctPositionWithinGroup, FaceEnum frontOrBack, TileShapeEnum shape)
        {
            PrimaryText = item.Text;
            Shape = shape;
            Group = InitialGroup = initialGroup;
            PositionWithinGroup = InitialPositionWithinGroup = initialPositionWithinGroup;
            CorrectGroup = correctGroup;
            CorrectPositionWithinGroup = correctPositionWithinGroup;
            PaletteIndex = null;
            PrimaryImage = item.Image;
            FaceShown = (initialFaceShown = frontOrBack);
        }
        /// <summary>
        /// The order with which to interate through 2d group lists, and fill
        /// the gaps left by currently active tiles.
        /// </summary>
        public int MarkingOrder
        {
            // Packs group and position into one sortable key, e.g. group 3, position 7 gives 307;
            // the order stays right only while positions are below 100.
            get { return this.Group * 100 + this.PositionWithinGroup; }
        }
        /// <summary>
        /// The current position of this tile within its group.
        /// </summary>
        public int PositionWithinGroup { get; set; }
        /// <summary>
        /// The position from which this tile was removed from that group.
        /// </summary>
        public int InitialPositionWithinGroup { get; set; }
        /// <summary>
        /// The position within the group at which this tile is considered correct.
        /// </summary>
        public int CorrectPositionWithinGroup { get; set; }
        /// <summary>
        /// The current group to which this tile belongs.
        /// </summary>
        public int Group { get; set; }
        /// <summary>
        /// The group from which this tile was removed.
        /// </summary>
        public int InitialGroup { get; set; }
        /// <summary>
        /// The value of the group to which this tile belongs if it is correct.
        /// </summary>
        public int CorrectGroup { get; set; }
        /// <summary>
        /// @see <code>TileData.ZoomGroup</code>
        /// </summary>
        public override int? ZoomGroup
        {
            // Tiles zoom together by their current group, so the zoom group follows the tile when
            // it is swapped or revealed.
            get { return this.Group; }
        }
        /// <summary>
        /// Whether this tile is in the same group as that of its answer.
        /// </summary>
        public bool IsCorrect { get { return this.Group == this.CorrectGroup; } }
        /// <summary>
        /// Whether this tile has already been marked.
        /// </summary>
        public bool IsMarked { get { return this.PrimaryGlyph != GlyphEnum.Collapsed; } }
        /// <summary>
        /// @see TileData.Swap
        /// </summary>
        public override bool Swap(TileData otherTile)
        {
            // The other tile must also be a GroupListTileData or the cast throws; both group and
            // position are exchanged, so each tile takes the other's slot.
            var other = (GroupListTileData)otherTile;
            var tempPosition = this.PositionWithinGroup;
            this.PositionWithinGroup = other.PositionWithinGroup;
            other.PositionWithinGroup = tempPosition;
            var tempGroup = this.Group;
            this.Group = other.Group;
            other.Group = tempGroup;
            return true;
        }
        /// <summary>
        /// @see IAnswerableTileData.IsAnswered
        /// </summary>
        public bool IsAnswered
        {
            // A tile counts as answered once it has left its starting slot, whether by group or by
            // position.
            get { return this.InitialGroup != this.Group || this.InitialPositionWithinGroup != this.PositionWithinGroup; }
        }
        /// <summary>
        /// @see IRestartableObjectData.Restart()
        /// </summary>
        public void Restart()
        {
            // Collapsed is the unmarked state, so clearing the glyph also makes IsMarked false.
            this.PrimaryGlyph = GlyphEnum.Collapsed;
            this.PositionWithinGroup = this.InitialPositionWithinGroup;
            this.Group = this.InitialGroup;
            this.FaceShown = this.initialFaceShown;
        }
        /// <summary>
        /// @see IRestartableObjectData.IsRestartAvailable
        /// </summary>
        public bool IsRestartAvailable
        {
            get
            {
                // Restart is offered if the tile was marked, moved, or flipped away from the face
                // it started on.
                if (this.PrimaryGlyph != GlyphEnum.Collapsed) return true;
                if (this.IsAnswered) return true;
                if (this.FaceShown != this.initialFaceShown) return true;
                return false;
            }
        }
        /// <summary>
        /// @see IRevealableTileData.Mark()
        /// </summary>
        public void Mark()
        {
            this.PrimaryGlyph = this.IsCorrect ? GlyphEnum.Correct : GlyphEnum.Incorrect;
        }
        /// <summary>
        /// @see IRevealableTileData.Reveal()
        /// </summary>
        public void Reveal()
        {
            // Reveal moves the tile to its correct slot and shows the front, so after it
            // IsAnswered holds unless the correct slot equals the initial one.
            this.PrimaryGlyph = GlyphEnum.Correct;
            this.PositionWithinGroup = this.CorrectPositionWithinGroup;
            this.Group = this.CorrectGroup;
            this.FaceShown = FaceEnum.Front;
        }
        /// <summary>
        /// @see IRevealableTileData.IsRevealAvailable
        /// </summary>
        public bool IsRevealAvailable
        {
            // Reveal stays available for an unmoved tile, or for a moved one still showing its
            // back.
            get { return !this.IsAnswered || this.FaceShown == FaceEnum.Back; }
        }

        public bool IsAnswerCorrect(int answer)
        {
            // Compares only the group, matching IsCorrect.
            return CorrectGroup == answer;
        }
    }
}
