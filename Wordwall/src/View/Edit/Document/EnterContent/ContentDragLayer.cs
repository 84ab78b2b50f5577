using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Controls;
using System.Windows.Media.Imaging;
using System.Windows;
using System.Windows.Media;
using MILATOR.Wordwall.Core.ContentDatas;
using MILATOR.Wordwall.View.Edit.Controls.ItemBoxes;
using System.Windows.Input;
using MILATOR.Wordwall.Application;
using System.Windows.Shapes;

namespace MILATOR.Wordwall.View.Edit.Document.EnterContent
{
	/// <summary>
	/// This is the transparent panel that floats over the top of an upload or content page, (the whole of the upload or content page, not just the list box), and is used as the surface on which a thumbnail image is rendered as we drag content.
	/// <para>
	/// In a previous version of this, the image was attached to the mouse position using a TranslateTransform, but that didn't handle re-sized windows (because the DataTemplate used to create the image is based on the ListBox control, not its containing window). Making the drag layer the same size as its content page means that we can handle resizing.
	/// </para>
	/// </summary>
	public class ContentDragLayer : Panel
	{
		#region Constants

		/// <summary>
		/// The width that an image on an upload page should fit into. (The actual dragged image looks fine when dragging, but is a lot bigger when it's placed on the page, so there's no point dragging that big an image around.)
		/// </summary>
		private const double maxImageWidth = 64;

		/// <summary>
		/// the height that an image on an upload page should fit into.
		/// </summary>
		private const double maxImageHeight = 48;

		#endregion

		#region Static Fields

		/// <summary>
		/// The Brush used to highlight a drop zone
		/// </summary>
		private static Brush highlightBrush = new SolidColorBrush(Color.FromArgb(255, 16, 160, 240));

		#endregion

		#region Fields

		/// <summary>
		/// All item drop targets we're dragging items over.
		/// </summary>
		private List<IItemDropTarget> itemDropTargets;

		/// <summary>
		/// List of items we are dragging when we are dragging text blocks
		/// </summary>
		private List<Item> itemsToDrag;

		/// <summary>
		/// The item drop target that we are dragging text blocks over
		/// </summary>
		private IItemDropTarget destinationItemTarget;

		/// <summary>
		/// True if we are dragging over the top half of the item drop target.
		/// </summary>
		private bool isItemOverTopHalf;

		/// <summary>
		/// The rect that the drop zone marker should surround
		/// </summary>
		private Rect itemDropArea;

		/// <summary>
		/// The image drop target that the image is being dragged from
		/// </summary>
		private IImageDropTarget sourceImageTarget;

		/// <summary>
		/// The image drop target that we are dragging an image over
		/// </summary>
		private IImageDropTarget destinationImageTarget;

		/// <summary>
		/// List of image drop targets
		/// </summary>
		private List<IImageDropTarget> imageDropTargets;

		/// <summary>
		/// The Position of the center of the dragged object
		/// </summary>
		private Point currentPosition;

		/// <summary>
		/// The image that we are currently dragging
		/// </summary>
		private ImageResource imageToDrag;

		/// <summary>
		/// The Image element that is displayed when we are dragging images
		/// </summary>
		private System.Windows.Controls.Image image;

		#endregion

		#region Constructors

		/// <summary>
		/// Construct a ContentDragLayer
		/// </summary>
		public ContentDragLayer()
		{
		}

		#endregion

		#region Overrides

		/// <summary>
		/// A mouse up while we are dragging should cancel the drag.
		/// </summary>
		/// <param name="e">Event args.</param>
		protected override void OnMouseUp(MouseButtonEventArgs e)
		{
			CancelDrag();
		}

		#endregion

		#region Public Methods

