namespace MILATOR.Wordwall.View.Play
{
    /// <summary>
    /// What the game does when the start overlay is closed.
    /// </summary>
    public enum PostStartOverlayActionEnum
    {
        Intro,
        Resume
    }
}
