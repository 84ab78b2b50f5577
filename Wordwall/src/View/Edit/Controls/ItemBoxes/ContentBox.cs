/*
 * An abstract WPF base for editor item boxes that ties selection mode, mouse drag and drop, index
 * labels and preassigned state together. Static dictionaries let other code register a selection
 * mode, renderer or focus request for a data context before any box for it exists; the Loaded
 * handler consumes and removes those entries when a box with that DataContext appears. Selection
 * mode changes restyle a named overlay rectangle and up to ten named rich content parts. The
 * protected mouse handlers share the isItemDragging flag: left down captures the mouse, move
 * starts or continues a drag through the editor's drag layer, and left up either drops or focuses
 * the content part under the pointer.
 */
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Shapes;
using MILATOR.Wordwall.Application;
using MILATOR.Wordwall.Core.ContentDatas;
using MILATOR.Wordwall.Core.Renderer;
using MILATOR.Wordwall.Localization;
using MILATOR.Wordwall.View.Edit.Document;
using MILATOR.Wordwall.View.Edit.Document.EnterContent;
using MILATOR.Wordwall.View.Toolbox.Converters;
using MILATOR.Wordwall.Toolbox.TextAndNumber;

namespace MILATOR.Wordwall.View.Edit.Controls.ItemBoxes
{
    public abstract class ContentBox : UserControl, IItemDropTarget
    {
        /// <summary>
        /// Holds one pending focus request, so a later registration replaces an earlier one; the
        /// Loaded handler clears it once the matching box takes focus.
        /// </summary>
        private static object preassignedFocus;

        /// <summary>
        /// Keyed by the data context object, so a lookup succeeds only for a key equal to the
        /// registered one; the Loaded handler removes the entry it applies.
        /// </summary>
        private static readonly Dictionary<object, SelectionEnum> preassignedSelectionModes =
            new Dictionary<object, SelectionEnum>();

        private static readonly Dictionary<object, RendererEnum> preassignedRenderers =
            new Dictionary<object, RendererEnum>();

        /// <summary>
        /// The default Pre marks a box whose mode is not yet assigned; the Loaded handler replaces
        /// it with a preassigned mode or Browse.
        /// </summary>
        public static readonly DependencyProperty SelectionModeProperty =
         DependencyProperty.Register("SelectionMode", typeof(SelectionEnum), typeof(ContentBox),
         new FrameworkPropertyMetadata(SelectionEnum.Pre, OnSelectionModeChanged));

        /// <summary>
        /// An alpha of 16 out of 255 gives the selection overlay only a faint tint.
        /// </summary>
        private static Brush blueBrush = new SolidColorBrush(Color.FromArgb(16, 16, 160, 240));
        protected bool ignoreFocus;

        /// <summary>
        /// True from the mouse move that starts a drag until the left button release that drops it.
        /// </summary>
        private bool isItemDragging;

        public static readonly DependencyProperty IndexProperty =
            DependencyProperty.Register("Index", typeof(int), typeof(ContentBox),
                new FrameworkPropertyMetadata(-1, OnIndexChanged));

        /// <summary>
        /// Index and IndexType share one callback, so the label is recomputed when either changes.
        /// </summary>
        public static readonly DependencyProperty IndexTypeProperty =
           DependencyProperty.Register("IndexType", typeof(IndexEnum), typeof(ContentBox),
               new FrameworkPropertyMetadata(IndexEnum.None, OnIndexChanged));

        public static readonly DependencyProperty IsSpellCheckEnabledProperty =
            DependencyProperty.Register("IsSpellCheckEnabled", typeof(bool), typeof(ContentBox),
                new FrameworkPropertyMetadata(true, OnIsSpellCheckEnabledChanged));


        public ContentBox()
        {
            Loaded += delegate(object sender, RoutedEventArgs e)
            {
                var item = DataContext as Item;

                // Preassignment only applies while the mode is still Pre, so a mode set before
                // loading is kept; the focus check below runs in every case.
                if (SelectionMode == SelectionEnum.Pre)
                    if (item != null)
                    {
                        SelectionEnum selectionMode;
                        if (preassignedSelectionModes.TryGetValue(DataContext, out selectionMode))
                        {
                            SelectionMode = selectionMode;
                            // Removing the entry makes the preassignment one-shot, so a later load
                            // of a box for the same context falls back to Browse.
                            preassignedSelectionModes.Remove(DataContext);
                        }
                        else
                        {
                            SelectionMode = SelectionEnum.Browse;
                        }

                        var renderer = RendererEnum.Unknown;
                        // An entry of Unknown is removed without changing Renderer.
                        if (preassignedRenderers.TryGetValue(DataContext, out renderer))
                        {
                            if (renderer != RendererEnum.Unknown) Renderer = renderer;

                            preassignedRenderers.Remove(DataContext);
                        }
                    }
                    else
                    {
                        // A non-Item data context goes straight to Browse and leaves any
                        // registered entries for it in the dictionaries.
                        SelectionMode = SelectionEnum.Browse;
                    }

                // Reference comparison of the loaded item with the single pending focus target;
                // clearing it first keeps the request from firing again.
                if (preassignedFocus == item)
                {
                    preassignedFocus = null;
                    Focus();
                }
            };
        }

