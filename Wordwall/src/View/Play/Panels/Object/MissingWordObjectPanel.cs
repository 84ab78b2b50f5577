/*
 * Typesets a sentence with gaps, in which labels hold the words and places are the blanks, laid
 * out left to right in PositionWithinSentence order and wrapped over a bounded number of lines.
 * InitializeLayout measures each label on one line, gives each place tile size, sums their widths
 * and hands a range of line counts to the base split search. TrySplitLayout records a top-left
 * point for each position in typesetPositions and sets panelSize. Tiles, labels and places are all
 * targeted by looking up their own PositionWithinSentence in that array.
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

  public class MissingWordObjectPanel : ObjectPanel, IMissingWordObjectPanel
  {
    private const double minimumLineWidth = 1024;
    private const double lastWordOverhangFudgeFactor = 1.1; // "it's OK if the last word runs a little over the edge"
    private double totalLineWidth;
    private Point[] typesetPositions;

    private MissingWordLabelData GetData(LabelControl label)
    {
      return this.GetData<MissingWordLabelData>(label);
    }

    private MissingWordTileData GetData(TileControl tile)
    {
      return this.GetData<MissingWordTileData>(tile);
    }

    private MissingWordPlaceData GetData(PlaceControl place)
    {
      return this.GetData<MissingWordPlaceData>(place);
    }
    
    /// <summary>
    /// This is a linear search that returns the first label with the given position, or null.
    /// TrySplitLayout treats null from both lookups as the end of the sentence.
    /// </summary>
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
      this.totalLineWidth = 0;
      foreach (var label in labels)
      {
        label.Alignment = TextAlignment.Center;
        // An infinite width keeps each label on a single line, so its measured width is the full
        // width of its text.
        label.ForceMeasure(double.PositiveInfinity, true, tileSize.Height, false);
        this.totalLineWidth += label.Width;
      }
      foreach (var place in places)
      {
        place.Width = tileSize.Width;
        place.Height = tileSize.Height;
        this.totalLineWidth += place.Width;
      }

      {
        int objectsToTypeset = labels.Count + places.Count;
        // The line-count range scales with the object count. For example, 23 objects give 1 to 5
        // lines and 40 objects give 2 to 8.
        int minimumSplits = (int)Math.Floor(objectsToTypeset / 15d);
        int maximumSplits = (int)Math.Ceiling(objectsToTypeset / 5d);
        this.TrySplitLayouts(minimumSplits, maximumSplits, true);
      }
    }
    
    protected override bool TrySplitLayout(int split)
    {
      // The target line length is an even share of the total plus 10%. With a total of 3000, 3
      // lines give 1100 and are accepted, while 4 lines give 825, which is below 1024 and
      // rejected. A single line is never rejected.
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
      // The loop walks positions 0, 1, 2 and so on, preferring a place over a label at the same
      // position, and stops at the first position with neither. All objects are typeset only if
      // positions run from 0 without gaps and stay below the array size.
      while (true)
      {
        double objWidth, objHeight;
        PlaceControl place = this.GetPlace(placeId);
        if (place != null)
        {
          objWidth = place.Width;
          objHeight = place.Height;
          // A forced line break moves down by this object's own height and does not use up one of
          // the allowed wraps.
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
        // An object that ran past lineWidth is moved whole to the start of the next line. Because
        // currentSplit caps automatic wraps at split - 1, the last line can grow to any length.
        if (offset.X > lineWidth && currentSplit < split)
        {
          offset.X = 0;
          offset.Y += objHeight;
          typesetPositions[placeId] = offset;
          offset.X += objWidth;
          ++currentSplit;
        }

        // The panel size is the bounding box of every typeset object, taken from its final
        // position after any wrap.
        var xPlusWidth = typesetPositions[placeId].X + objWidth;
        var yPlusHeight = typesetPositions[placeId].Y + objHeight;

        if (width < xPlusWidth)
          width = xPlusWidth;
        if (height < yPlusHeight)
          height = yPlusHeight;

        placeId++;
      }

      this.panelSize = new Size(width, height);
      return true;
    }

    protected override void TargetControl(TileControl obj)
    {
      obj.TargetPosition = this.typesetPositions[this.GetData(obj).PositionWithinSentence];
    }

    protected override void TargetControl(LabelControl obj)
    {
      obj.TargetPosition = this.typesetPositions[this.GetData(obj).PositionWithinSentence];
    }

    protected override void TargetControl(PlaceControl obj)
    {
      obj.TargetPosition = this.typesetPositions[this.GetData(obj).PositionWithinSentence];
    }

    public override void OnPanelEventFlip(AnimationEnum animationMode, PlaySoundEnum soundMode)
    {
      this.SequenceTileAction(SequenceActionEnum.Flip, SequenceDirectionEnum.SweepHorizontal, soundMode);
    }

    public override void OnPanelEventAppear(AnimationEnum animationMode, bool includeTiles, bool includeNonTiles, PlaySoundEnum soundMode)
    {
      // Non-tile objects are always included here, whatever includeNonTiles says.
      this.SequenceObjectsAppear(SequenceDirectionEnum.ScanHorizontal, animationMode, includeTiles, true, soundMode, null);
    }
  }
}
