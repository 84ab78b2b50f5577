/*
 * An editor box for a header item that wraps one inner rich subitem, Part_Content1, and keeps the
 * two in step. The IsTextAllowed, Text and EntryMode dependency properties push each new value
 * down to the inner part through their change callbacks. The inner part's focus and modification
 * events are raised again with this box as sender. Text comes back up from the inner part on
 * RetrieveData or, when IsChangeImmediatelyReported is set, on every text box change. Image drop
 * targets, emptiness, renderer and content hit-testing all go to that single inner part.
 */
using System.Windows;
using System.Windows.Controls;
using MILATOR.Wordwall.Core.ContentDatas;

namespace MILATOR.Wordwall.View.Edit.Controls.ItemBoxes
{
    using System;
    using System.Collections.Generic;
    using MILATOR.Wordwall.Core.Renderer;
    using MILATOR.Wordwall.View.Toolbox.Converters;

    public partial class HeaderBox : ContentBox
    {
        public event EventHandler FocusUp;
        public event EventHandler FocusDown;
        public event EventHandler Focussed;
        public event EventHandler Modified;
        /// <summary>
        /// Defaults to true; WPF does not call the change callback for the default value, so the
        /// inner part keeps its own setting until this property first changes.
        /// </summary>
        public static readonly DependencyProperty IsTextAllowedProperty = DependencyProperty.Register("IsTextAllowed", typeof(bool), typeof(HeaderBox), new FrameworkPropertyMetadata(true, OnIsTextAllowedChanged));

        /// <summary>
        /// Each new value is written into the inner part, including values that OnTextBoxChanged
        /// has just read back from it.
        /// </summary>
        public static readonly DependencyProperty TextProperty = DependencyProperty.Register("Text", typeof(string), typeof(HeaderBox), new FrameworkPropertyMetadata(string.Empty, OnTextChanged));

        public static readonly DependencyProperty EntryModeProperty = DependencyProperty.Register("EntryMode", typeof(EntryModeEnum), typeof(HeaderBox), new FrameworkPropertyMetadata(EntryModeEnum.Text, OnEntryModeChanged));

        /// <summary>
        /// When true, every edit in the inner text box copies its text into Text; when false, Text
        /// is updated only by RetrieveData.
        /// </summary>
        public bool IsChangeImmediatelyReported { get; set; }

        public HeaderBox()
        {
            // Must run first, because every later line uses parts created by the markup.
            this.InitializeComponent();

            this.AllowDrop = true;

            // Gives the inner part a reference back to this box.
            this.Part_Content1.ParentContentBox = this;

            this.GotFocus += OnGotFocus;
            this.LostFocus += OnLostFocus;
            // A click on the background button takes the same path as keyboard focus: it selects
            // the box and focuses the inner part.
            this.Part_BackgroundButton.Click += OnGotFocus;
            this.Part_Content1.TextBox.TextChanged += this.OnTextBoxChanged;

            // Preview events tunnel, so these handlers see mouse input before the child controls
            // inside the box receive it.
            this.PreviewMouseLeftButtonDown += (sender, e) => this.OnMouseLeftDown(e);
            this.PreviewMouseLeftButtonUp += (sender, e) => this.OnMouseLeftUp(e);
            this.PreviewMouseMove += (sender, e) => this.OnMouseMove(e);
            this.PreviewMouseRightButtonDown += (sender, e) => this.OnMouseRightDown(e);
            this.PreviewMouseRightButtonUp += (sender, e) => this.OnMouseRightUp(e);

            // Inner events are forwarded through the private handlers below, which replace the
            // sender with this box.
            this.Part_Content1.Focussed += this.OnFocussed;
            this.Part_Content1.Modified += this.OnModified;
            this.Part_Content1.FocusUp += this.OnFocusUp;
            this.Part_Content1.FocusDown += this.OnFocusDown;

            // The box starts unselected; OnGotFocus and OnLostFocus switch it between Single and
            // None.
            this.SelectionMode = SelectionEnum.None;
        }