        #region Selection Mode

        public SelectionEnum SelectionMode
        {
            get { return (SelectionEnum)GetValue(SelectionModeProperty); }
            set { SetValue(SelectionModeProperty, value); }
        }

        /// <summary>
        /// SelectedEditMode returns before touching anything, so the overlay and parts keep their
        /// previous state.
        /// </summary>
        private void OnSelectionModeChanged(SelectionEnum value)
        {
            if (value == SelectionEnum.SelectedEditMode)
                return;

            // The overlay is optional; when the name is absent only the content parts below are
            // updated.
            var partSelectionOverlay = FindName("Part_SelectionOverlay") as Rectangle;
            if (partSelectionOverlay != null)
                switch (value)
                {
                    // GameMode and PickOverOnly both get the blue tint; every branch turns hit
                    // testing off, so the overlay never takes mouse input.
                    case SelectionEnum.GameMode:
                        partSelectionOverlay.Fill = blueBrush;
                        partSelectionOverlay.IsHitTestVisible = false;
                        break;

                    case SelectionEnum.PickOverOnly:
                        partSelectionOverlay.Fill = blueBrush;
                        partSelectionOverlay.IsHitTestVisible = false;
                        break;

                    default:
                        partSelectionOverlay.Fill = Brushes.Transparent;
                        partSelectionOverlay.IsHitTestVisible = false;
                        break;
                }

            // Parts are looked up as Part_Content1, Part_Content2 and so on, stopping at the first
            // missing name; with parts 1, 2 and 4 only 1 and 2 are updated.
            for (var i = 1; i <= 10; ++i)
            {
                var richContent = FindName("Part_Content" + i) as RichSubitemBox;
                if (richContent == null) return;
                // Text is read-only only in GameMode, and the drop button shows only in
                // PickOverOnly.
                richContent.TextBox.IsReadOnly = value == SelectionEnum.GameMode;
                richContent.DropButton.Visibility = value == SelectionEnum.PickOverOnly
                    ? Visibility.Visible
                    : Visibility.Hidden;
            }
        }

        private static void OnSelectionModeChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            ((ContentBox)d).OnSelectionModeChanged((SelectionEnum)e.NewValue);
        }

        #endregion

        #region Drag, Drop and Mouse Handling

        /// <summary>
        /// Returns null when no editor exists; callers check this before dragging.
        /// </summary>
        private ContentDragLayer GetDragLayer()
        {
            if (WordwallApp.TheEditor == null) return null;
            return WordwallApp.TheEditor.DragLayer;
        }

        /// <summary>
        /// Browse mode never starts or moves a drag.
        /// </summary>
        protected void OnMouseMove(MouseEventArgs e)
        {
            if (GetDragLayer() == null)
                return;

            if (e.LeftButton != MouseButtonState.Pressed)
                return; // only respond to drags with the left button held down
            if (SelectionMode != SelectionEnum.Browse)
            {
                if (isItemDragging)
                {
                    // Once a drag is running, each move just updates its position.
                    GetDragLayer().Drag(e.GetPosition(GetDragLayer()));
                }
                else
                {
                    // While the pointer is still inside the box no drag starts, so a drag begins
                    // only once the held left button carries the pointer past the box edge; the
                    // layer then receives the editor's selected visuals, items and drop targets.
                    if (IsDragOver) return;
                    GetDragLayer().Add(e.GetPosition(GetDragLayer()),
                        WordwallApp.TheEditor.GetSelectedVisuals(),
                        WordwallApp.TheEditor.GetSelectedItems(),
                        WordwallApp.TheEditor.GetItemDropTargets());
                    isItemDragging = true;
                }
            }
        }

        protected void OnMouseLeftUp(MouseButtonEventArgs e)
        {
            e.MouseDevice.Capture(null); /* for mouse left DOWN we'll do a capture to
                                          * make sure this element gets the mouse left UP, so
                                          * we release it here.
                                          */
            if (isItemDragging)
            {
                GetDragLayer().DropItem();
                isItemDragging = false;
            }
            else
            {
                // A release without a drag counts as a click and focuses the content part under
                // the pointer; GetContentPart is dereferenced directly here.
                GetContentPart(e.GetPosition(this)).OnGotFocus();
            }

            e.Handled = false;
            /* we don't handle the mouse left UP reaching this so that some other
             * child of the item can use it.
             */
        }

