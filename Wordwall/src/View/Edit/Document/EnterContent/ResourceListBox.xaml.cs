/*
 * Lists resources as buttons, and each button supports two gestures. Pressing and moving drags an
 * image resource onto the editor's drag layer; a plain click opens an image editing dialog. Mouse
 * down records the start point and clears the drag flag. Mouse move starts or continues the drag
 * once the pointer passes the system drag distance. Mouse up either drops the image or, if no drag
 * began, runs the edit, with the two fields carrying this state between the three handlers.
 */
using System;
using System.Collections;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using MILATOR.Wordwall.Application;
using MILATOR.Wordwall.Application.Documents;
using MILATOR.Wordwall.View.Edit.Controls.ItemBoxes;
using MILATOR.Wordwall.View.Toolbox.UI;

namespace MILATOR.Wordwall.View.Edit.Document.EnterContent
{
    public partial class ResourceListBox : UserControl
    {
        /// <summary>
        /// Position at mouse down, relative to this control; mouse move subtracts it to measure how
        /// far the pointer has travelled.
        /// </summary>
        private Point mouseDownPosition;
        /// <summary>
        /// True once a drag has been handed to the drag layer; it decides whether mouse up drops or
        /// edits.
        /// </summary>
        private bool isDragging;
        public ResourceListBox()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Write-only: the items are passed straight to the inner list box.
        /// </summary>
        public IEnumerable ItemsSource
        {
            set
            {
                Part_Listbox.ItemsSource = value;
            }
        }

        private void OnResourceMouseDown(object sender, MouseEventArgs e)
        {
            isDragging = false;
            mouseDownPosition = e.GetPosition(this);
        }

        /// <summary>
        /// Walks up from the clicked button to the nearest Grid (the button itself counts if it is
        /// one) and looks there for the thumbnail Image and caption TextBlock. Any exception leaves
        /// both null, so callers must null-check them.
        /// </summary>
        private void GetImageFromSender(object sender, out Image image, out TextBlock textblock)
        {
            try
            {
                Button button = (Button)sender;
                Grid grid = DependencyObjectHelper.FindAncestorOrSelf<Grid>(button);
                image = DependencyObjExtensions.FindChild<Image>(grid);
                textblock = DependencyObjExtensions.FindChild<TextBlock>(grid);
            }
            catch (Exception)
            {
                image = null;
                textblock = null;
            }
        }

        private void OnResourceLoaded(object sender, RoutedEventArgs e)
        {
            var btn = (Button)sender;

            // The tooltip text is only set in English; otherwise the button keeps whatever tooltip
            // it already has.
            if (WordwallApp.IsEnglish)
            {
                btn.ToolTip = "Drag to insert;\r\nClick to edit";
            }
        }

        private ContentDragLayer GetDragLayer()
        {
            return DocumentManager.TheDocument.TheEditor.DragLayer;
        }
        private void OnResourceMouseUp(object sender, MouseEventArgs e)
        {
            if (isDragging)
            {
                GetDragLayer().DropImage();
            }
            else
            {
                var btn = (Button)sender;
                var resource = btn.DataContext as Resource;

                Image image;
                TextBlock textblock;
                GetImageFromSender(sender, out image, out textblock);

                // Only image resources are editable here; a click on any other resource type does
                // nothing.
                if (resource is ImageResource)
                {
                    var ir = (ImageResource)resource;
                    var win = new ImageWindow();
                    win.Image = resource as ImageResource;
                    win.IsToolboxShowing = true;
                    win.ShowDialog();
                    // Changes are copied into the existing resource instead of replacing it, so
                    // the object bound to the button stays the same. The thumbnail and caption are
                    // then refreshed by hand.
                    if (win.IsImageChanged && win.Image != null)
                    {
                        ir.Copy(win.Image);
                        if (image != null) image.Source = ir.ThumbnailBitmapSource;
                        if (textblock != null) textblock.Text = ir.Description;
                    }
                }
            }
        }

        private void OnResourceMouseMove(object sender, MouseEventArgs e)
        {
            var point = e.GetPosition(this);
            var offset = point - mouseDownPosition;

            var resource = ((Button)sender).DataContext as Resource;

            if (e.LeftButton == MouseButtonState.Pressed)
            {
                if (isDragging)
                {
                    if (resource is ImageResource)
                    {
                        GetDragLayer().Drag(e.GetPosition(GetDragLayer()));
                    }
                }
                else if (Math.Abs(offset.X) > SystemParameters.MinimumHorizontalDragDistance ||
                                    Math.Abs(offset.Y) > SystemParameters.MinimumVerticalDragDistance)
                {
                    // A drag starts when the pointer passes the system minimum on either axis
                    // alone. Non-image resources never start one, so isDragging stays false and
                    // mouse up treats the gesture as a click.
                    if (resource is ImageResource)
                    {
                        GetDragLayer().Add(e.GetPosition(GetDragLayer()), resource as ImageResource, null,
                                           DocumentManager.TheDocument.TheEditor.GetImageDropTargets());
                        isDragging = true;
                    }
                }
            }
            else
            {
                // Moving with the left button released clears the drag flag without dropping
                // anything.
                isDragging = false;
            }
        }
    }
}
