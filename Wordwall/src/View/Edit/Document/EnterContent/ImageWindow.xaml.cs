/*
 * Shows an ImageResource in a window and lets the user flip, rotate and crop it, with undo and
 * redo. The Image setter stores the same object as both originalImage and currentImage. Each edit
 * builds a new ImageResource and first calls SetChanged, which pushes the previous image onto the
 * undo list, so IsImageChanged can compare references. Cropping is a drag on ImageDisplay:
 * MouseDown starts it, MouseMove clamps the pointer and sizes CropDisplay, and MouseUp turns the
 * drag into a pixel rectangle that CropButton applies. Escape restores the original, and
 * RemoveButton leaves Image null on close.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using MILATOR.Wordwall.Application;

namespace MILATOR.Wordwall.View.Edit.Document.EnterContent
{
  public partial class ImageWindow : Window
  {
    /// <summary>
    /// Earlier images, most recent last; SetChanged appends here and Undo takes from the end.
    /// </summary>
    private List<ImageResource> undoList;
    /// <summary>
    /// Undone images, most recent last; any new edit clears this list through SetChanged.
    /// </summary>
    private List<ImageResource> redoList;
    /// <summary>
    /// Set only by MouseMove, so MouseUp rejects a click that never dragged.
    /// </summary>
    private bool hasCropMoved;
    private bool isCropBeingDrawn;
    /// <summary>
    /// Selection in pixels of the current full-size bitmap, or Empty when there is no valid
    /// selection.
    /// </summary>
    private Int32Rect cropRect = Int32Rect.Empty;
    /// <summary>
    /// Both points are relative to ImageDisplay in display units; mouseUpPosition is kept within
    /// the display bounds.
    /// </summary>
    private Point mouseDownPosition;
    private Point mouseUpPosition;
    /// <summary>
    /// Value last passed to the Image setter; Escape restores it and IsImageChanged compares
    /// against it by reference.
    /// </summary>
    private ImageResource originalImage;
    private ImageResource currentImage;

    public ImageWindow()
    {
      InitializeComponent();
      PreviewKeyDown += delegate(object sender, KeyEventArgs e)
      {
        if (e.Key == Key.Escape)
        {
          // Assigning Image resets both originalImage and currentImage, so all edits are
          // discarded; the reference check skips a refetch when nothing was edited.
          if (!ReferenceEquals(Image, originalImage))
            Image = originalImage;
          this.Close();
        }
      };
      BackgroundButton.Click += delegate(object sender, RoutedEventArgs e)
      {
        this.Close();
      };
      CloseButton.Click += delegate(object sender, RoutedEventArgs e)
      {
        this.Close();
      };
      RemoveButton.Click += delegate(object sender, RoutedEventArgs e)
      {
        // A null current image is what Image returns after the window closes, which marks the
        // image as removed.
        this.currentImage = null;
        this.Close();
      };
      ImageDisplay.MouseDown += delegate(object sender, MouseButtonEventArgs e)
      {
        // Capturing the mouse keeps MouseMove and MouseUp arriving even when the pointer leaves
        // the image during the drag.
        if (this.IsToolboxShowing && ImageDisplay.IsMouseOver)
        {
          this.mouseDownPosition = e.GetPosition(this.ImageDisplay);
          this.CropDisplay.Visibility = Visibility.Collapsed;
          this.ImageDisplay.CaptureMouse();
          this.isCropBeingDrawn = true;
          this.hasCropMoved = false;
        }
      };
      ImageDisplay.MouseMove += delegate(object sender, MouseEventArgs e)
      {
        // Without the left button or an active drag, capture is released in the else branch.
        if (e.LeftButton == MouseButtonState.Pressed && this.isCropBeingDrawn && this.currentImage != null && this.currentImage.FullSizeBitmapSource != null)
        {
          this.CropDisplay.Visibility = Visibility.Visible;
          this.mouseUpPosition = e.GetPosition(this.ImageDisplay);

          // Clamping keeps the rectangle inside the displayed image, so the pixel rectangle built
          // in MouseUp stays within the bitmap.
          if (mouseUpPosition.X < 0)
            mouseUpPosition.X = 0;
          if (mouseUpPosition.Y < 0)
            mouseUpPosition.Y = 0;
          if (mouseUpPosition.X > ImageDisplay.ActualWidth)
            mouseUpPosition.X = ImageDisplay.ActualWidth;
          if (mouseUpPosition.Y > ImageDisplay.ActualHeight)
            mouseUpPosition.Y = ImageDisplay.ActualHeight;

          CropDisplay.SetValue(Canvas.LeftProperty, Math.Min(mouseDownPosition.X, mouseUpPosition.X));
          CropDisplay.SetValue(Canvas.TopProperty, Math.Min(mouseDownPosition.Y, mouseUpPosition.Y));
          CropDisplay.Width = Math.Abs(mouseDownPosition.X - mouseUpPosition.X);
          CropDisplay.Height = Math.Abs(mouseDownPosition.Y - mouseUpPosition.Y);

          // Converts display units to bitmap pixels: a 1000-pixel-wide bitmap shown 500 units wide
          // with a 100-unit drag gives 1000*100/500 = 200.
          int cropWidth = (int)(currentImage.FullSizeBitmapSource.PixelWidth * (Math.Abs(mouseDownPosition.X - mouseUpPosition.X)) / ImageDisplay.ActualWidth);
          int cropHeight = (int)(currentImage.FullSizeBitmapSource.PixelHeight * (Math.Abs(mouseDownPosition.Y - mouseUpPosition.Y)) / ImageDisplay.ActualHeight);

          DetailsText.Text = cropWidth.ToString() + " × " + cropHeight.ToString();
          hasCropMoved = true;
        }
        else
        {
          this.ImageDisplay.ReleaseMouseCapture();
        }
      };
      ImageDisplay.MouseUp += delegate(object sender, MouseButtonEventArgs e)
      {
        ImageDisplay.ReleaseMouseCapture();
        // Uses the last clamped position from MouseMove rather than the position of this event.
        if (this.isCropBeingDrawn && this.currentImage != null && this.currentImage.FullSizeBitmapSource != null)
        {
          int srcWidth = this.currentImage.FullSizeBitmapSource.PixelWidth;
          int srcHeight = this.currentImage.FullSizeBitmapSource.PixelHeight;
          double x = Math.Min(mouseDownPosition.X, mouseUpPosition.X) / ImageDisplay.ActualWidth;
          double y = Math.Min(mouseDownPosition.Y, mouseUpPosition.Y) / ImageDisplay.ActualHeight;
          double width = Math.Abs(mouseDownPosition.X - mouseUpPosition.X) / ImageDisplay.ActualWidth;
          double height = Math.Abs(mouseDownPosition.Y - mouseUpPosition.Y) / ImageDisplay.ActualHeight;
          // Example: a drag from (50,20) to (150,120) on a 500×400 display of a 1000×800 bitmap
          // gives fractions 0.1, 0.05, 0.2, 0.25 and the rectangle (100,40,200,200).
          this.cropRect = new Int32Rect((int)(x * srcWidth), (int)(y * srcHeight), (int)(width * srcWidth), (int)(height * srcHeight));
          this.isCropBeingDrawn = false;

          // Rejects sides under 5 pixels, drags that never moved, and rectangles outside the
          // bitmap; the details text then returns to the image description.
          if (cropRect.Width < 5 || cropRect.Height < 5 || cropRect.X < 0 || cropRect.Y < 0 || !hasCropMoved || cropRect.X + cropRect.Width > srcWidth || cropRect.Y + cropRect.Height > srcHeight)
          {
            cropRect = Int32Rect.Empty;
            CropDisplay.Visibility = Visibility.Collapsed;
            CropButton.IsEnabled = false;
            DetailsText.Text = currentImage.Description;
          }
          else
          {
            CropButton.IsEnabled = true;
          }
        }
      };
      HorizontalFlipButton.Click += delegate(object sender, RoutedEventArgs e)
      {
        // SetChanged must run before TransformImage so the image before the flip is the one saved
        // for undo.
        SetChanged();
        TransformImage(new ScaleTransform(-1.0, 1.0, 0.5, 0.5));
      };
      VerticalFlipButton.Click += delegate(object sender, RoutedEventArgs e)
      {
        SetChanged();
        TransformImage(new ScaleTransform(1.0, -1.0, 0.5, 0.5));
      };
      RotateButton.Click += delegate(object sender, RoutedEventArgs e)
      {
        SetChanged();
        TransformImage(new RotateTransform(90));
      };
      CropButton.Click += delegate(object sender, RoutedEventArgs e)
      {
        SetChanged();
        // cropRect is still in this bitmap's pixels, because every other edit, undo and redo
        // disables CropButton.
        CroppedBitmap crop = new CroppedBitmap(currentImage.FullSizeBitmapSource, cropRect);
        this.currentImage = new ImageResource(crop);
        CropDisplay.Visibility = Visibility.Collapsed;
        CropButton.IsEnabled = false;
        ImageDisplay.Source = currentImage.FullSizeBitmapSource;
      };
      undoList = new List<ImageResource>();
      redoList = new List<ImageResource>();
      UndoButton.Click += delegate(object sender, RoutedEventArgs e)
      {
        // Guards against a click while the list is empty and turns the button off.
        if (undoList.Count == 0)
        {
          UndoButton.IsEnabled = false;
          return;
        }
        // The current image moves to the redo list and the newest undo entry becomes current;
        // button states then follow the list counts.
        redoList.Add(currentImage);
        int index = undoList.Count - 1;
        currentImage = undoList[index];
        undoList.RemoveAt(index);
        RedoButton.IsEnabled = true;
        UndoButton.IsEnabled = undoList.Count > 0;
        CropDisplay.Visibility = Visibility.Collapsed;
        CropButton.IsEnabled = false;
        ImageDisplay.Source = currentImage.FullSizeBitmapSource;
      };
      RedoButton.Click += delegate(object sender, RoutedEventArgs e)
      {
        if (redoList.Count == 0)
        {
          RedoButton.IsEnabled = false;
          return;
        }
        undoList.Add(currentImage);
        int index = redoList.Count - 1;
        currentImage = redoList[index];
        redoList.RemoveAt(index);
        UndoButton.IsEnabled = true;
        RedoButton.IsEnabled = redoList.Count > 0;
        CropDisplay.Visibility = Visibility.Collapsed;
        CropButton.IsEnabled = false;
        ImageDisplay.Source = currentImage.FullSizeBitmapSource;
      };
      WordwallApp.AttachOwner(this);
      UndoButton.IsEnabled = false;
      RedoButton.IsEnabled = false;
    }

    /// <summary>
    /// Saves the current image as an undo step and drops the redo history; it must be called before
    /// currentImage is replaced. GC.Collect forces a full collection on every edit.
    /// </summary>
    private void SetChanged()
    {
      GC.Collect();
      undoList.Add(currentImage);
      redoList.Clear();
      this.RedoButton.IsEnabled = false;
      this.UndoButton.IsEnabled = true;
    }

    /// <summary>
    /// Wraps the full-size bitmap in a TransformedBitmap between BeginInit and EndInit and replaces
    /// currentImage with a new ImageResource. Any crop selection is hidden because its pixel
    /// coordinates no longer fit the result.
    /// </summary>
    private void TransformImage(Transform transform)
    {
      CropDisplay.Visibility = Visibility.Collapsed;
      CropButton.IsEnabled = false;
      TransformedBitmap transformedBitmap = new TransformedBitmap();
      transformedBitmap.BeginInit();
      transformedBitmap.Source = currentImage.FullSizeBitmapSource;
      transformedBitmap.Transform = transform;
      transformedBitmap.EndInit();
      this.currentImage = new ImageResource(transformedBitmap);
      CropDisplay.Visibility = Visibility.Collapsed;
      CropButton.IsEnabled = false;
      ImageDisplay.Source = currentImage.FullSizeBitmapSource;
    }

    public bool IsToolboxShowing
    {
      get
      {
        // IsVisible is also false while the window itself is not shown, so the getter can differ
        // from the value last set.
        return Tools.IsVisible;
      }
      set
      {
        Tools.Visibility = value ? Visibility.Visible : Visibility.Collapsed;
      }
    }

    public bool IsImageChanged
    {
      get
      {
        // Undo restores references from the list, so undoing every edit makes this false again.
        return !ReferenceEquals(originalImage, currentImage);
      }
    }

    public ImageResource Image
    {
      get
      {
        return currentImage;
      }
      set
      {
        originalImage = value;
        currentImage = value;
        // The value is dereferenced here, so the setter expects a non-null image.
        currentImage.Fetch();
        if (currentImage.IsDownloading)
        {
          WaitingIcon.IsWaiting = true;
          currentImage.LargeBitmapSource.DownloadCompleted += delegate(object sender, EventArgs e)
          {
            // By the time the download finishes, currentImage may have been edited or set to null.
            if (currentImage != null)
              ImageDisplay.Source = currentImage.FullSizeBitmapSource;
            WaitingIcon.IsWaiting = false;
          };
        }
        ImageDisplay.Source = currentImage.FullSizeBitmapSource;
        DetailsText.Text = currentImage.Description;
        CalculateSize();
      }
    }

    /// <summary>
    /// Sizes the grid to 70% of the screen along the limiting side, plus 50 units for the controls.
    /// On a 1920×1080 screen a 2000×1000 image is width-limited: column 1344 and row
    /// 1344*1000/2000+50 = 722. A 500×1000 image is height-limited: column max(500, 378) = 500 and
    /// row 756+50 = 806.
    /// </summary>
    private void CalculateSize()
    {
      Size screenSize = GetScreenSize();
      if (ImageDisplay.Source == null)
      {
        return;
      }
      double originalWidth = ImageDisplay.Source.Width;
      double originalHeight = ImageDisplay.Source.Height;
      double maximumWidth = screenSize.Width * 0.7;
      double minimumWidth = 500;
      double maximumHeight = screenSize.Height * 0.7;

      double widthResize = maximumWidth / originalWidth;
      double heightResize = maximumHeight / originalHeight;

      double controlsBottomHeight = 50;

      if (widthResize < heightResize)
      {
        Column.Width = new GridLength(maximumWidth);
        Row.Height = new GridLength(maximumWidth * originalHeight / originalWidth + controlsBottomHeight);
      }
      else
      {
        Column.Width = new GridLength(Math.Max(minimumWidth, maximumHeight * originalWidth / originalHeight));
        Row.Height = new GridLength(maximumHeight + controlsBottomHeight);
      }
    }

    private Size GetScreenSize()
    {
      // Takes the monitor holding the main window and returns its full bounds, not its working
      // area.
      System.Windows.Forms.Screen currentScreen = System.Windows.Forms.Screen.FromHandle(new System.Windows.Interop.WindowInteropHelper(WordwallApp.TheMainWindow).Handle);

      System.Drawing.Rectangle monitorArea = currentScreen.Bounds;
      return new Size(monitorArea.Width, monitorArea.Height);
    }
  }
}
