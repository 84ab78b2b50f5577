/*
 * A two-cell editing box holding one item, with a left cell (Part_Content1) and a right cell
 * (Part_Content2). The constructor subscribes to both cells' events and re-raises them as the
 * box's own Focussed, Modified, FocusUp and FocusDown events. It also records the last focused
 * cell in SubitemIndex and keeps left/right movement between the two cells inside the box. Text,
 * Image and EntryMode1 are pushed into the left cell, and Text1, Image1 and EntryMode2 into the
 * right cell, through property-changed callbacks. RetrieveData reads the cells' current contents
 * back into those properties.
 */
namespace MILATOR.Wordwall.View.Edit.Controls.ItemBoxes
{
	using System;
	using System.Collections.Generic;
	using System.Windows;
	using System.Windows.Controls;
	using MILATOR.Wordwall.Core.ContentDatas;
	using MILATOR.Wordwall.Core.Renderer;

	/// <summary>
	/// Interaction logic for DoubleBox.xaml
	/// </summary>
	public partial class DoubleBox : ContentBox
	{
		public DoubleBox()
		{
			InitializeComponent();

			this.AllowDrop = true;
			// Focus on the box itself is passed into one cell, chosen by SubitemIndex.
			this.GotFocus += (sender, e) => OnGotFocus();
			Part_Content2.ParentContentBox = this;
			Part_Content1.ParentContentBox = this;
			
			// Clicking the background focuses the left cell.
			Part_BackgroundButton.Click += (sender, e) => Part_Content1.OnGotFocus();
			
			// SubitemIndex is set to 0 for the left cell before Focussed is re-raised with this
			// box as sender. When nothing subscribes to Focussed, SubitemIndex is left unchanged.
			Part_Content1.Focussed += (sender, e) =>
			{
				if (this.Focussed != null)
				{
					SubitemIndex = 0;
					this.Focussed(this, e);
				}
			};
			// Edits in either cell surface as a single Modified event from the box, passing the
			// cell's event args through.
			Part_Content1.Modified += (sender, e) =>
			{
				if ( this.Modified != null )
				{
					this.Modified( this, e );
				}
			};
			Part_Content2.Modified += (sender, e) =>
			{
				if ( this.Modified != null )
				{
					this.Modified( this, e );
				}
			};
			Part_Content2.Focussed += (sender, e) =>
			{
				if (this.Focussed != null)
				{
					SubitemIndex = 1;
					this.Focussed(this, e);
				}
			};
			// Up and down movement from either cell is re-raised as the box's own event, so
			// vertical navigation is handled outside the box.
			Part_Content1.FocusUp += (sender, e) => this.FocusUp(this, e);
			Part_Content1.FocusDown += (sender, e) => this.FocusDown(this, e);
			Part_Content2.FocusDown += (sender, e) => this.FocusDown(this, e);
			Part_Content2.FocusUp += (sender, e) => this.FocusUp(this, e);
			// Moving left from the right cell, or right from the left cell, stays inside the box.
			// SubitemIndex is updated to match the cell that receives focus.
			Part_Content2.FocusLeft += (sender, e) =>
			{
				SubitemIndex = 0;
				this.Part_Content1.Focus();
			};
			Part_Content1.FocusRight += (sender, e) =>
			{
				SubitemIndex = 1;
				this.Part_Content2.Focus();
			};

			// Preview events run before the child cells receive the mouse input, so the box sees
			// every press, move and release over either cell.
			this.PreviewMouseLeftButtonDown += (sender, e) => OnMouseLeftDown(e);
			this.PreviewMouseLeftButtonUp += (sender, e) => OnMouseLeftUp(e);
			this.PreviewMouseMove += (sender, e) => OnMouseMove(e);
			this.PreviewMouseRightButtonDown += (sender, e) => OnMouseRightDown(e);
			this.PreviewMouseRightButtonUp += (sender, e) => OnMouseRightUp(e);
		}

		/// <summary>
		/// Both cells accept dropped images.
		/// </summary>
		public override List<IImageDropTarget> GetImageDropTargets()
		{
			return new List<IImageDropTarget>() { Part_Content1, Part_Content2 };
		}

		public override RendererEnum Renderer
		{
			get
			{
				// If the two cells use different renderers there is no single value, so -1 cast to
				// RendererEnum is returned as a marker. Setting the property gives both cells the
				// same renderer.
				if ( Part_Content1.Renderer != Part_Content2.Renderer )
				{
					return (RendererEnum)(-1);
				}
				else
				{
					return Part_Content1.Renderer;
				}
			}
			set
			{
				Part_Content1.Renderer = value;
				Part_Content2.Renderer = value;
			}
		}

