/*
 * Edits a single content entry with a check box. Part_Content1 holds the text or image, and
 * Part_Check holds the check state. Setting the dependency properties pushes values down into
 * these parts through static change callbacks, while RetrieveData pulls the parts' current values
 * back into the properties. The constructor re-raises the content part's events with this box as
 * sender and routes mouse preview events to the shared ContentBox handlers.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using MILATOR.Wordwall.Core.ContentDatas;
using MILATOR.Wordwall.Core.Renderer;

namespace MILATOR.Wordwall.View.Edit.Controls.ItemBoxes
{
    /// <summary>
    /// Interaction logic for SingleBoxWithCheck.xaml
    /// </summary>
    public partial class SingleBoxWithCheck : ContentBox
    {
        /// <summary>
        /// IsTextAllowed defaults to true, EntryMode to EquationOrTextAndImage, Image to null and
        /// IsChecked to null. Each change is copied into the matching part.
        /// </summary>
        public static readonly DependencyProperty IsTextAllowedProperty = DependencyProperty.Register("IsTextAllowed", typeof(bool), typeof(SingleBoxWithCheck), new FrameworkPropertyMetadata(true, OnIsTextAllowedChanged));
        public static readonly DependencyProperty TextProperty = DependencyProperty.Register("Text", typeof(string), typeof(SingleBoxWithCheck), new FrameworkPropertyMetadata(String.Empty, OnTextChanged));
        public static readonly DependencyProperty EntryModeProperty = DependencyProperty.Register("EntryMode", typeof(EntryModeEnum), typeof(SingleBoxWithCheck), new FrameworkPropertyMetadata(EntryModeEnum.EquationOrTextAndImage, OnEntryModeChanged));
        public static readonly DependencyProperty ImageProperty = DependencyProperty.Register("Image", typeof(IImageResource), typeof(SingleBoxWithCheck), new FrameworkPropertyMetadata(null, OnImageChanged));
        public static readonly DependencyProperty IsCheckedProperty = DependencyProperty.Register("IsChecked", typeof(bool?), typeof(SingleBoxWithCheck), new FrameworkPropertyMetadata(null, OnIsCheckedChanged));

        public SingleBoxWithCheck()
        {
            InitializeComponent();

            AllowDrop = true;
            // Gives the content part a back-reference to this box.
            Part_Content1.ParentContentBox = this;

            GotFocus += (sender, e) => OnGotFocus();
            Part_BackgroundButton.Click += (sender, e) => OnGotFocus();
            // Two subscribers: the first copies the text into Text only when
            // IsChangeImmediatelyReported is set, and the second re-raises the event with this box
            // as sender.
            Part_Content1.TextBox.TextChanged += (sender, e) => OnTextBoxChanged();
            Part_Content1.TextBox.TextChanged += (sender, e) => TextChanged?.Invoke(this, e);
            Part_Content1.Focussed += (sender, e) => Focussed?.Invoke(this, e);
            Part_Content1.Modified += (sender, e) => Modified?.Invoke(this, e);
            Part_Content1.FocusUp += (sender, e) => FocusUp?.Invoke(this, e);
            Part_Content1.FocusDown += (sender, e) => FocusDown?.Invoke(this, e);
            // Preview events tunnel, so this box sees the mouse before its inner parts do.
            PreviewMouseLeftButtonDown += (sender, e) => OnMouseLeftDown(e);
            PreviewMouseLeftButtonUp += (sender, e) => OnMouseLeftUp(e);
            // A second left-up subscriber handles the check box toggle.
            PreviewMouseLeftButtonUp += OnMouseUpCheckbox;
            PreviewMouseMove += (sender, e) => OnMouseMove(e);
            PreviewMouseRightButtonDown += (sender, e) => OnMouseRightDown(e);
            PreviewMouseRightButtonUp += (sender, e) => OnMouseRightUp(e);
        }

        protected void OnMouseUpCheckbox(object sender, MouseButtonEventArgs e)
        {
            if (Part_Check.IsMouseOver)
            {
                // The lifted ! leaves null as null, so an indeterminate state does not change with
                // a click here.
                IsChecked = !IsChecked;
            }
        }

        /// <summary>
        /// The content part is the only image drop target.
        /// </summary>
        public override List<IImageDropTarget> GetImageDropTargets()
        {
            return new List<IImageDropTarget>
           {
               Part_Content1
           };
        }

        public override MILATOR.Wordwall.Core.Renderer.RendererEnum Renderer
        {
            get
            {
                return Part_Content1.Renderer;
            }
            set
            {
                Part_Content1.Renderer = value;
            }
        }

        protected override bool IsContentMouseOver
        {
            get
            {
                return Part_Content1.IsMouseOver;
            }
        }

        protected override RichSubitemBox GetContentPart(Point position)
        {
            // The position is ignored because there is a single content part.
            return Part_Content1;
        }

        private void OnGotFocus()
        {
            Part_Content1.OnGotFocus();
        }

        /// <summary>
        /// Setting Text runs OnTextChanged, which writes the same text back into Part_Content1.
        /// </summary>
        private void OnTextBoxChanged()
        {
            if (IsChangeImmediatelyReported)
            {
                Part_Content1.RetreiveText();
                Text = Part_Content1.Text;
            }
        }

        private void OnInsertButtonClick()
        {
            // Syncs the properties first, so Insert handlers read current values.
            RetrieveData();
            Insert?.Invoke(this, EventArgs.Empty);
        }

        /// <summary>
        /// When false, Text changes only through RetrieveData or direct assignment.
        /// </summary>
        public bool IsChangeImmediatelyReported { get; set; }

        public override bool IsEmpty
        {
            get
            {
                return Part_Content1.IsEmpty;
            }
        }

        public event EventHandler Insert;
        public event EventHandler FocusUp;
        public event EventHandler FocusDown;
        public event EventHandler Focussed;
        public event EventHandler Modified;
        public event EventHandler<TextChangedEventArgs> TextChanged;

        public override void RetrieveData()
        {
            Part_Content1.RetreiveText();
            Text = Part_Content1.Text;
            // The image is kept only when the text does not render as plain Text; text-only
            // content sets Image to null.
            Image = RendererHelper.GetRendererType(Text) != RendererEnum.Text ? Part_Content1.Image : null;
            IsChecked = Part_Check.IsChecked;
        }

        protected override void OnIndexChanged()
        {
            OnIndexChanged(IndexTextblock);
        }

        /// <summary>
        /// If True text entry is to be allowed in the items
        /// </summary>
        public bool IsTextAllowed
        {
            get { return (bool)GetValue(IsTextAllowedProperty); }
            set { SetValue(IsTextAllowedProperty, value); }
        }

        private static void OnIsTextAllowedChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var this_ = (SingleBoxWithCheck)d;
            this_.Part_Content1.IsTextAllowed = this_.IsTextAllowed;
        }

        public string Text
        {
            get { return (string)GetValue(TextProperty); }
            set { SetValue(TextProperty, value); }  
        }

        private void OnTextChanged(string newValue)
        {
            Part_Content1.Text = newValue;
        }

        /// <summary>
        /// Casts the owner and forwards the new value. The other static callbacks follow this
        /// pattern.
        /// </summary>
        private static void OnTextChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            SingleBoxWithCheck this_ = (SingleBoxWithCheck)d;
            this_.OnTextChanged((string)e.NewValue);
        }

        public EntryModeEnum EntryMode
        {
            get { return (EntryModeEnum)GetValue(EntryModeProperty); }
            set { SetValue(EntryModeProperty, value); }
        }

        private static void OnEntryModeChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var this_ = (SingleBoxWithCheck)d;
            this_.Part_Content1.EntryMode = this_.EntryMode;
        }

        public IImageResource Image
        {
            get { return (IImageResource)GetValue(ImageProperty); }
            set { SetValue(ImageProperty, value); }          
        }

        private void OnImageChanged(IImageResource newValue)
        {
            Part_Content1.Image = newValue;
        }

        private static void OnImageChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            SingleBoxWithCheck this_ = (SingleBoxWithCheck)d;
            this_.OnImageChanged((IImageResource)e.NewValue);
        }

        public bool? IsChecked
        {
            get { return (bool?)GetValue(IsCheckedProperty); }
            set { SetValue(IsCheckedProperty, value); }
        }

        private void OnIsCheckedChanged(bool? newValue)
        {
            Part_Check.IsChecked = newValue;
        }

        private static void OnIsCheckedChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            SingleBoxWithCheck this_ = (SingleBoxWithCheck)d;
            this_.OnIsCheckedChanged((bool?)e.NewValue);
        }
    }
}
