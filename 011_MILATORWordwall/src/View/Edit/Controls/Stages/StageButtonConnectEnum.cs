namespace MILATOR.Wordwall.View.Edit.Controls.Stages
{
    /// <summary>
    /// How a stage button joins its neighbours on the stage bar. No code sets another value yet.
    /// </summary>
    public enum StageButtonConnectEnum
    {
        None
    }
}