        /// <summary>
        /// Raised with this box as sender, so listeners get the header box rather than the inner
        /// part.
        /// </summary>
        private void OnFocussed(object sender, EventArgs e)
        {
            this.Focussed?.Invoke(this, e);
        }

        private void OnModified(object sender, EventArgs e)
        {
            this.Modified?.Invoke(this, e);
        }

        private void OnFocusUp(object sender, EventArgs e)
        {
            this.FocusUp?.Invoke(this, e);
        }

        private void OnFocusDown(object sender, EventArgs e)
        {
            this.FocusDown?.Invoke(this, e);
        }

        private void OnGotFocus(object sender, EventArgs e)
        {
            this.SelectionMode = SelectionEnum.Single;
            this.Part_Content1.OnGotFocus();
        }

        private void OnLostFocus(object sender, EventArgs e)
        {
            this.SelectionMode = SelectionEnum.None;
        }

        /// <summary>
        /// The text box is asked to give up its text first, and assigning Text then writes the same
        /// text back through OnTextChanged.
        /// </summary>
        private void OnTextBoxChanged(object sender, EventArgs e)
        {
            if (this.IsChangeImmediatelyReported)
            {
                this.Part_Content1.RetreiveText();
                this.Text = this.Part_Content1.Text;
            }
        }

        /// <summary>
        /// Builds a new list on each call, holding only the inner part.
        /// </summary>
        public override List<IImageDropTarget> GetImageDropTargets()
        {
            var result = new List<IImageDropTarget>()
                    {
                        this.Part_Content1
                    };
            return result;
        }

        public override bool IsEmpty
        {
            get
            {
                return this.Part_Content1.IsEmpty;
            }
        }

        /// <summary>
        /// Pulls the current text out of the inner part and stores it in Text, which also triggers
        /// the Text change callback.
        /// </summary>
        public override void RetrieveData()
        {
            this.Part_Content1.RetreiveText();
            this.Text = this.Part_Content1.Text;
        }

        public override RendererEnum Renderer
        {
            get
            {
                return this.Part_Content1.Renderer;
            }

            set
            {
                this.Part_Content1.Renderer = value;
            }
        }
        
        public bool IsTextAllowed
        {
            get
            {
                return (bool)this.GetValue(IsTextAllowedProperty);
            }

            set 
            { 
                this.SetValue(IsTextAllowedProperty, value); 
            }
        }

        public string Text
        {
            get
            {
                return (string)this.GetValue(TextProperty);
            }

            set
            {
                this.SetValue(TextProperty, value);
            }
        }

        public EntryModeEnum EntryMode
        {
            get
            {
                return (EntryModeEnum)this.GetValue(EntryModeProperty);
            }

            set
            {
                this.SetValue(EntryModeProperty, value);
            }
        }

        private void OnTextChanged(string newValue)
        {
            this.Part_Content1.Text = newValue;
        }

        protected override bool IsContentMouseOver
        {
            get
            {
                return this.Part_Content1.IsMouseOver;
            }
        }

        /// <summary>
        /// The position is ignored, because the box holds only one content part.
        /// </summary>
        protected override RichSubitemBox GetContentPart(Point position)
        {
            return this.Part_Content1;
        }

        /// <summary>
        /// Reads the value back from the property, which after a change equals e.NewValue.
        /// </summary>
        private static void OnEntryModeChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            HeaderBox headerBox = (HeaderBox)d;

            headerBox.Part_Content1.EntryMode = headerBox.EntryMode;
        }

        private static void OnTextChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            HeaderBox headerBox = (HeaderBox)d;
            headerBox.OnTextChanged((string)e.NewValue);
        }

        /// <summary>
        /// Copies the new flag to the inner part, which applies it there.
        /// </summary>
        private static void OnIsTextAllowedChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            HeaderBox headerBox = (HeaderBox)d;

            headerBox.Part_Content1.IsTextAllowed = headerBox.IsTextAllowed;
        }
    }
}
