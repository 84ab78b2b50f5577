namespace MILATOR.Wordwall.View.Play.Panels.Containers
{
    /// <summary>
    /// The side of its place on which a <see cref="LabelContainer"/> stacks its labels.
    /// </summary>
    public enum LabelContainerSideEnum
    {
        Left,
        Right,
        Top,
        Bottom
    }
}
