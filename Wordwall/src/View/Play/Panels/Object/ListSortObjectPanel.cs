/*
 * Lays out a list-sorting board: an unsorted pile of tiles with a header label above it, and to
 * its right one or more columns of answer slots, each slot a place paired with a label beside it.
 * InitializeLayout starts the base split search, whose per-split hook TrySplitLayout fixes the
 * unsorted pile layout, one shared label width and the panel size. InitializeLayout then sizes the
 * labels from those results. The TargetControl overloads read the same fields, so their positions
 * depend on a layout having been computed first.
 */
namespace MILATOR.Wordwall.View.Play.Panels.Object
{
  using System;
  using System.Windows;
  using MILATOR.Wordwall.Core.ObjectDatas.Label;
  using MILATOR.Wordwall.Core.ObjectDatas.Place;
  using MILATOR.Wordwall.Core.ObjectDatas.Tile;
  using MILATOR.Wordwall.Core.ObjectPanel;
  using MILATOR.Wordwall.Core.View;
  using MILATOR.Wordwall.View.Play.Controls;

  public class ListSortObjectPanel : ObjectPanel, IListSortObjectPanel
  {
    private const double minimumLabelToTileRatio = 2;

    private const double unsortedGap = 200;
    private const double placeGap = 30;
    private const double splitGap = 100;
    private const double headerHeight = 80;
    private UnsortedHelper.Layout unsorted;
    private double sortedHeight;
    private double labelWidth;
    
    /// <summary>
    /// Each accessor casts the control's ObjectData to the list-sort data type, so a control
    /// carrying any other data type throws InvalidCastException.
    /// </summary>
    private int GetAnswerPosition(TileControl obj)
    {
      return ((ListSortTileData)obj.ObjectData).AnswerPosition;
    }

    private int GetAnswerPosition(PlaceControl obj)
    {
      return ((ListSortPlaceData)obj.ObjectData).AnswerPosition;
    }

    private int GetAnswerPosition(LabelControl obj)
    {
      return ((ListSortLabelData)obj.ObjectData).AnswerPosition;
    }

    private int GetUnsortedPosition(TileControl obj)
    {
      return ((ListSortTileData)obj.ObjectData).UnsortedPosition;
    }

    private bool GetIsUnsorted(LabelControl obj)
    {
      return ((ListSortLabelData)obj.ObjectData).IsUnsorted;
    }

    private bool GetIsUnsorted(PlaceControl obj)
    {
      return ((ListSortPlaceData)obj.ObjectData).IsUnsorted;
    }

    private bool GetIsUnsorted(TileControl obj)
    {
      return ((ListSortTileData)obj.ObjectData).IsUnsorted;
    }

    public LabelAlignEnum LabelAlign { get; set; }

    protected override void InitializeLayout()
    {
      // The split search must run first because the label loop below reads unsorted.Width and
      // labelWidth, which TrySplitLayout sets.
      TrySplitLayouts(4, false);
      // Makes the shared label width slightly larger than the widest label measured in
      // TrySplitLayout.
      this.labelWidth += 0.001;

      foreach (var label in labels)
      {
        if (GetIsUnsorted(label))
        {
          label.Alignment = TextAlignment.Center;
          label.Visibility = Visibility.Visible;
          label.Width = unsorted.Width;
          label.Height = headerHeight;
        }
        else
        {
          // A label placed left of its slot gets right-aligned text so that it sits against the
          // tile, and a label on the right gets left-aligned text.
          label.Alignment = this.LabelAlign == LabelAlignEnum.Left ? TextAlignment.Right : TextAlignment.Left;
          label.Width = this.labelWidth;
        }
      }
    }

