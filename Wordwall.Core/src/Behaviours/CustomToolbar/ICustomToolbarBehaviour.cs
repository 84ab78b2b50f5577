namespace MILATOR.Wordwall.Core.Behaviours.CustomToolbar
{
	/// <summary>
	/// Controls which items appear on a custom toolbar.
	/// </summary>
    internal interface ICustomToolbarBehaviour : IBehaviour
	{
        /// <summary>
        /// Sets up which items the toolbar shows.
        /// </summary>
        void Initialize();
	}
}