		/// <summary>
		/// This should get called from the MouseMove event on the page on which we are dragging.
		/// </summary>
		/// <param name="position">
		/// The coordinates of the mouse position in terms of the ContentPage
		/// that owns this panel.
		/// </param>
		public void Drag(Point position)
		{
			// Nothing has been added, so there is no drag in progress and no target state to
			// update.
			if (Children.Count == 0) { return; }

			currentPosition = position;

			if (itemDropTargets != null)
			{
				// The drop area and destination are reset on every move, so leaving all targets
				// hides the highlight and makes DropItem do nothing.
				itemDropArea = Rect.Empty;
				destinationItemTarget = null;
				foreach (IItemDropTarget target in itemDropTargets)
				{
					// See if the target says we are dragging over the top or bottom half of it
					// If we are then remember it so that we know where to drop

					if (target.IsDragOverTopHalf)
					{
						destinationItemTarget = target;
						isItemOverTopHalf = true;
						itemDropArea = target.GetItemDropArea(this);
					}

					// The bottom-half test runs after the top-half test and later targets
					// overwrite earlier ones, so the last target reporting a hit wins.
					if (target.IsDragOverBottomHalf)
					{
						destinationItemTarget = target;
						isItemOverTopHalf = false;
						itemDropArea = target.GetItemDropArea(this);
					}
				}
			}

			if (imageDropTargets != null)
			{
				// The previous target is kept so its drag-over image can be cleared once the
				// pointer has moved off it.
				IImageDropTarget previousTarget = destinationImageTarget;
				destinationImageTarget = null;
				// Only the first target reporting IsDragOver is used; the break stops later
				// overlapping targets from also showing the image.
				foreach (IImageDropTarget target in imageDropTargets)
				{
					if (target.IsDragOver)
					{
						if (destinationImageTarget == target) { break; }
						destinationImageTarget = target;
						destinationImageTarget.DragOverImage = imageToDrag;
						break;
					}
				}

				// Clearing happens only when the target changed, so the image is not removed from
				// a target that is still under the pointer.
				if (previousTarget != null && destinationImageTarget != previousTarget)
				{
					previousTarget.DragOverImage = null;
				}
			}

			// Placement of the dragged visuals happens in ArrangeOverride, so each move must force
			// a new arrange pass.
			InvalidateArrange();
		}

		/// <summary>
		/// Initiate drop of an image onto the image drop target.
		/// </summary>
		public void DropImage()
		{
			if (imageToDrag != null)
			{
				// Dropping an image back onto its own source does nothing, and the source image is
				// removed only when the destination accepts it, which makes this a move.
				if (destinationImageTarget != null && destinationImageTarget != sourceImageTarget)
				{
					if (destinationImageTarget.DropImage(imageToDrag))
					{
						if (sourceImageTarget != null)
						{
							sourceImageTarget.RemoveImage();
						}
					}
				}

				// Drag state is cleared even when no drop happened, so the next Add for an image
				// is not refused.
				image = null;
				imageToDrag = null;
				destinationImageTarget = null;
				sourceImageTarget = null;
				imageDropTargets = null;
				Children.Clear();
			}
		}

		/// <summary>
		/// Cancel a drag, by stopping drawing the dragged image / items.
		/// </summary>
		public void CancelDrag()
		{
			// Clear out the drag highlights on the image drop target

			if (destinationImageTarget != null)
			{
				destinationImageTarget.DragOverImage = null;
			}
			if (sourceImageTarget != null)
			{
				sourceImageTarget.DragOverImage = null;
			}

			// Every target is cleared as well as the current source and destination, in case one
			// still shows the dragged image.
			if (imageDropTargets != null)
			{
				foreach (IImageDropTarget target in imageDropTargets)
				{
					target.DragOverImage = null;
				}
			}

			image = null;
			itemsToDrag = null;
			imageToDrag = null;
			destinationImageTarget = null;
			sourceImageTarget = null;
			imageDropTargets = null;
			Children.Clear();
		}

		/// <summary>
		/// Initiate drop of the text block onto the target.
		/// </summary>
		public void DropItem()
		{
			// Only item drags are handled here; an image drag in progress is left untouched.
			if (itemsToDrag != null)
			{
				if (destinationItemTarget != null)
				{
					WordwallApp.TheEditor.OnItemDrop(destinationItemTarget, isItemOverTopHalf, itemsToDrag);
				}
				itemsToDrag = null;
				Children.Clear();
				destinationItemTarget = null;
				itemDropTargets = null;
			}
		}

