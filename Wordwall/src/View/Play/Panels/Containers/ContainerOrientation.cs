namespace MILATOR.Wordwall.View.Play.Panels.Containers
{
    /// <summary>
    /// The direction in which a <see cref="WrapContainer"/> fills a line before wrapping to the next.
    /// </summary>
    public enum ContainerOrientation
    {
        Horizontal,
        Vertical
    }
}
