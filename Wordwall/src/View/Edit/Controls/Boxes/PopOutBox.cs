/*
 * Base class for a collapsible box that opens when clicked anywhere on it and hides again through
 * the template's PART_HideButton. IsHidden holds the state. When both ShortTitle and LongTitle are
 * set, Title follows that state, showing the short title while hidden and the long one while open.
 * Opening by mouse and hiding by button both raise HiddenChanged after IsHidden is set. Title,
 * Tagline and Position are plain dependency properties for the template to bind.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace MILATOR.Wordwall.View.Edit.Controls.Boxes
{
    [TemplatePart(Name = "PART_HideButton", Type = typeof(Button))]
    public abstract class PopOutBox : ContentControl
    {
        // ---------------------- Members ----------------------

        public static readonly DependencyProperty TitleProperty = DependencyProperty.Register("Title", typeof(string), typeof(PopOutBox));
        public static readonly DependencyProperty TaglineProperty = DependencyProperty.Register("Tagline", typeof(string), typeof(PopOutBox));
        /// <summary>
        /// The change callback keeps Title in step with IsHidden each time the value actually
        /// changes.
        /// </summary>
        public static readonly DependencyProperty IsHiddenProperty = DependencyProperty.Register("IsHidden", typeof(bool), typeof(PopOutBox),
            new PropertyMetadata(OnIsHiddenChanged));
        public static readonly DependencyProperty PositionProperty = DependencyProperty.Register("Position", typeof(PositionEnum), typeof(PopOutBox));
        /// <summary>
        /// A public delegate field rather than an event. It is raised only by mouse opens and hide
        /// button clicks, not by setting IsHidden from code.
        /// </summary>
        public EventHandler HiddenChanged;
        public enum PositionEnum
        {
            Left,
            Right,
            Top,
            Bottom
        }

        // ---------------------- Handlers ----------------------

        protected override void OnMouseDown(MouseButtonEventArgs e)
        {
            // If we have different long and short titles, use the long one when the pop-up becomes visible.
            if (ShortTitle != null && LongTitle != null)
                Title = LongTitle;

            // Title is set explicitly above because setting IsHidden to false when it is already
            // false does not run OnIsHiddenChanged.
            IsHidden = false;
            base.OnMouseDown(e);

            if (HiddenChanged != null)
                HiddenChanged(this, EventArgs.Empty);
        }

        public override void OnApplyTemplate()
        {
            base.OnApplyTemplate();

            // Hooks the hide button when the template has one. The Title sync afterwards is needed
            // because no change callback runs for the default value false.
            var hideButton = GetTemplateChild("PART_HideButton") as Button;
            if (hideButton != null)
                hideButton.Click += (sender, e) =>
                {
                    // If we have different long and short titles, use the short one when the pop-out box is collapsed.
                    if (ShortTitle != null && LongTitle != null)
                        Title = ShortTitle;

                    IsHidden = true;
                    if (HiddenChanged != null)
                        HiddenChanged(this, EventArgs.Empty);
                };

            // If we have different long and short titles, use the one that matches the current hidden state.
            OnIsHiddenChanged(this, new DependencyPropertyChangedEventArgs());
        }

        // ---------------------- Properties ----------------------

        public string ShortTitle { get; set; }
        public string LongTitle { get; set; }

        public string Title
        {
            get { return (string)GetValue(TitleProperty); }
            set { SetValue(TitleProperty, value); }
        }

        public string Tagline
        {
            get { return (string)GetValue(TaglineProperty); }
            set { SetValue(TaglineProperty, value); }
        }

        public bool IsHidden
        {
            get { return (bool)GetValue(IsHiddenProperty); }
            set { SetValue(IsHiddenProperty, value); }
        }

        /// <summary>
        /// Serves both real property changes and the template-time sync. It reads IsHidden from the
        /// box rather than from e, which is why OnApplyTemplate can pass empty args.
        /// </summary>
        private static void OnIsHiddenChanged(DependencyObject o, DependencyPropertyChangedEventArgs e)
        {
            var popoutbox = (PopOutBox)o;

            if (popoutbox.ShortTitle != null && popoutbox.LongTitle != null)
                popoutbox.Title = popoutbox.IsHidden ? popoutbox.ShortTitle : popoutbox.LongTitle;
        }

        public PositionEnum Position
        {
            get { return (PositionEnum)GetValue(PositionProperty); }
            set { SetValue(PositionProperty, value); }
        }
    }
}