        /// <summary>
        /// A press outside the content is handled here so children do not see it; a press over
        /// content stays unhandled so the content can take it.
        /// </summary>
        protected virtual void OnMouseLeftDown(MouseButtonEventArgs e)
        {
            if (!IsContentMouseOver)
            {
                e.MouseDevice.Capture(this);
                /* this causes OnMouseLeftUp to receive the mouse left up - once we've handled
                 * it this property will be reset to null
                 */
                e.Handled = true;
            }
            else
            {
                e.Handled = false;
            }
        }

        protected void OnMouseRightUp(MouseButtonEventArgs e)
        {
            if (e.LeftButton == MouseButtonState.Pressed)
                return; // this probably means there was a drag with right button

            // The mode is read again after selecting, so if selecting moves the box out of Browse
            // the same release also opens the context menu.
            if (SelectionMode == SelectionEnum.Browse && WordwallApp.TheEditor != null)
                WordwallApp.TheEditor.SelectContentBox(this);
            if (SelectionMode != SelectionEnum.Browse)
            {
                e.Handled = true;

                GetContentPart(e.GetPosition(this)).LaunchContextMenu();
            }
        }

        protected void OnMouseRightDown(MouseButtonEventArgs e)
        {
            // Marking the press handled keeps it from travelling further up the element tree.
            e.Handled = true;
        }

        protected virtual void OnCheckBoxClick(int i)
        {
        }

        /// <summary>
        /// Decides in OnMouseLeftDown whether the box captures the press or leaves it to its
        /// content.
        /// </summary>
        protected abstract bool IsContentMouseOver { get; }

        #endregion

        public abstract List<IImageDropTarget> GetImageDropTargets();
        /// <summary>
        /// Must return a part for any point in the box, since both the click and context menu paths
        /// call into the result without a null check.
        /// </summary>
        protected abstract RichSubitemBox GetContentPart(Point position);

        public abstract void RetrieveData();

        public abstract RendererEnum Renderer { get; set; }

        public static void RegisterPreassignedFocus(object dataContext)
        {
            preassignedFocus = dataContext;
        }

        public static void RegisterPreassignedSelectionMode(object dataContext, SelectionEnum mode)
        {
            preassignedSelectionModes[dataContext] = mode;
        }

        public static void RegisterPreassignedRenderer(object dataContext, RendererEnum renderer)
        {
            preassignedRenderers[dataContext] = renderer;
        }

        /// <summary>
        /// Reads without removing; the fallback PickOverOnly differs from the Browse fallback the
        /// Loaded handler uses.
        /// </summary>
        public static SelectionEnum LookupPreassignedSelectionMode(object dataContext)
        {
            SelectionEnum mode;
            if (preassignedSelectionModes.TryGetValue(dataContext, out mode))
                return mode;
            return SelectionEnum.PickOverOnly;
        }

        /// <summary>
        /// Unknown here matches the value the Loaded handler treats as no change.
        /// </summary>
        public static RendererEnum LookupPreassignedRenderer(object dataContext)
        {
            RendererEnum mode;
            if (preassignedRenderers.TryGetValue(dataContext, out mode))
                return mode;
            return RendererEnum.Unknown;
        }

        public abstract bool IsEmpty { get; }

        /// <summary>
        /// Raised when Delete or Backspace is pressed in an empty text part of the box (its
        /// RichSubitemBox.Delete); the editor then removes the box's item.
        /// </summary>
        public event System.EventHandler Delete;

        /// <summary>
        /// Forwards the content's arguments with this box, not the inner part, as the sender.
        /// </summary>
        protected void OnContentDelete(object sender, System.EventArgs e)
        {
            if (Delete != null)
            {
                Delete(this, e);
            }
        }


        #region Index Number

        public int Index
        {
            get { return (int)GetValue(IndexProperty); }
            set { SetValue(IndexProperty, value); }
        }

        public IndexEnum IndexType
        {
            get { return (IndexEnum)GetValue(IndexTypeProperty); }
            set { SetValue(IndexTypeProperty, value); }
        }