		public static readonly DependencyProperty IsIndexDividerVisibleProperty =
			 DependencyProperty.Register("IsIndexDividerVisible",
												typeof(bool),
												typeof(DoubleBox),
												new FrameworkPropertyMetadata(false,
												new PropertyChangedCallback(OnIsIndexDividerVisibleChanged)));

		  public bool IsIndexDividerVisible
		  {
			  get { return (bool)GetValue(IsIndexDividerVisibleProperty); }
			  set { SetValue(IsIndexDividerVisibleProperty, value); }
		  }

		/// <summary>
		/// The divider uses Hidden rather than Collapsed, so it keeps its layout space when not
		/// shown.
		/// </summary>
		private void OnIsIndexDividerVisibleChanged(bool newValue)
		{
			this.IndexDivider.Visibility = newValue ? Visibility.Visible : Visibility.Hidden;
		}

		private static void OnIsIndexDividerVisibleChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			((DoubleBox)d).OnIsIndexDividerVisibleChanged((bool)e.NewValue);
		}

		/// <summary>
		/// The base overload is handed this box's own IndexTextblock to update.
		/// </summary>
		protected override void OnIndexChanged()
		{
			this.OnIndexChanged(this.IndexTextblock);
		}

		protected override bool IsContentMouseOver
		{
			get { return this.Part_Content1.IsMouseOver || this.Part_Content2.IsMouseOver; }
		}

		/// <summary>
		/// The cell is picked by horizontal half. For an ActualWidth of 200, X = 99.9 gives the
		/// left cell and X = 100 gives the right cell.
		/// </summary>
		protected override RichSubitemBox GetContentPart(Point position)
		{
			if ( position.X < ( this.ActualWidth / 2 ) )
			{
				return this.Part_Content1;
			}
			else
			{
				return this.Part_Content2;
			}
		}

		private void OnGotFocus()
		{
			int subitemIndex = SubitemIndex;
			// Any index other than 1 focuses the left cell, including the default 0.
			switch ( subitemIndex )
			{
				default:
					this.Part_Content1.OnGotFocus();
					break;
				case 1:
					this.Part_Content2.OnGotFocus();
					break;
			}
		}

		/// <summary>
		/// Because it is static, the value is shared by every DoubleBox. The last cell focused in
		/// any box decides which cell OnGotFocus enters in all of them.
		/// </summary>
		public static int SubitemIndex
		{
			get; set;
		}

		/// <summary>
		/// Data is pulled from the cells before Insert is raised, so handlers read the current
		/// Text, Text1, Image and Image1.
		/// </summary>
		private void OnInsertButtonClick()
		{
			RetrieveData();
			if ( this.Insert != null )
			{
				this.Insert( this, EventArgs.Empty );
			}
		}

		public override bool IsEmpty
		{
			get
			{
				// The box counts as empty only when both cells are empty.
				return Part_Content1.IsEmpty && Part_Content2.IsEmpty;
			}
		}
		
		public event EventHandler Insert;
		public event EventHandler FocusUp;
		public event EventHandler FocusDown;
		public event EventHandler Focussed;
		public event EventHandler Modified;

		/// <summary>
		/// Each cell's text is copied into Text or Text1. When that text's renderer type is Tally,
		/// the matching image property is set to null instead of taking the cell's image. Setting
		/// Text or Image triggers its change callback, which writes the value back into the cell.
		/// </summary>
		public override void RetrieveData()
		{
			this.Part_Content1.RetreiveText();
			this.Text = this.Part_Content1.Text;
			this.Image = RendererHelper.GetRendererType( this.Text ) != RendererEnum.Tally ? this.Part_Content1.Image : null;
			this.Part_Content2.RetreiveText();
			this.Text1 = this.Part_Content2.Text;
			this.Image1 = RendererHelper.GetRendererType( this.Text1 ) != RendererEnum.Tally ? this.Part_Content2.Image : null;
		}

		public static readonly DependencyProperty TextProperty =
			 DependencyProperty.Register("Text",
												typeof(string),
												typeof(DoubleBox),
												new FrameworkPropertyMetadata(string.Empty,
												new PropertyChangedCallback(OnTextChanged)));

