namespace MILATOR.Wordwall.View.Edit.Controls.Stages
{
    /// <summary>
    /// How a stage button joins its neighbours on the stage bar. No code sets a value yet, so no member is named.
    /// </summary>
    public enum StageButtonConnectEnum
    {
    }
}