        private static void OnIndexChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            ((ContentBox)d).OnIndexChanged();
        }

        /// <summary>
        /// Empty by default; subclasses override it to react to Index or IndexType changes.
        /// </summary>
        protected virtual void OnIndexChanged()
        {
        }

        /// <summary>
        /// Formats the label from Index and IndexType. For example, Index 2 shows "3." when
        /// Ordinal, shows "2" when Id, and shows the quiz abbreviation followed by 3 when
        /// Question.
        /// </summary>
        protected void OnIndexChanged(TextBlock textBlock)
        {
            textBlock.TextAlignment = TextAlignment.Center;
            switch (IndexType)
            {
                case IndexEnum.Id:
                    textBlock.MinWidth = 30;
                    // Id hides the label at 0 but keeps its 30-unit width, so boxes stay
                    // lined up.
                    if (Index == 0)
                    {
                        textBlock.Visibility = Visibility.Hidden;
                    }
                    else
                    {
                        // Id shows Index as is, unlike Ordinal and Question, which add one.
                        textBlock.Text = Index.ToString();
                        textBlock.Visibility = Visibility.Visible;
                    }

                    break;
                case IndexEnum.Ordinal:
                    textBlock.Text = (Index + 1) + ".";
                    textBlock.Visibility = Visibility.Visible;
                    textBlock.MinWidth = 30;
                    break;
                // Rank text comes from the FormatAsRank extension and gets the same 40-unit width
                // as Question.
                case IndexEnum.Rank:
                    textBlock.Text = Index.FormatAsRank();
                    textBlock.Visibility = Visibility.Visible;
                    textBlock.MinWidth = 40;
                    break;
                case IndexEnum.Question:
                    textBlock.Text = MILATOR.Wordwall.Localization.Resources.ContentQuizQuestionAbbreviation + (Index + 1);
                    textBlock.Visibility = Visibility.Visible;
                    textBlock.MinWidth = 40;
                    break;
                // None collapses the label so it takes no space, unlike Id's hidden label, which
                // keeps its width.
                case IndexEnum.None:
                    textBlock.MinWidth = 0;
                    textBlock.Text = string.Empty;
                    textBlock.Visibility = Visibility.Collapsed;
                    break;
                default:
                    // Any IndexEnum value not handled above throws.
                    throw new System.ArgumentOutOfRangeException();
            }
        }

        #endregion

        #region Spell Check

        public bool IsSpellCheckEnabled
        {
            get { return (bool)GetValue(IsSpellCheckEnabledProperty); }
            set { SetValue(IsSpellCheckEnabledProperty, value); }
        }

        private static void OnIsSpellCheckEnabledChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            ((ContentBox)d).OnIsSpellCheckEnabledChanged((bool)e.NewValue);
        }

        /// <summary>
        /// Empty by default; subclasses pass the new value on to their text parts.
        /// </summary>
        protected virtual void OnIsSpellCheckEnabledChanged(bool isEnabled)
        {
        }

        #endregion

        public bool IsAutoStripTags { get; set; }

        #region Dragging & Dropping - IDropTarget Members

        /// <summary>
        /// True while the pointer is within the box bounds, edges included; OnMouseMove uses it to
        /// hold back a drag until the pointer leaves.
        /// </summary>
        public bool IsDragOver
        {
            get
            {
                var position = Mouse.GetPosition(this);
                return position.X >= 0
                       && position.Y >= 0
                       && position.X <= ActualWidth
                       && position.Y <= ActualHeight;
            }
        }

        /// <summary>
        /// The two half checks overlap at the exact midpoint: with ActualHeight 40 and Y 20 both
        /// are true, and the top half wins in GetItemDropArea.
        /// </summary>
        public bool IsDragOverTopHalf
        {
            get
            {
                var position = Mouse.GetPosition(this);
                return position.X >= 0
                       && position.Y >= 0
                       && position.X <= ActualWidth
                       && position.Y <= ActualHeight / 2;
            }
        }


        public bool IsDragOverBottomHalf
        {
            get
            {
                var position = Mouse.GetPosition(this);
                return position.X >= 0
                       && position.Y >= ActualHeight / 2
                       && position.X <= ActualWidth
                       && position.Y <= ActualHeight;
            }
        }


        /// <summary>
        /// Returns a 3-unit-high strip as wide as the box, marking where a drop lands. For a box at
        /// (10, 100) with width 200 and height 40, the top half gives Rect(10, 96, 200, 3), just
        /// above the box, and otherwise Rect(10, 136, 200, 3), just inside its bottom edge.
        /// </summary>
        public Rect GetItemDropArea(FrameworkElement relativeTo)
        {
            try
            {
                var locationInRelativeTo = TransformToVisual(relativeTo).Transform(new Point(0, 0));
                return IsDragOverTopHalf
                    ? new Rect(locationInRelativeTo.X, locationInRelativeTo.Y - 4, ActualWidth, 3)
                    : new Rect(locationInRelativeTo.X, locationInRelativeTo.Y + ActualHeight - 4, ActualWidth, 3);
            }
            catch (System.Exception)
            {
                // When TransformToVisual fails, for example because the two elements share no
                // visual ancestor, a zero-size rectangle at the origin is returned instead.
                return new Rect();
            }
        }

        #endregion
    }
}