    protected override bool TrySplitLayout(int split)
    {
      // A sorted column is the header band plus one tile row for each slot in a column, using the
      // base class's splitTilesPerColumn.
      this.sortedHeight = (headerHeight + tileSize.Height * this.splitTilesPerColumn);
      this.unsorted = UnsortedHelper.GetHorizontalLayout(
          tiles.Count,
          unsortedGap,
          headerHeight,
          tileSize.Width,
          tileSize.Height,
          this.sortedHeight);

      var height = Math.Max(this.sortedHeight, this.unsorted.TotalHeight);
      // The width used by everything except the labels. For example, with 2 columns of 200-wide
      // tiles and an unsorted XOffset of 400, this is 400 + 100 + 30 + 400 = 930.
      var contentWidth = tileSize.Width * split + (split - 1) * splitGap + placeGap + this.unsorted.XOffset;
      this.labelWidth = 0;
      var aspectWidth = height * this.ScreenAspectRatio;
      // Continuing the example, a height of 1000 at aspect ratio 1.6 gives 1600, so each column
      // leaves (1600 - 930) / 2 = 335 for its label.
      var portionWidth = (aspectWidth - contentWidth) / split;
      // Labels always get at least twice the tile width, so here they get 400 rather than 335.
      var width = Math.Max(tileSize.Width * minimumLabelToTileRatio, portionWidth);

      foreach (var label in labels)
      {
        if (!GetIsUnsorted(label))
        {
          // Each sorted label is measured at that width and at tile height, and the widest result
          // becomes the labelWidth shared by every column.
          label.ForceMeasure(width, true, tileSize.Height, false);
          if (label.Width > this.labelWidth)
            this.labelWidth = label.Width;
        }
      }

      this.panelSize = new Size(contentWidth + this.labelWidth * split, height);
      // Every split count is accepted, so the choice among splits rests with the base search.
      return true;
    }

    protected override void TargetControl(TileControl tile)
    {
      // Unsorted tiles take the helper's pile slot for their UnsortedPosition. A sorted tile goes
      // to its answer slot, with the column from GetSplitX and the row from GetSplitY, and each
      // column is tile width + labelWidth + splitGap wide. With left labels the tile also sits
      // after the label and placeGap, so a 200 tile with a 300 label lands in column 1 at 330 +
      // 600 past XOffset.
      if (GetIsUnsorted(tile))
        tile.TargetPosition = new Point(
          this.chipPanelOffset + UnsortedHelper.GetX(this.unsorted, GetUnsortedPosition(tile)),
          UnsortedHelper.GetY(this.unsorted, GetUnsortedPosition(tile)));
      else
        tile.TargetPosition = new Point(
          this.chipPanelOffset + this.unsorted.XOffset + (this.LabelAlign == LabelAlignEnum.Left ? this.labelWidth + placeGap : 0) + GetSplitX(GetAnswerPosition(tile)) * (tileSize.Width + this.labelWidth + splitGap),
          headerHeight + tileSize.Height * GetSplitY(GetAnswerPosition(tile)));
    }

    protected override void TargetControl(PlaceControl place)
    {
      if (GetIsUnsorted(place))
      {
        place.Visibility = Visibility.Visible;
        // The unsorted place wraps the whole pile with PlaceMargin on every side, and it starts
        // one margin above the header's bottom so that the tiles fall inside it.
        place.Width = this.unsorted.Width + this.unsorted.PlaceMargin * 2;
        place.Height = this.unsorted.Height + this.unsorted.PlaceMargin * 2;
        place.TargetPosition = new Point(
          this.chipPanelOffset,
          headerHeight - this.unsorted.PlaceMargin);
      }
      else
        place.TargetPosition = new Point(
          this.chipPanelOffset + this.unsorted.XOffset + (this.LabelAlign == LabelAlignEnum.Left ? this.labelWidth + placeGap : 0) + GetSplitX(GetAnswerPosition(place)) * (tileSize.Width + this.labelWidth + splitGap),
          headerHeight + tileSize.Height * GetSplitY(GetAnswerPosition(place)));
    }

    protected override void TargetControl(LabelControl label)
    {
      // The unsorted label is the header at the top left. A sorted label mirrors the tile: it is
      // at the column start for left labels, and otherwise after the tile and placeGap.
      if (GetIsUnsorted(label))
        label.TargetPosition = new Point(this.chipPanelOffset, 0);
      else
        label.TargetPosition = new Point(
          this.chipPanelOffset + this.unsorted.XOffset + (this.LabelAlign == LabelAlignEnum.Left ? 0 : tileSize.Width + placeGap) + GetSplitX(GetAnswerPosition(label)) * (tileSize.Width + this.labelWidth + splitGap),
          headerHeight + tileSize.Height * GetSplitY(GetAnswerPosition(label)));
    }

    public override void OnPanelEventFlip(AnimationEnum animationMode, PlaySoundEnum soundMode)
    {
      // Tiles flip in a vertical sweep, matching the column layout.
      this.SequenceTileAction(SequenceActionEnum.Flip, SequenceDirectionEnum.SweepVertical, soundMode);
    }

    public override void OnPanelEventAppear(AnimationEnum animationMode, bool includeTiles, bool includeNonTiles, PlaySoundEnum soundMode)
    {
      this.SequenceObjectsAppear(SequenceDirectionEnum.SweepVertical, animationMode, includeTiles, includeNonTiles, soundMode, null);
    }
  }
}