		/// <summary>
		/// Add the visuals passed in, and the itemsToDrag and target to the drag layer.
		/// </summary>
		/// <param name="position">
		/// The position of the mouse when the drag started.
		/// </param>
		/// <param name="visuals">
		/// A list of visuals that will be displayed
		/// </param>
		/// <param name="itemsToDrag">
		/// The items we are dragging if any.
		/// </param>
		/// <param name="targets">
		/// The list of targets.
		/// </param>
		/// <returns>
		/// True if successful, false otherwise.
		/// </returns>
		public bool Add(Point position, List<Visual> visuals, List<Item> itemsToDrag, List<IItemDropTarget> targets)
		{
			// Only one drag at a time, image or items, is allowed; a second Add while one is
			// active returns false.
			if (imageToDrag != null || this.itemsToDrag != null) { return false; }

			if (itemsToDrag == null || itemsToDrag.Count == 0) { return false; }
			if (targets == null || targets.Count == 0) { return false; }
			itemDropTargets = targets;

			currentPosition = position;
			// Child order is fixed: full-size transparent rectangle, drop-zone highlight, then the
			// scaled image. ArrangeOverride reads them by index.
			Children.Add(new Rectangle() { Fill = Brushes.Transparent });
			Children.Add(new Rectangle() { Fill = highlightBrush });
			// The dragged items are drawn at 0.4 scale, stacked one above another.
			Children.Add(new System.Windows.Controls.Image() { Source = CreateBitmapFromVisual(visuals, 0.4) });
			this.itemsToDrag = itemsToDrag;

			return true;
		}

		/// <summary>
		/// Add the visuals passed in, and the imageToDrag and targets to the drag layer.
		/// </summary>
		/// <param name="position">
		/// The position of the mouse when the drag started.
		/// </param>
		/// <param name="imageToDrag">
		/// The image that we are dragging.
		/// </param>
		/// <param name="sourceTarget">
		/// The source image drop target
		/// </param>
		/// <param name="targets">
		/// The list of targets.
		/// </param>
		/// <returns>
		/// True if successful, false otherwise.
		/// </returns>
		public bool Add(Point position, ImageResource imageToDrag, IImageDropTarget sourceTarget, List<IImageDropTarget> targets)
		{
			// Unlike the item overload, this one takes no null checks on the image or the targets.
			if (this.imageToDrag != null || itemsToDrag != null) { return false; }

			// Fetch is called before Width and Height are read below.
			imageToDrag.Fetch();

			this.imageToDrag = imageToDrag;

			imageDropTargets = targets;
			sourceImageTarget = sourceTarget;

			double width = this.imageToDrag.Width;
			double height = this.imageToDrag.Height;

			// Work out the scale factor.
			// We want to fit it to the maximum allowed image area, given in the constants.

			double widthScale = width / maxImageWidth;
			double heightScale = height / maxImageHeight;

			// Dividing by the larger ratio fits the image inside 64 by 48 while keeping its aspect
			// ratio; for example 320 by 120 gives ratios 5 and 2.5, so it becomes 64 by 24. A
			// smaller image is scaled up the same way.
			if (widthScale > heightScale)
			{
				width /= widthScale;
				height /= widthScale;
			}
			else
			{
				width /= heightScale;
				height /= heightScale;
			}

			// Add the image and transparent rectangle
			// Note that I no longer bother with a highlight one, as we don't highlight
			//  the thumbnail, we highlight the location it will be dropped.

			image = new System.Windows.Controls.Image() { Source = this.imageToDrag.ThumbnailBitmapSource, Width = width, Height = height };
			currentPosition = position;
			// The transparent rectangle comes first and fills the layer; ArrangeOverride expects
			// exactly these two children in this order.
			Children.Add(new Rectangle() { Fill = Brushes.Transparent });
			Children.Add(image);

			return true;
		}

		#endregion

		#region Protected Methods

		/// <summary>
		/// Do a layout measure pass
		/// </summary>
		/// <param name="availableSize">The available size</param>
		/// <returns>The space claimed by the control</returns>
		protected override Size MeasureOverride(Size availableSize)
		{
			foreach (UIElement child in this.Children)
			{
				if (child != null)
				{
					// Children are measured with unlimited space so the image keeps its own size;
					// the panel itself claims no space, and the sizing is left to the page it
					// covers.
					child.Measure(new Size(double.PositiveInfinity, double.PositiveInfinity));
				}
			}
			return new Size(0, 0); // available size does not reduce what we return here
		}

