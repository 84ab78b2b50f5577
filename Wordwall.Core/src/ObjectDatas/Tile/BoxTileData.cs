/*
 * Holds a box-layout tile's slot number, on-state and double coordinates, and mirrors the
 * coordinates into a linked content Item's two float fields so they can be saved, reloaded and
 * checked for edits.
 */
using System;
using MILATOR.Wordwall.Core.ContentDatas;

namespace MILATOR.Wordwall.Core.ObjectDatas.Tile
{
  // stores information describing a single tile for the box layout game
  public class BoxTileData : TileData
  {
    public string ToDebug()
    {
      return String.Format("\"{4}\", position = {0}, ison={1}, x={2}, y={3}", this.Position, this.IsOn, this.X, this.Y, this.PrimaryText);
    }
    public int Position { get; set; }
    public bool IsOn { get; set; }
    public double X { get; set; }
    public double Y { get; set; }

    private Item memoryItem;
    public Item MemoryItem
    {
      get { return memoryItem; }
      // Assigning an item copies its floats into X and Y at once, so the item must be non-null,
      // and HasChanged reads false straight after.
      set { memoryItem = value; this.FromMemory(); }
    }

    /// <summary>
    /// Narrows the doubles to float before storing them.
    /// </summary>
    public void ToMemory()
    { memoryItem.Float1 = (float)this.X;
      memoryItem.Float2 = (float)this.Y;
    }

    public void FromMemory()
    { 
      X = memoryItem.Float1;
      Y = memoryItem.Float2;
    }

    public bool HasChanged
    {
      get { return (X != memoryItem.Float1) || (Y != memoryItem.Float2); }
    }

    /// <summary>
    /// Swaps coordinates, position and on-state with another tile.
    /// </summary>
    /// <param name="otherTile">The tile to swap with.</param>
    public override bool Swap(TileData otherTile)
    {
      // Throws on this cast if the other tile is not a BoxTileData. Only layout state moves; text
      // and the memory item stay with their own tiles.
      var tileData = (BoxTileData)otherTile;
      var oldX = X;
      X = tileData.X;
      tileData.X = oldX;
      var oldY = Y;
      Y = tileData.Y;
      tileData.Y = oldY;
      var oldPosition = this.Position;
      Position = tileData.Position;
      tileData.Position = oldPosition;
      var oldIsOn = this.IsOn;
      IsOn = tileData.IsOn;
      tileData.IsOn = oldIsOn;
      return true;
    }
  }
}
