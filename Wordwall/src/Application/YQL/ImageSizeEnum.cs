namespace MILATOR.Wordwall.Application.YQL
{
    /// <summary>
    /// Image sizes of the content image search, in the order of the size list of the search box;
    /// the member name is sent as the search's size value.
    /// </summary>
    public enum ImageSizeEnum
    {
        Small = 0,
        Medium = 1,
        Large = 2,
        Wallpaper = 3
    }
}
