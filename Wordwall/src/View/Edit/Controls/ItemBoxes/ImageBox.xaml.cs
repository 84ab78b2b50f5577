/*
 * Shows an image resource in an editor item box, optionally with a pin overlay, and acts as a
 * target for dragged images. The Image dependency property sets what ImageElement displays and
 * raises Modified each time it is applied. The Pins property swaps the image button for the pin
 * overlay. While dragging, DragOverImage shows a preview without changing Image. Clearing the
 * preview restores the committed image, and DropImage commits the dropped one. Either button opens
 * an editing dialog when an image exists, or starts an image search when none does.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media.Imaging;
using MILATOR.Wordwall.Application;
using MILATOR.Wordwall.Application.Documents;
using MILATOR.Wordwall.View.Edit.Document.EnterContent;
using MILATOR.Wordwall.Core.ContentDatas;
using MILATOR.Wordwall.Toolbox.Collections;

namespace MILATOR.Wordwall.View.Edit.Controls.ItemBoxes
{
    /// <summary>
    /// Interaction logic for ImageBox.xaml
    /// </summary>
    public partial class ImageBox : UserControl, IImageDropTarget
    {
        /// <summary>
        /// The registered type is ImageResource, so SetValue accepts only ImageResource instances
        /// even though the Image wrapper is typed as IImageResource.
        /// </summary>
        public static readonly DependencyProperty ImageProperty
            = DependencyProperty.Register(
                "Image",
                typeof(ImageResource),
                typeof(ImageBox),
                new FrameworkPropertyMetadata(null, OnImageChanged)
                );
        public static readonly DependencyProperty PinsProperty
            = DependencyProperty.Register(
                "Pins",
                typeof(ObservableList<Item>),
                typeof(ImageBox),
                new FrameworkPropertyMetadata(null, OnPinsChanged)
                );


        public ImageBox()
        {
            InitializeComponent();

            // Lets the control receive drag-and-drop events at all.
            AllowDrop = true;
            // Both buttons share one handler, so either one opens the editor or starts the search.
            ImageButton.Click += (sender, e) => OnImageButtonClick();
            AltImageButton.Click += (sender, e) => OnImageButtonClick();
        }

        public event EventHandler Modified;
        public bool IsModified { get; set; }

        public IImageResource Image
        {
            get { return (IImageResource)GetValue(ImageProperty); }
            set { SetValue(ImageProperty, value); }
        }
        /// <summary>
        /// DragOverImage also calls this to put back the committed image after a preview ends, so
        /// Modified fires then too.
        /// </summary>
        private void OnImageChanged(IImageResource newValue)
        {
            if (newValue == null)
            {
                ImageRoot.Visibility = Visibility.Hidden;
            }
            else
            {
                ImageElement.Source = ((ImageResource)newValue).FullSizeBitmapSource;
                // A resource with no full-size bitmap keeps the root hidden; Hidden rather than
                // Collapsed keeps its layout space.
                ImageRoot.Visibility = (((ImageResource)newValue).FullSizeBitmapSource == null) ? Visibility.Hidden : Visibility.Visible;
            }

            if (Modified != null)
                Modified(this, EventArgs.Empty);
        }
        private static void OnImageChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            ((ImageBox)d).OnImageChanged((IImageResource)e.NewValue);
        }
        private void OnImageButtonClick()
        {
            if (Image != null)
            {
                var win = new ImageWindow();
                win.Image = (ImageResource)Image;
                win.IsToolboxShowing = true;
                win.ShowDialog();

                // The dialog works on its own Image; the result is assigned back only when
                // IsImageChanged, which runs the change callback and Modified.
                if (win.IsImageChanged)
                    Image = win.Image;
            }
            else
            {
                // With no image to edit, the editor's image search is started instead.
                DocumentManager.TheDocument.TheEditor.SearchForImage(null);
            }
        }

        public ObservableList<Item> Pins
        {
            get { return (ObservableList<Item>)GetValue(PinsProperty); }
            set { SetValue(PinsProperty, value); }
        }
        private static void OnPinsChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            ((ImageBox)d).OnPinsChanged((ObservableList<Item>)e.NewValue);
        }
        private void OnPinsChanged(ObservableList<Item> newValue)
        {
            // Null pins hide the overlay and detach its items, bringing back the image button.
            if (newValue == null)
            {
                PinOverlay.Visibility = Visibility.Hidden;
                ImageButton.Visibility = Visibility.Visible;
                PinOverlay.Items = null;
            }
            else
            {
                PinOverlay.Visibility = Visibility.Visible;
                ImageButton.Visibility = Visibility.Hidden;
                PinOverlay.Items = newValue;
            }
        }

        #region IImageDropTarget
        /// <summary>
        /// Preview image held apart from Image, so dragging over the box never changes the
        /// committed value.
        /// </summary>
        private ImageResource dragOverImage;
        public ImageResource DragOverImage
        {
            set
            {
                dragOverImage = value;
                if (value == null)
                {
                    OnImageChanged(Image);
                }
                else
                {
                    ImageElement.Source = value.FullSizeBitmapSource;
                    ImageRoot.Visibility = Visibility.Visible;

                    // While the large bitmap is still downloading, the handler reads
                    // FullSizeBitmapSource again once the download completes.
                    if (value.LargeBitmapSource != null && value.LargeBitmapSource.IsDownloading)
                    {
                        BitmapSource largeBitmapSource = value.LargeBitmapSource;
                        // This handler runs once and only updates ImageElement if this image is still
                        // the preview or has become the committed Image.
                        EventHandler handler = null;
                        // The handler is declared as null first so the lambda can refer to itself
                        // when unsubscribing.
                        handler = (sender, e) =>
                        {
                            largeBitmapSource.DownloadCompleted -= handler;
                            // A download that finishes after this image was dragged away or
                            // replaced leaves the display alone.
                            if (dragOverImage == value || Image == value)
                                ImageElement.Source = value.FullSizeBitmapSource;
                        };
                        largeBitmapSource.DownloadCompleted += handler;
                    }
                }
            }
        }
        public bool RemoveImage()
        {
            // Returns false when there is nothing to remove; otherwise clearing Image hides the
            // root and raises Modified.
            if (Image == null)
                return false;

            Image = null;
            return true;
        }
        public bool DropImage(ImageResource image)
        {
            // The field is cleared directly rather than through DragOverImage, so the display is
            // refreshed only by the Image change callback.
            dragOverImage = null;
            Image = image;
            return true;
        }
        public bool IsDragOver
        {
            get
            {
                // The position is relative to this control, and the edges count as inside: with a
                // width of 200, X = 200 is over the box and X = -1 is not.
                var mouse = Mouse.GetPosition(this);
                return mouse.X >= 0
                    && mouse.Y >= 0
                    && mouse.X <= ActualWidth
                    && mouse.Y <= ActualHeight;
            }
        }
        #endregion
    }
}