		  public string Text
		  {
			  get { return (string)GetValue(TextProperty); }
			  set { SetValue(TextProperty, value); }
		  }

		/// <summary>
		/// Text maps to the left cell, and Text1 maps to the right cell.
		/// </summary>
		private void OnTextChanged(string newValue)
		{
			Part_Content1.Text = newValue;
		}

		private static void OnTextChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			((DoubleBox)d).OnTextChanged((string)e.NewValue);
		}

		public static readonly DependencyProperty Text1Property =
			 DependencyProperty.Register("Text1",
												typeof(string),
												typeof(DoubleBox),
												new FrameworkPropertyMetadata(string.Empty,
												new PropertyChangedCallback(OnText1Changed)));

		  public string Text1
		  {
			  get { return (string)GetValue(Text1Property); }
			  set { SetValue(Text1Property, value); }
		  }

		private void OnText1Changed(string newValue)
		{
			Part_Content2.Text = newValue;
		}

		private static void OnText1Changed(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			((DoubleBox)d).OnText1Changed((string)e.NewValue);
		}

		public static readonly DependencyProperty EntryMode1Property =
			 DependencyProperty.Register("EntryMode1",
												typeof(EntryModeEnum),
												typeof(DoubleBox),
												new FrameworkPropertyMetadata(EntryModeEnum.Text,
												new PropertyChangedCallback(OnEntryMode1Changed)));

		  public EntryModeEnum EntryMode1
		  {
			  get { return (EntryModeEnum)GetValue(EntryMode1Property); }
			  set { SetValue(EntryMode1Property, value); }
		  }

		/// <summary>
		/// The value is read back from the box rather than from e.NewValue; inside the callback
		/// both hold the new mode.
		/// </summary>
		private static void OnEntryMode1Changed(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			DoubleBox dBox = (DoubleBox)d;
			dBox.Part_Content1.EntryMode = dBox.EntryMode1;
		}

		public static readonly DependencyProperty EntryMode2Property =
			 DependencyProperty.Register("EntryMode2",
												typeof(EntryModeEnum),
												typeof(DoubleBox),
												new FrameworkPropertyMetadata(EntryModeEnum.Text,
												new PropertyChangedCallback(OnEntryMode2Changed)));

		  public EntryModeEnum EntryMode2
		  {
			  get { return (EntryModeEnum)GetValue(EntryMode2Property); }
			  set { SetValue(EntryMode2Property, value); }
		  }

		private static void OnEntryMode2Changed(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			DoubleBox dBox = (DoubleBox)d;
			dBox.Part_Content2.EntryMode = dBox.EntryMode2;
		}

		public static readonly DependencyProperty ImageProperty =
			 DependencyProperty.Register("Image",
												typeof(IImageResource),
												typeof(DoubleBox),
												new FrameworkPropertyMetadata(null,
												new PropertyChangedCallback(OnImageChanged)));

		  public IImageResource Image
		  {
			  get { return (IImageResource)GetValue(ImageProperty); }
			  set { SetValue(ImageProperty, value); }
		  }

		/// <summary>
		/// Image goes to the left cell, and Image1 goes to the right cell.
		/// </summary>
		private void OnImageChanged(IImageResource newValue)
		{
			Part_Content1.Image = newValue;
		}

		private static void OnImageChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			((DoubleBox)d).OnImageChanged((IImageResource)e.NewValue);
		}

		public static readonly DependencyProperty Image1Property =
			 DependencyProperty.Register("Image1",
												typeof(IImageResource),
												typeof(DoubleBox),
												new FrameworkPropertyMetadata(null,
												new PropertyChangedCallback(OnImage1Changed)));

		  public IImageResource Image1
		  {
			  get { return (IImageResource)GetValue(Image1Property); }
			  set { SetValue(Image1Property, value); }
		  }

		private void OnImage1Changed(IImageResource newValue)
		{
			Part_Content2.Image = newValue;
		}

		private static void OnImage1Changed(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			((DoubleBox)d).OnImage1Changed((IImageResource)e.NewValue);
		}

		/// <summary>
		/// Spell checking is switched on or off for both cells together.
		/// </summary>
		protected override void OnIsSpellCheckEnabledChanged(bool isEnabled)
		{
			Part_Content1.OnIsSpellCheckEnabledChanged(isEnabled);
			Part_Content2.OnIsSpellCheckEnabledChanged(isEnabled);
		}
	}
}
