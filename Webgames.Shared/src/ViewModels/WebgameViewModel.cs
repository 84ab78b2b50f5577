
namespace MILATOR.Webgames.Shared.ViewModels
{
    /// <summary>
    /// Base for every model CreateModel returns; CreateModel resets Page and Pages after
    /// construction.
    /// </summary>
    public abstract class WebgameViewModel
    {
        public int Page { get; set; }
        public int Pages { get; set; }
        public abstract string PageView { get; } //Game view
        public virtual string ReviewView { get { return null; } } //Review view
        public abstract string Template { get; } //Default host template
        public virtual string Title { get { return null; } } //Set web page title if not null
        public string[] ToolbarButtons { get; set; }
    }
}