		/// <summary>
		/// Do a layout arrange pass. If we are dragging, then we will position the item(s) being dragged
		/// for maximum flickr-shock!!!
		/// </summary>
		/// <param name="finalSize">The final size</param>
		/// <returns>The arranged size</returns>
		protected override Size ArrangeOverride(Size finalSize)
		{
			// If we are dragging an image, we have a rectangle and an image.

			if (imageToDrag != null)
			{
				// Layout can run before Add has finished adding children, so any other count skips
				// placing them.
				if (Children.Count != 2) { return finalSize; }

				Rectangle rectangle = (Rectangle)Children[0];
				FrameworkElement image = (FrameworkElement)Children[1];

				// The image is centred on the pointer using the Width and Height set in Add.
				image.Arrange(new Rect(currentPosition.X - (image.Width / 2), currentPosition.Y - (image.Height / 2), image.DesiredSize.Width, image.DesiredSize.Height));
				rectangle.Arrange(new Rect(0, 0, ActualWidth, ActualHeight));
			}

			// If we are dragging an item(s), we have two rectangles and a text block.

			if (itemsToDrag != null)
			{
				if (Children.Count != 3) { return finalSize; }

				Rectangle rectangle1 = (Rectangle)Children[0];
				Rectangle rectangle2 = (Rectangle)Children[1];
				System.Windows.Controls.Image image = (System.Windows.Controls.Image)Children[2];

				// Centring uses ActualWidth, which stays zero until the image has been arranged
				// once.
				image.Arrange(new Rect(currentPosition.X - (image.ActualWidth / 2), currentPosition.Y - (image.ActualHeight / 2), image.DesiredSize.Width, image.DesiredSize.Height));

				// Rect.Empty means no target is under the pointer, so the highlight is hidden
				// rather than drawn at a stale spot.
				if (itemDropArea != Rect.Empty)
				{
					rectangle2.Arrange(itemDropArea);
					rectangle2.Visibility = Visibility.Visible;
				}
				else
				{
					rectangle2.Visibility = Visibility.Hidden;
				}
				// The transparent rectangle covers the whole layer so mouse events over it reach
				// this panel, including the mouse up that cancels the drag.
				rectangle1.Arrange(new Rect(0, 0, ActualWidth, ActualHeight));
			}

			return finalSize;
		}

		#endregion

		#region Private Methods

		/// <summary>
		/// Given the list of visuals passed in, render them to a bitmap scaled by the scale passed in, and
		/// </summary>
		/// <param name="targets">List of visuals to draw into the bitmap</param>
		/// <param name="scale">
		/// Scaling factor to apply to the bitmap that is generated. This is the dragged item size, so
		/// something like 0.4 would be quite suitable.
		/// </param>
		/// <returns>The rendered bitmap</returns>
		private BitmapSource CreateBitmapFromVisual(List<Visual> targets, double scale)
		{
			if (targets == null || targets.Count == 0)
			{
				return null;
			}

			// At most 16 items - more could use too much memory

			int total = targets.Count;
			// Only the first 16 visuals are drawn, which keeps the bitmap height no more than 16
			// items tall.
			if (total > 16) { total = 16; }

			// Get the dimensions of the control (which is the same for each target)

			Rect bounds = VisualTreeHelper.GetDescendantBounds(targets[0]);

			// Calculate the dimensions of the render target - in this case a bitmap of the control multiplied by the scale factor

			int renderWidth = (int)Math.Ceiling(bounds.Width * scale);
			// Every visual is assumed to have the bounds of the first one, so the height is one
			// item's height times the count; for example 5 items of 200 by 40 at 0.4 give an 80 by
			// 80 bitmap.
			int renderHeight = (int)Math.Ceiling(bounds.Height * scale * total);
			RenderTargetBitmap bitmap = new RenderTargetBitmap(renderWidth, renderHeight, 96, 96, PixelFormats.Pbgra32);

			// We draw into this
			DrawingVisual drawingVisual = new DrawingVisual();
			using (DrawingContext drawingContext = drawingVisual.RenderOpen())
			{
				drawingContext.PushTransform(new ScaleTransform(scale, scale));

				for (int i = 0; i < total; i ++)
				{
					// Draw each of the items into the bitmap
					VisualBrush visualBrush = new VisualBrush(targets[i]);
					// Rectangles are laid out in unscaled units and the pushed ScaleTransform
					// shrinks them, so item i starts at i times the item height.
					drawingContext.DrawRectangle(visualBrush, null, new Rect(new Point(0, i * bounds.Height), bounds.Size));
				}
			}

			bitmap.Render(drawingVisual);

			return bitmap;
		}

		#endregion
	}

}
