namespace MILATOR.Response.Wordpad.Interface.Pages.Registration
{
    /// <summary>
    /// Sets whether a registration search matches by name or by id.
    /// </summary>
    public enum SearchModeEnum
    {
        SearchByName = 0,
        SearchById = 1,
    }
}
