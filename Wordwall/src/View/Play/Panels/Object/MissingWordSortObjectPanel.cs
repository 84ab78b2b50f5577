/*
 * Typesets a gapped sentence as the plain missing-word layout does, and adds an unsorted area
 * above it: a header label over a single place that holds every unsorted tile in a grid.
 * InitializeLayout finds the first place flagged unsorted, measures labels, sizes places and
 * starts the base split search. TrySplitLayout typesets the sentence into typesetPositions, then
 * sizes the unsorted grid to fit the sentence width, centres it and raises panelSize by the space
 * it takes. The TargetControl overloads move sentence objects down by unsortedYOffset and put
 * unsorted tiles into grid cells by UnsortedPosition.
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

  public class MissingWordSortObjectPanel : ObjectPanel, IMissingWordSortObjectPanel
  {
    private const double minimumLineWidth = 1024;
    private const double unsortedMargin = 8;
    private const double unsortedLabelHeight = 80;
    private const double unsortedGap = 50;
    private const double lastWordOverhangFudgeFactor = 1.1; // "it's OK if the last word runs a little over the edge"

    private double totalLineWidth;
    private Point[] typesetPositions;

    /// <summary>
    /// These fields are set by TrySplitLayout and read by TargetControl. unsortedPlace is found in
    /// InitializeLayout and must be set before any split is tried, because TrySplitLayout resizes
    /// it.
    /// </summary>
    private PlaceControl unsortedPlace;
    private double unsortedXOffset;
    private double unsortedYOffset;
    private int unsortedRows;
    private int unsortedColumns;

    private MissingWordSortLabelData GetData(LabelControl label)
    {
      return this.GetData<MissingWordSortLabelData>(label);
    }

    private MissingWordSortTileData GetData(TileControl tile)
    {
      return this.GetData<MissingWordSortTileData>(tile);
    }

    private MissingWordSortPlaceData GetData(PlaceControl place)
    {
      return this.GetData<MissingWordSortPlaceData>(place);
    }

    private LabelControl GetLabel(int positionWithinSentence)
    {
      foreach (var label in labels)
      {
        if (this.GetData(label).PositionWithinSentence == positionWithinSentence)
          return label;
      }

      return null;
    }

    private PlaceControl GetPlace(int positionWithinSentence)
    {
      foreach (var place in places)
      {
        if (this.GetData(place).PositionWithinSentence == positionWithinSentence)
          return place;
      }

      return null;
    }

    protected override void InitializeLayout()
    {
      foreach (var place in places)
      {
        // Only the first place flagged unsorted becomes the unsorted area, and any later ones are
        // ignored.
        if (this.GetData(place).IsUnsorted)
        {
          this.unsortedPlace = place;
          break;
        }
      }

      this.totalLineWidth = 0;
      foreach (var label in labels)
      {
        label.Alignment = TextAlignment.Center;
        label.ForceMeasure(double.PositiveInfinity, true, tileSize.Height, false);
        this.totalLineWidth += label.Width;
      }
      foreach (var place in places)
      {
        // The unsorted place is also in places, so it is given tile size here and counts toward
        // totalLineWidth. TrySplitLayout resizes it afterwards.
        place.Width = tileSize.Width;
        place.Height = tileSize.Height;
        this.totalLineWidth += place.Width;
      }

      {
        int objectsToTypeset = labels.Count + places.Count;
        int minimumSplits = (int)Math.Floor(objectsToTypeset / 15d);
        int maximumSplits = (int)Math.Ceiling(objectsToTypeset / 5d);
        // The search covers floor(n/15) to ceil(n/5) lines, so 30 objects give 2 to 6.
        this.TrySplitLayouts(minimumSplits, maximumSplits, true);
      }
    }

    protected override bool TrySplitLayout(int split)
    {
      // A line gets an even share of the total width plus 10%. Any multi-line split whose lines
      // would be shorter than 1024 is rejected.
      double lineWidth = this.totalLineWidth / split * lastWordOverhangFudgeFactor;
      if (lineWidth < minimumLineWidth && split > 1)
        return false;

      Point offset = new Point(0, 0);
      double width = 0;
      double height = 0;

      int itemCount = labels.Count + places.Count;
      this.typesetPositions = new Point[itemCount];
      int placeId = 0;
      int currentSplit = 1;
      // The loop walks positions from 0 until neither a place nor a label has the position,
      // preferring the place. Forced breaks step down by the current object's height.
      while (true)
      {
        double objWidth, objHeight;
        PlaceControl place = this.GetPlace(placeId);
        if (place != null)
        {
          objWidth = place.Width;
          objHeight = place.Height;
          if (this.GetData(place).IsOnNewLine)
          {
            offset.X = 0;
            offset.Y += objHeight;
          }
        }
        else
        {
          LabelControl label = this.GetLabel(placeId);
          if (label == null)
            break;

          objWidth = label.Width;
          objHeight = label.Height;
          if (this.GetData(label).IsOnNewLine)
          {
            offset.X = 0;
            offset.Y += objHeight;
          }
        }

        typesetPositions[placeId] = offset;
        offset.X += objWidth;
        // An overflowing object moves whole to a new line, and at most split - 1 such wraps
        // happen.
        if (offset.X > lineWidth && currentSplit < split)
        {
          offset.X = 0;
          offset.Y += objHeight;
          typesetPositions[placeId] = offset;
          offset.X += objWidth;
          ++currentSplit;
        }

        var xPlusWidth = typesetPositions[placeId].X + objWidth;
        var yPlusHeight = typesetPositions[placeId].Y + objHeight;

        if (width < xPlusWidth)
          width = xPlusWidth;
        if (height < yPlusHeight)
          height = yPlusHeight;

        placeId++;
      }

      this.panelSize = new Size(width, height);

      // Now we work out the layout of the unsorted area above the sentence.
      double availableSpace = width - unsortedMargin * 2;
      // The grid uses as few rows as hold all the tiles within the sentence width less the
      // margins. For example, a width of 1100 with twelve 200-wide tiles gives 2400 / 1084, which
      // rounds up to 3 rows.
      double requiredSpace = tileSize.Width * this.tiles.Count;
      this.unsortedRows = (int)Math.Ceiling(requiredSpace / availableSpace);
      // Columns are found by ceiling division, so 12 tiles over 3 rows give (12 + 2) / 3 = 4
      // columns, and the place becomes 4 * 200 + 16 = 816 wide.
      this.unsortedColumns = (this.tiles.Count + this.unsortedRows - 1) / this.unsortedRows;
      requiredSpace = this.unsortedPlace.Width + unsortedMargin * 2;
      this.unsortedPlace.Width = this.unsortedColumns * tileSize.Width + unsortedMargin * 2;
      this.unsortedPlace.Height = this.unsortedRows * tileSize.Height + unsortedMargin * 2;
      // The sentence starts below the header label, the grid place and the gap, and this total
      // offset is added to every sentence object.
      this.unsortedYOffset = this.unsortedPlace.Height + unsortedGap + unsortedLabelHeight;

      // Now adjust for horizontal center placement.
      if (requiredSpace > width)
      {
        // If we had to create a panel wider than the screen, keep things
        // centered as best we can.
        double shiftXBy = (requiredSpace - width) / 2;
        // When the unsorted area is wider than the sentence, every sentence position shifts right
        // by half the excess. For example, 1300 against 1100 shifts each position by 100.
        for (int i = 0; i < this.typesetPositions.Length; i++)
        {
          var pos = this.typesetPositions[i];
          this.typesetPositions[i] = new Point(pos.X + shiftXBy, pos.Y);
        }
        // The unsorted place is centred within the sentence width, so 1100 and 816 give an offset
        // of 142.
        this.unsortedXOffset = (width - this.unsortedPlace.Width) / 2;
      }
      else
      {
        // If not, move unsorted stuff to be centered.
        this.unsortedXOffset = (width - this.unsortedPlace.Width) / 2;
      }

      // Keep a vertical offset on all items by bumping up the panel height.
      this.panelSize.Height += this.unsortedYOffset;

      return true;
    }

    protected override void TargetControl(TileControl obj)
    {
      if (this.GetData(obj).IsUnsorted)
      {
        int index = this.GetData(obj).UnsortedPosition;
        // Unsorted tiles fill the grid row by row, so index 5 with 4 columns lands in column 1 of
        // row 1, inset by the margin below the header label.
        obj.TargetPosition = new Point(
          this.chipPanelOffset + this.unsortedXOffset + unsortedMargin + tileSize.Width * (index % this.unsortedColumns),
          unsortedLabelHeight + unsortedMargin + tileSize.Height * (index / this.unsortedColumns));
      }
      else
      {
        Point offset = this.typesetPositions[this.GetData(obj).PositionWithinSentence];
        // Sentence objects keep their typeset position, shifted right by chipPanelOffset and down
        // past the unsorted area.
        obj.TargetPosition = new Point(offset.X + this.chipPanelOffset, offset.Y + this.unsortedYOffset);
      }
    }

    protected override void TargetControl(LabelControl obj)
    {
      if (this.GetData(obj).IsUnsorted)
      {
        obj.TargetPosition = new Point(this.chipPanelOffset, 0);
        obj.Height = unsortedLabelHeight;
        // The header spans the panel width less chipPanelOffset on each side, starting at that
        // offset.
        obj.Width = this.panelSize.Width - 2 * this.chipPanelOffset;
        obj.Alignment = TextAlignment.Center;
      }
      else
      {
        Point offset = this.typesetPositions[this.GetData(obj).PositionWithinSentence];
        obj.TargetPosition = new Point(offset.X + this.chipPanelOffset, offset.Y + this.unsortedYOffset);
      }
    }

    protected override void TargetControl(PlaceControl obj)
    {
      if (this.GetData(obj).IsUnsorted)
      {
        // The unsorted place's top edge sits at the bottom of the header label, and its tiles are
        // inset inside it by unsortedMargin.
        obj.TargetPosition = new Point(this.chipPanelOffset + this.unsortedXOffset, unsortedLabelHeight);
      }
      else
      {
        Point offset = this.typesetPositions[this.GetData(obj).PositionWithinSentence];
        obj.TargetPosition = new Point(offset.X + this.chipPanelOffset, offset.Y + this.unsortedYOffset);
      }
    }

    public override void OnPanelEventFlip(AnimationEnum animationMode, PlaySoundEnum soundMode)
    {
      // Tiles flip in a horizontal sweep, following the sentence's reading direction.
      this.SequenceTileAction(SequenceActionEnum.Flip, SequenceDirectionEnum.SweepHorizontal, soundMode);
    }

    public override void OnPanelEventAppear(AnimationEnum animationMode, bool includeTiles, bool includeNonTiles, PlaySoundEnum soundMode)
    {
      this.SequenceObjectsAppear(SequenceDirectionEnum.ScanHorizontal, animationMode, includeTiles, includeNonTiles, soundMode, null);
    }
  }
}
