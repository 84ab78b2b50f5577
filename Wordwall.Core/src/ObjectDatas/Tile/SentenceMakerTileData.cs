using MILATOR.Wordwall.Core.ObjectDatas.Tile.Enumerations;
using MILATOR.Wordwall.Core.ObjectDatas.Object.Interfaces;

namespace MILATOR.Wordwall.Core.ObjectDatas.Tile
{
  /// <summary>
  /// A word tile in a sentence row whose first assigned column becomes its restart column.
  /// </summary>
  public class SentenceMakerTileData : TileData, IRestartableObjectData
  {
    private int? initialX;
    private readonly int initialY;

    public SentenceMakerTileData(string word, int row)
    {
      // Assigns the field directly so this placeholder 0 is not taken as the initial column.
      x = 0;
      Y = initialY = row;
      PrimaryText = word;
      PaletteIndex = null;
      Shape = TileShapeEnum.ContentDefined;
      FaceShown = FaceEnum.Front;
    }

    /// <summary>
    /// The column in which this tile currently occupies.
    /// </summary>
    private int x;
    public int X
    {
      get { return x; }
      set
      {
        // The first value set through X is remembered as the restart column; later sets never
        // change it.
        if (!initialX.HasValue) initialX = value;
        x = value;
      }
    }
    /// <summary>
    /// The row in which this tile currently occupies.
    /// </summary>
    public int Y { get; set; }
    /// <summary>
    /// @see <code>TileData.ZoomGroup</code>
    /// </summary>
    public override int? ZoomGroup
    {
      get { return this.Y; }
    }
    /// <summary>
    /// @see IRestartableObjectData.Restart()
    /// </summary>
    public void Restart()
    {
      // Throws if X was never set, since initialX has no value; IsRestartAvailable returns false
      // in that case.
      this.X = initialX.Value;
      this.Y = initialY;
    }
    /// <summary>
    /// @see IRestartableObjectData.IsRestartAvailable
    /// </summary>
    public bool IsRestartAvailable
    {
      get
      {
        if (!initialX.HasValue) return false;
        return this.X != initialX || !initialX.HasValue || this.Y != initialY;

      }
    }
  }
}
