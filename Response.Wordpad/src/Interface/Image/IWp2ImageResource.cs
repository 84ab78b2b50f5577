/*
 * Holds a 32-bit pixel type and the contract for sources that render themselves as a Wp2Image
 * within size and packet-count limits.
 */
namespace MILATOR.Response.Wordpad.Interface.Image
{
    /// <summary>
    /// Fields lie in memory as blue, green, red, alpha, since structs use sequential layout by
    /// default.
    /// </summary>
    internal struct Rgb32
    {
        #region Public Interface
        public byte Blue;
        public byte Green;
        public byte Red;
        public byte Alpha;
        #endregion
    };


    public interface IWp2ImageResource
    {
        #region Public Interface
        Wp2Image GetWordpadImage(int maxWidth, int maxHeight, int maxPacketCount);
        #endregion
    }

}
