/*
 * Represents a person on a seating grid whose coordinates, optional score and optional group are
 * partly stored in content items. The name item holds X and Y in Integer1 and Integer2; these are
 * read during construction and written back whenever X or Y changes. A score item, when given,
 * supplies the starting score and enlarges the bottom area. Grouping recolours and labels the tile
 * by group, and Restart returns it to the values it was built with.
 */
using System;
using MILATOR.Wordwall.Core.ContentDatas;
using MILATOR.Wordwall.Core.ObjectDatas.Object.Interfaces;
using MILATOR.Wordwall.Localization;

namespace MILATOR.Wordwall.Core.ObjectDatas.Tile {
    public class SeatingGridTileData : TileData, IRestartableObjectData, IScorableObjectData {
        private readonly ZeroReachedBehaviour zeroReachedBehaviour;

        private readonly int initialX;
        private readonly int initialY;
        private readonly int initialScore;
        private readonly int initialPaletteIndex;

        public SeatingGridTileData(Item nameItem, Item scoreItem, ZeroReachedBehaviour zeroReachedBehaviour) {
            PrimaryText = nameItem.Text;
            PaletteIndex = nameItem.Index;
            initialPaletteIndex = nameItem.Index;
            Shape = TileShapeEnum.Square;

            // Setting PositionItem reads X and Y from the item, so it must happen before initialX
            // and initialY are captured below.
            PositionItem = nameItem;

            // Without a score item, both the score and initialScore stay 0.
            if (scoreItem != null) {
                IsBigBottom = true;
                ScoreItem = scoreItem;
                initialScore = scoreItem.Integer;
            }

            initialX = X;
            initialY = Y;

            this.zeroReachedBehaviour = zeroReachedBehaviour;
            PrimaryImage = nameItem.Image;
        }

        #region Position

        /// <summary>
        /// The tile's X position within the grid.
        /// </summary>
        public int X {
            get { return x; }
            // X writes Integer1 directly, while Y's setter rewrites both coordinates, so after
            // either assignment the item matches the tile.
            set {
                x = value;
                positionItem.Integer1 = value;
            }
        }
        private int x;

        /// <summary>
        /// The tile's Y position within the grid.
        /// </summary>
        public int Y {
            get { return y; }
            set {
                y = value;
                PositionToMemory();
            }
        }
        private int y;

        /// <summary>
        /// Gets or sets the item that will store the positional data (x, y).
        /// </summary>
        private Item PositionItem {
            set {
                positionItem = value;
                PositionFromMemory();
            }
        }
        private Item positionItem;

        /// <summary>
        /// Store the position back into the item.
        /// </summary>
        private void PositionToMemory() {
            positionItem.Integer1 = X;
            positionItem.Integer2 = Y;
        }

        /// <summary>
        /// Store the position from the item.
        /// </summary>
        private void PositionFromMemory() {
            X = positionItem.Integer1;
            Y = positionItem.Integer2;
        }

        #endregion

        #region Grouping

        /// <summary>
        /// Gets the group index that this tile belongs to.
        /// </summary>
        public int? GroupIndex {
            get { return groupIndex; }
            // The group index also serves as the palette index, and the top text shows it
            // one-based, so group 0 reads as group 1. A null value leaves the formatted number
            // empty.
            private set {
                PaletteIndex = value;
                PrimaryTopText = string.Format(Resources.GameSeatingGroup, value + 1);
                groupIndex = value;
            }
        }
        private int? groupIndex;

        /// <summary>
        /// Gets the tile's position index within the group.
        /// </summary>
        public int? PositionWithinGroup { get; private set; }

        /// <summary>
        /// Gets the size of the group this tile has been allocated within.
        /// </summary>
        public int GroupSize { get; private set; }

        public void PlaceIntoGroup(int groupIndex, int positionWithinGroup, int groupSize) {
            GroupIndex = groupIndex;
            PositionWithinGroup = positionWithinGroup;
            GroupSize = groupSize;
        }

        /// <summary>
        /// Assigning null through GroupIndex clears the palette and text, which are then set again
        /// to no text and the starting palette.
        /// </summary>
        public void ClearGrouping() {
            GroupIndex = null;
            PositionWithinGroup = null;
            GroupSize = 0;
            PrimaryTopText = null;
            PaletteIndex = initialPaletteIndex;
        }

        #endregion

        #region Score

        public int Score {
            get { return score; }
            // Every score change also refreshes the bottom text; for example, 7 shows as "7".
            private set {
                score = value;
                PrimaryBottomText = value.ToString();
            }
        }
        private int score;

        /// <summary>
        /// Gets or sets the item that will store the score value.
        /// </summary>
        private Item ScoreItem {
            set {
                scoreItem = value;
                ScoreFromMemory();
            }
        }
        private Item scoreItem;

        /// <summary>
        /// Store the score back into the item.
        /// </summary>
        private void ScoreToMemory() {
            if (scoreItem != null) {
                scoreItem.Integer = Score;
            }
        }

        /// <summary>
        /// Store the score from the item.
        /// </summary>
        private void ScoreFromMemory() {
            if (scoreItem != null) {
                Score = scoreItem.Integer;
            }
        }

        #endregion

        /// <summary>
        /// Swaps the grid coordinates through the setters so both tiles' position items are
        /// updated; the other tile must be a SeatingGridTileData.
        /// </summary>
        public override bool Swap(TileData otherTile) {
            SeatingGridTileData other = (SeatingGridTileData)otherTile;
            int x = X;
            X = other.X;
            other.X = x;
            int y = Y;
            Y = other.Y;
            other.Y = y;
            return true;
        }

        /// <summary>
        /// Swaps the group index and the position within the group. The GroupIndex setter recolours
        /// and relabels both tiles, while GroupSize stays with each tile.
        /// </summary>
        public void SwapGroup(SeatingGridTileData otherTile) {
            int? groupIndex = GroupIndex;
            GroupIndex = otherTile.GroupIndex;
            otherTile.GroupIndex = groupIndex;
            int? positionInGroup = PositionWithinGroup;
            PositionWithinGroup = otherTile.PositionWithinGroup;
            otherTile.PositionWithinGroup = positionInGroup;
        }

        #region IRestartable Members

        /// <summary>
        /// The score is reset only when a score item exists.
        /// </summary>
        public void Restart() {
            X = initialX;
            Y = initialY;
            if (scoreItem != null) {
                Score = initialScore;
            }
            IsObscured = false;
            PaletteIndex = initialPaletteIndex;
            PrimaryTopText = string.Empty;
        }

        public bool IsRestartAvailable {
            // Restart becomes available as soon as either coordinate moves, the score changes or a
            // group is assigned.
            get { return X != initialX || Y != initialY || Score != initialScore || GroupIndex != null; }
        }

        #endregion

        #region IScorableObjectData Members

        public void IncrementValue() {
            Score++;
            IsObscured = false;
        }

        /// <summary>
        /// The score never drops below 0. Reaching or staying at 0 obscures the tile when the
        /// behaviour is Obscure, and IncrementValue clears that again.
        /// </summary>
        public void DecrementValue() {
            if (Score > 0) {
                Score--;
            }
            if (Score == 0 && zeroReachedBehaviour == ZeroReachedBehaviour.Obscure) {
                IsObscured = true;
            }
        }

        /// <summary>
        /// Scores change only in steps of one; setting a value directly throws
        /// NotSupportedException.
        /// </summary>
        public void SetValue(int value) {
            throw new NotSupportedException();
        }

        #endregion
    }
}
