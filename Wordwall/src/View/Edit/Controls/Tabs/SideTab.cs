/*
 * Defines a WPF control with no behavior of its own that exposes two boolean selection flags and
 * two strings as dependency properties, so bindings, styles and triggers can drive its appearance.
 * Each is registered without metadata, so the flags default to false, the strings to null, and no
 * code here reacts when a value changes.
 */
using System.Windows;
using System.Windows.Controls;

namespace MILATOR.Wordwall.View.Edit.Controls.Tabs
{
    public class SideTab : Control
    {
        /// <summary>
        /// With no PropertyMetadata there is no change callback, so any visual response to this
        /// flag has to come from triggers or bindings.
        /// </summary>
        public static readonly DependencyProperty IsSelectionHighlightedProperty = DependencyProperty.Register("IsSelectionHighlighted", typeof(bool), typeof(SideTab));
        public bool IsSelectionHighlighted
        {
            get { return (bool)GetValue(IsSelectionHighlightedProperty); }
            set { SetValue(IsSelectionHighlightedProperty, value); }
        }

        public static readonly DependencyProperty IsSelectedProperty = DependencyProperty.Register("IsSelected", typeof(bool), typeof(SideTab));
        public bool IsSelected
        {
            get { return (bool)GetValue(IsSelectedProperty); }
            set { SetValue(IsSelectedProperty, value);  }
        }

        public static readonly DependencyProperty TitleProperty = DependencyProperty.Register("Title", typeof(string), typeof(SideTab));
        public string Title
        {
            get { return (string)GetValue(TitleProperty); }
            set { SetValue(TitleProperty, value); }
        }

        public static readonly DependencyProperty TagLineProperty = DependencyProperty.Register("TagLine", typeof(string), typeof(SideTab));
        public string TagLine
        {
            get { return (string)GetValue(TagLineProperty); }
            set { SetValue(TagLineProperty, value); }
        }
    }
}
