/*
 * Lays out one cell per deck: a centred title label over two tile slots, the deck pile and the
 * deal slot to its right. Cells are arranged with GetSplitX and GetSplitY over the deck index, and
 * CalculateSplitTilesPerColumn decides how many decks go in each column for a given split. Tiles
 * and places find their slot through the private GetPosition, using the Deck and Location in their
 * data. Tiles marked as shuffling are pushed off that slot by an offset taken from their hash
 * code.
 */
namespace MILATOR.Wordwall.View.Play.Panels.Object
{
    using MILATOR.Wordwall.Core.ObjectDatas.Label;
    using MILATOR.Wordwall.Core.ObjectDatas.Place;
    using MILATOR.Wordwall.Core.ObjectDatas.Tile;
    using MILATOR.Wordwall.Core.ObjectDatas.Tile.Enumerations;
    using MILATOR.Wordwall.Core.ObjectPanel;
    using MILATOR.Wordwall.Core.View;
    using MILATOR.Wordwall.View.Play.Controls;
    
    using System;
    using System.Windows;

    public class CombinationObjectPanel : ObjectPanel, ICombinationObjectPanel
    {
        private const double labelHeight = 80;
        private const double rowMargin = 80;
        private const double columnMargin = 160;
        private const double deckToDealMargin = 40;
        private double columnWidth;
        private double rowHeight;

        protected CombinationLabelData GetData(LabelControl obj)
        {
            return obj.ObjectData as CombinationLabelData;
        }

        protected CombinationTileData GetData(TileControl obj)
        {
            return obj.ObjectData as CombinationTileData;
        }

        protected CombinationPlaceData GetData(PlaceControl obj)
        {
            return obj.ObjectData as CombinationPlaceData;
        }

        public int Decks { get; set; }

        protected override void InitializeLayout()
        {
            // Example: tiles 100 wide and 150 high give columnWidth 100*2 + 40 + 160 = 400 and
            // rowHeight 150 + 80 + 80 = 310.
            columnWidth = tileSize.Width * 2 + deckToDealMargin + columnMargin;
            rowHeight = tileSize.Height + labelHeight + rowMargin;

            TrySplitLayouts();
        }

        protected override void CalculateSplitTilesPerColumn(int split)
        {
            // Ceiling division with a floor of 1. Decks 5 and split 2 give (5 + 1) / 2 = 3 rows;
            // Decks 0 gives 0, which is raised to 1.
            splitTilesPerColumn = Math.Max((Decks + split - 1) / split, 1);
        }

        protected override bool TrySplitLayout(int split)
        {
            // The trailing margin after the last column and the last row is dropped, so split 2
            // with columnWidth 400 gives a width of 640.
            panelSize.Width = columnWidth * split - columnMargin;
            panelSize.Height = rowHeight * splitTilesPerColumn - rowMargin;
            return true;
        }

        protected override void TargetControl(LabelControl label)
        {
            var deck = GetData(label).Deck;
            var deckOffsetX = GetSplitX(deck) * this.columnWidth;
            var deckOffsetY = GetSplitY(deck) * this.rowHeight;

            label.TargetPosition = new Point(deckOffsetX, deckOffsetY);
            // The label spans the cell without its margin, which covers both tile slots and the
            // gap between them.
            label.Width = this.columnWidth - columnMargin;
            label.Height = labelHeight;
            label.Alignment = System.Windows.TextAlignment.Center;
        }

        protected override void TargetControl(PlaceControl place)
        {
            place.TargetPosition = GetPosition(GetData(place).Deck, GetData(place).Location);
        }

        protected override void TargetControl(TileControl tile)
        {
            var position = GetPosition(GetData(tile).Deck, GetData(tile).Location);
            if (GetData(tile).IsShuffling)
            {
                // The offset depends only on the hash, read as radians, so a tile keeps the same
                // scattered spot while its hash is unchanged. It stays within one tile width and
                // one tile height of the slot.
                var hash = tile.GetHashCode();
                var offsetX = Math.Cos(hash) * this.tileSize.Width;
                var offsetY = Math.Sin(hash) * this.tileSize.Height;

                position.X += offsetX;
                position.Y += offsetY;
            }
            tile.TargetPosition = position;
        }

        private Point GetPosition(int deck, CombinationLocationEnum location)
        {
            var deckOffsetX = GetSplitX(deck) * this.columnWidth;
            // Adding labelHeight puts both slots below the deck's label.
            var deckOffsetY = GetSplitY(deck) * this.rowHeight + labelHeight;

            switch (location)
            {
                case CombinationLocationEnum.InTheDeck:
                    return new Point(deckOffsetX, deckOffsetY);
                case CombinationLocationEnum.DealPlace:
                    return new Point(deckOffsetX + this.tileSize.Width + deckToDealMargin, deckOffsetY);
            }
            // Any location other than the two handled values throws.
            throw new ArgumentOutOfRangeException("location");
        }

        public override void OnPanelEventFlip(AnimationEnum animationMode, PlaySoundEnum soundMode)
        {
            SequenceTileAction(SequenceActionEnum.Flip, SequenceDirectionEnum.SweepVertical, soundMode);
        }

        public override void OnPanelEventAppear(AnimationEnum animationMode, bool includeTiles, bool includeNonTiles, PlaySoundEnum soundMode)
        {
            SequenceObjectsAppear(SequenceDirectionEnum.ScanOrdered, animationMode, includeTiles, includeNonTiles, soundMode);
        }
    }
}
