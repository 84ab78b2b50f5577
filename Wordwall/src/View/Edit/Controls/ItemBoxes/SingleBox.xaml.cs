/*
 * SingleBox is a one-part item box that mirrors its bindable state into the content part
 * Part_Content1 and re-raises that part's events as its own. Property callbacks push
 * IsTextAllowed, Text, EntryMode and Image down into the part, and RetrieveData pulls the typed
 * text and image back up into Text and Image. Mouse, focus and background-button input is routed
 * to handlers such as OnMouseLeftDown and OnGotFocus. The overrides hand the base class this
 * single part for image drops, hit testing and renderer selection.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Documents;
using MILATOR.Wordwall.Core.ContentDatas;
using MILATOR.Wordwall.Core.Renderer;

namespace MILATOR.Wordwall.View.Edit.Controls.ItemBoxes
{
	public partial class SingleBox
	{
		#region Events

		public event EventHandler Insert;

		public event EventHandler FocusUp;

		public event EventHandler FocusDown;

		public event EventHandler Focussed;

		public event EventHandler Modified;

		#endregion

		#region Dependency properties

		/// <summary>
		/// Defaults to true. The callback copies each new value into the content part so both stay
		/// in step.
		/// </summary>
		public static readonly DependencyProperty IsTextAllowedProperty =
			DependencyProperty.Register("IsTextAllowed", typeof(bool), typeof(SingleBox), new FrameworkPropertyMetadata(true, OnIsTextAllowedChanged));

		public bool IsTextAllowed
		{
			get
			{
				return (bool)GetValue(IsTextAllowedProperty);
			}
			set
			{
				SetValue(IsTextAllowedProperty, value);
			}
		}

		private static void OnIsTextAllowedChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			var self = (SingleBox)d;
			self.Part_Content1.IsTextAllowed = self.IsTextAllowed;
		}

		public static readonly DependencyProperty TextProperty =
			DependencyProperty.Register(
				"Text",
				typeof(string),
				typeof(SingleBox),
				new FrameworkPropertyMetadata(string.Empty, OnTextChanged));

		public string Text
		{
			get
			{
				return (string)GetValue(TextProperty);
			}
			set
			{
				SetValue(TextProperty, value);
			}
		}

		/// <summary>
		/// This setter writes back to the part. It also runs when OnTextBoxChanged or RetrieveData
		/// assign Text, which then stores the part's own text back into it.
		/// </summary>
		private void OnTextChanged(string newValue)
		{
			Part_Content1.Text = newValue;
		}

		private static void OnTextChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			((SingleBox)d).OnTextChanged((string)e.NewValue);
		}

		public static readonly DependencyProperty EntryModeProperty =
			DependencyProperty.Register(
				"EntryMode",
				typeof(EntryModeEnum),
				typeof(SingleBox),
				new FrameworkPropertyMetadata(EntryModeEnum.TextAndImage, OnEntryModeChanged));

		public EntryModeEnum EntryMode
		{
			get
			{
				return (EntryModeEnum)GetValue(EntryModeProperty);
			}
			set
			{
				SetValue(EntryModeProperty, value);
			}
		}

		private static void OnEntryModeChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			var self = (SingleBox)d;
			self.Part_Content1.EntryMode = self.EntryMode;
		}

		public static readonly DependencyProperty ImageProperty =
			DependencyProperty.Register(
				"Image",
				typeof(IImageResource),
				typeof(SingleBox),
				new FrameworkPropertyMetadata(null, OnImageChanged));

		public IImageResource Image
		{
			get
			{
				return (IImageResource)GetValue(ImageProperty);
			}
			set
			{
				SetValue(ImageProperty, value);
			}
		}

		private void OnImageChanged(IImageResource newValue)
		{
			Part_Content1.Image = newValue;
		}

		private static void OnImageChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			((SingleBox)d).OnImageChanged((IImageResource)e.NewValue);
		}

		/// <summary>
		/// This is a plain CLR property, not a dependency property, so it cannot be bound. When
		/// true, every TextChanged on the part's TextBox copies the text into Text.
		/// </summary>
		public bool IsChangeImmediatelyReported { get; set; }

		#endregion

		#region Constructor

		public SingleBox()
		{
			InitializeComponent();
			AllowDrop = true;

			// This gives the content part a reference back to its owning box.
			Part_Content1.ParentContentBox = this;

			GotFocus += (sender, e) =>
				{
					OnGotFocus();
				};

			// A click on the background button is treated the same as the box receiving focus.
			Part_BackgroundButton.Click += (sender, e) =>
				{
					OnGotFocus();
				};

			Part_Content1.TextBox.TextChanged += (sender, e) =>
				{
					OnTextBoxChanged();
				};

			// These relays re-raise the part's events with this box as sender, so listeners see
			// the box and not the inner part.
			Part_Content1.Focussed += (sender, e) =>
				{
					if (Focussed != null)
					{
						Focussed(this, e);
					}
				};

			Part_Content1.Modified += (sender, e) =>
				{
					if (Modified != null)
					{
						Modified(this, e);
					}
				};

			Part_Content1.FocusUp += (sender, e) =>
				{
					if (FocusUp != null)
					{
						FocusUp(this, e);
					}
				};

			Part_Content1.FocusDown += (sender, e) =>
				{
					if (FocusDown != null)
					{
						FocusDown(this, e);
					}
				};

			// Preview events tunnel, so these handlers see mouse input before the content part's
			// children handle it.
			PreviewMouseLeftButtonDown += (sender, e) =>
			{
				OnMouseLeftDown(e);
			};

			PreviewMouseLeftButtonUp += (sender, e) =>
				{
					OnMouseLeftUp(e);
				};

			PreviewMouseMove += (sender, e) =>
				{
					OnMouseMove(e);
				};

			PreviewMouseRightButtonDown += (sender, e) =>
				{
					OnMouseRightDown(e);
				};

			PreviewMouseRightButtonUp += (sender, e) =>
				{
					OnMouseRightUp(e);
				};
		}

		#endregion

		public override List<IImageDropTarget> GetImageDropTargets()
		{
			// Only one drop target is returned, because the box holds a single content part.
			return new List<IImageDropTarget> { Part_Content1 };
		}

		public override RendererEnum Renderer { get { return Part_Content1.Renderer; } set { Part_Content1.Renderer = value; } }

		protected override bool IsContentMouseOver { get { return Part_Content1.IsMouseOver; } }

		protected override RichSubitemBox GetContentPart(Point position)
		{
			// The position is ignored, since any point maps to the one part.
			return Part_Content1;
		}

		private void OnGotFocus()
		{
			Part_Content1.OnGotFocus();
		}

		/// <summary>
		///- If IsChangeImmediatelyReported is true, we need to report a data change.
		/// </summary>
		private void OnTextBoxChanged()
		{
			// When this is false, Text changes only when RetrieveData runs.
			if (IsChangeImmediatelyReported)
			{
				// RetreiveText must run first so the part's Text reflects what is in the TextBox
				// before it is copied.
				Part_Content1.RetreiveText();
				Text = Part_Content1.Text;
			}
		}

		private void OnInsertButtonClick()
		{
			RetrieveData();

			// Insert is raised after RetrieveData, so subscribers can read the current Text and
			// Image.
			if (Insert != null)
			{
				Insert(this, EventArgs.Empty);
			}
		}

		#region Data retrieving

		/// <summary>
		/// Retrieve contents from user entry.
		/// </summary>
		public override void RetrieveData()
		{
			Part_Content1.RetreiveText();
			Text = Part_Content1.Text;
			// If the text selects the Tally renderer, Image becomes null. Through OnImageChanged,
			// this also clears the part's image. Any other renderer keeps the part's image.
			Image = RendererHelper.GetRendererType(Text) != RendererEnum.Tally ? Part_Content1.Image : null;
		}

		public override bool IsEmpty
		{
			get { return Part_Content1.IsEmpty; }
		}

		#endregion

		protected override void OnIndexChanged()
		{
			// Passes this box's IndexTextblock to the base overload, which updates it.
			OnIndexChanged(IndexTextblock);
		}
	}
}
