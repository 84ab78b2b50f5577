/*
 * Implements one editable cell of a content list that holds formatted text, an equation or a
 * number, plus an optional image thumbnail. The Text dependency property is the stored value:
 * OnTextChanged turns it into the contents of whichever of the three editors matches Renderer, and
 * RetreiveText writes editor contents back into Text. The isUpdatingText and isRetreivingText
 * flags stop these two directions from feeding each other. Key handlers raise the Focus* events so
 * a container can move between cells, and editing commands go to WordwallApp.TheEditor. The image
 * can be dragged through the editor's drag layer and receives drops as an IImageDropTarget.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Documents;
using System.Windows.Input;
using MILATOR.Wordwall.Application;
using MILATOR.Wordwall.Core;
using MILATOR.Wordwall.Core.ContentDatas;
using MILATOR.Wordwall.Core.Renderer;
using MILATOR.Wordwall.Toolbox.Xml;
using MILATOR.Wordwall.View.Toolbox.Converters;
using MILATOR.Wordwall.View.Toolbox.Xml;

namespace MILATOR.Wordwall.View.Edit.Controls.ItemBoxes
{
    public partial class RichSubitemBox : UserControl, IImageDropTarget
    {
        /// <summary>
        /// Last emptiness reported through EmptyChanged. It starts true, so the first content to
        /// arrive raises the event once.
        /// </summary>
        bool lastIsEmpty = true;
        /// <summary>
        /// Spelling menu items inserted the last time the menu opened, kept so the next opening can
        /// remove them before adding new ones.
        /// </summary>
        IList<System.Windows.UIElement>  previousSpellingMenuItems;

        /// <summary>
        /// Wires every child control and menu item. Each handler is attached once here and never
        /// detached.
        /// </summary>
        public RichSubitemBox()
        {
            InitializeComponent();

            // The image-search affordance is enabled only when the app is online and in English.
            // When offline, the cursor is cleared so the placeholder does not look clickable.
            if (WordwallApp.Status != WordwallApp.StatusEnum.Offline)
            {
                if (WordwallApp.IsEnglish)
                {
                    NoImageFrame.Cursor = Cursors.Hand;
                    // A non-null placeholder tooltip is needed for ToolTipOpening to fire, and the
                    // real text is built when the tooltip opens.
                    NoImageFrame.ToolTip = " ";
                    NoImageFrame.ToolTipOpening += delegate (object sender, ToolTipEventArgs e)
                    {
                        // Text is refreshed before IsEmpty is read so the tooltip shows the
                        // current words. Marking the event handled cancels the tooltip when there
                        // is nothing to search for.
                        RetreiveText();
                        if (IsEmpty)
                        {
                            e.Handled = true;
                            return;
                        }

                        NoImageFrame.ToolTip = "Click to search for '" + Text.StripTags() + "'";
                    };

                    ImageButton.ToolTip = "Click to edit";
                }
            }
            else
            {
                NoImageFrame.Cursor = null;
            }

            // Programmatic loads set isUpdatingText, so only user typing counts as a modification.
            // Modified fires once per false-to-true change of IsModified, and a holder must reset
            // IsModified to hear it again.
            TextBox.TextChanged += delegate (object sender, TextChangedEventArgs e)
            {
                if (!isUpdatingText)
                {
                    if (!IsModified)
                    {
                        IsModified = true;

                        if (Modified != null)
                        {
                            Modified(this, System.EventArgs.Empty);
                        }
                    }

                    // Emptiness is recomputed here only while the box is empty, which catches the
                    // first character typed. The change back to empty is caught by the Delete/Back
                    // handling in KeyUp.
                    if (IsEmpty)
                    {
                        UpdateIsEmpty();
                    }
                }
            };

            // The preview is always the raw equation wrapped in e tags. For example, typing x+1
            // gives a preview of <e>x+1</e>, and RetreiveText copies that into Text. Unlike the
            // rich text box, this handler runs whether or not the change came from code.
            EquationBox.TextChanged += delegate (object sender, TextChangedEventArgs e)
            {
                EquationPreview.Text = "<e>" + EquationBox.Text + "</e>";
                RetreiveText();

                if (!IsModified)
                {
                    IsModified = true;

                    if (Modified != null)
                    {
                        Modified(this, System.EventArgs.Empty);
                    }
                }

                UpdateIsEmpty();
            };

            // Number edits are committed to Text on every change, converted by RetreiveText
            // according to the integer or float renderer.
            NumberBox.TextChanged += delegate (object sender, TextChangedEventArgs e)
            {
                RetreiveText();

                if (!IsModified)
                {
                    IsModified = true;

                    if (Modified != null)
                    {
                        Modified(this, System.EventArgs.Empty);
                    }
                }

                if (IsEmpty)
                {
                    UpdateIsEmpty();
                }
            };

            // FontWeight is copied once at construction. Later changes to this control's
            // FontWeight do not reach the three editors.
            TextBox.FontWeight = NumberBox.FontWeight = EquationBox.FontWeight = FontWeight;

            // TextBox focus goes through OnGotFocus, which checks IsFocused so it does not refocus
            // the box that just received focus.
            TextBox.GotFocus += delegate (object sender, RoutedEventArgs e)
            {
                OnGotFocus();
            };

            TextBox.LostFocus += delegate (object sender, RoutedEventArgs e)
            {
                OnLostFocus();
            };

            // Runs on key up, after the deletion has been applied. If the box is now empty and the
            // last opened menu enabled Delete, the subitem asks to be removed.
            // DeleteEditMenu.IsEnabled is only refreshed in OnContextMenuOpening.
            TextBox.KeyUp += delegate (object sender, System.Windows.Input.KeyEventArgs e)
            {
                if (e.Key == Key.Delete || e.Key == Key.Back)
                {
                    UpdateIsEmpty();
                    if (IsEmpty && DeleteEditMenu.IsEnabled)
                    {
                        e.Handled = true;
                        RetreiveText();

                        if (Delete != null)
                        {
                            Delete(this, EventArgs.Empty);
                        }
                    }
                }
            };

            // Shortcuts and vertical moves are handled first. A Left press at the start of a line
            // or a Right press with no text ahead in the current run hands focus to a neighbouring
            // cell instead of moving the caret.
            TextBox.PreviewKeyDown += delegate (object sender, System.Windows.Input.KeyEventArgs e)
                {
                    ProcessPreviewKeyDown(e);

                    if (e.Key == Key.Left && TextBox.Selection.Start.IsAtLineStartPosition)
                    {
                        ProcessPreviewKeyLeftDownAtStart(e);
                    }

                    if (e.Key == Key.Right && string.IsNullOrEmpty(TextBox.Selection.End.GetTextInRun(LogicalDirection.Forward)))
                    {
                        ProcessPreviewKeyRightDownAtEnd(e);
                    }
                };

            // The equation box uses the equation variant, which has no Ctrl shortcuts. Its edges
            // are caret index 0 and Text.Length.
            EquationBox.PreviewKeyDown += delegate (object sender, System.Windows.Input.KeyEventArgs e)
                {
                    ProcessPreviewKeyDown_Equation(e);

                    if (e.Key == Key.Left && EquationBox.CaretIndex == 0)
                    {
                        ProcessPreviewKeyLeftDownAtStart(e);
                    }

                    if (e.Key == Key.Right && EquationBox.CaretIndex == EquationBox.Text.Length)
                    {
                        ProcessPreviewKeyRightDownAtEnd(e);
                    }
                };

            // Keys outside the allowed set are swallowed after ProcessPreviewKeyDown has run, so
            // the Ctrl shortcuts still reach the editor. The decimal point is allowed only when
            // the renderer is Float.
            NumberBox.PreviewKeyDown += delegate (object sender, System.Windows.Input.KeyEventArgs e)
                {
                    ProcessPreviewKeyDown(e);

                    if (!IsAllowedInNumberBox(e.Key, Renderer == RendererEnum.Float))
                    {
                        e.Handled = true;
                    }

                    if (e.Key == Key.Left && NumberBox.CaretIndex == 0)
                    {
                        ProcessPreviewKeyLeftDownAtStart(e);
                    }

                    if (e.Key == Key.Right && NumberBox.CaretIndex == NumberBox.Text.Length)
                    {
                        ProcessPreviewKeyRightDownAtEnd(e);
                    }
                };

            // Searches using the plain text of the document, ignoring formatting. Whitespace-only
            // text and offline mode do nothing.
            NoImageButton.PreviewMouseLeftButtonUp += delegate (object sender, MouseButtonEventArgs e)
            {
                TextRange textRange = new TextRange(TextBox.Document.ContentStart, TextBox.Document.ContentEnd);
                string word = textRange.Text;

                if (!string.IsNullOrWhiteSpace(word))
                {
                    if (WordwallApp.TheEditor != null && WordwallApp.Status != WordwallApp.StatusEnum.Offline)
                    {
                        WordwallApp.TheEditor.SearchForImage(word);
                    }
                }
            };

            // Routes Undo, Redo, Copy, Cut and Paste to the editor before the RichTextBox's own
            // handling, so its built-in undo stack and clipboard are bypassed.
            CommandManager.AddPreviewExecutedHandler(TextBox, OnPreviewExecuted);

            // Each context menu item below forwards to the matching editor command. When there is
            // no editor, the click does nothing.
            CopyEditMenu.Click += delegate (object sender, RoutedEventArgs e)
            {
                if (WordwallApp.TheEditor != null)
                {
                    WordwallApp.TheEditor.OnEditCopy();
                }
            };

            CutEditMenu.Click += delegate (object sender, RoutedEventArgs e)
            {
                if (WordwallApp.TheEditor != null)
                {
                    WordwallApp.TheEditor.OnEditCut();
                }
            };

            PasteEditMenu.Click += delegate (object sender, RoutedEventArgs e)
            {
                if (WordwallApp.TheEditor != null)
                {
                    WordwallApp.TheEditor.OnEditPaste();
                }
            };

            UndoEditMenu.Click += delegate (object sender, RoutedEventArgs e)
            {
                if (WordwallApp.TheEditor != null)
                {
                    WordwallApp.TheEditor.OnEditUndo();
                }
            };

            RedoEditMenu.Click += delegate (object sender, RoutedEventArgs e)
            {
                if (WordwallApp.TheEditor != null)
                {
                    WordwallApp.TheEditor.OnEditRedo();
                }
            };

            TextBox.ContextMenuOpening += delegate (object sender, ContextMenuEventArgs e)
            {
                OnContextMenuOpening(sender, e);
            };

            // The three renderer items ask the editor to switch the kind of content.
            // NumberEditMenu always requests Integer, never Float.
            EquationEditMenu.Click += delegate (object sender, RoutedEventArgs e)
            {
                if (WordwallApp.TheEditor != null)
                {
                    WordwallApp.TheEditor.OnEditChangeRenderer(RendererEnum.Equation);
                }
            };

            NumberEditMenu.Click += delegate (object sender, RoutedEventArgs e)
            {
                if (WordwallApp.TheEditor != null)
                {
                    WordwallApp.TheEditor.OnEditChangeRenderer(RendererEnum.Integer);
                }
            };

            StandardEditMenu.Click += delegate (object sender, RoutedEventArgs e)
            {
                if (WordwallApp.TheEditor != null)
                {
                    WordwallApp.TheEditor.OnEditChangeRenderer(RendererEnum.Text);
                }
            };

            DeleteEditMenu.Click += delegate (object sender, RoutedEventArgs e)
            {
                if (WordwallApp.TheEditor != null)
                {
                    WordwallApp.TheEditor.OnEditDelete();
                }
            };

            DeleteImageEditMenu.Click += delegate (object sender, RoutedEventArgs e)
            {
                if (WordwallApp.TheEditor != null)
                {
                    WordwallApp.TheEditor.OnEditDeleteImage();
                }
            };

            AlphaSortMenu.Click += delegate (object sender, RoutedEventArgs e)
            {
                if (WordwallApp.TheEditor != null)
                {
                    WordwallApp.TheEditor.OnEditSort(SortEnum.Alphabetically);
                }
            };

            RevAlphaSortMenu.Click += delegate (object sender, RoutedEventArgs e)
            {
                if (WordwallApp.TheEditor != null)
                {
                    WordwallApp.TheEditor.OnEditSort(SortEnum.ReverseAlphabetically);
                }
            };

            NumberSortMenu.Click += delegate (object sender, RoutedEventArgs e)
            {
                if (WordwallApp.TheEditor != null)
                {
                    WordwallApp.TheEditor.OnEditSort(SortEnum.Numerically);
                }
            };

            RevNumberSortMenu.Click += delegate (object sender, RoutedEventArgs e)
            {
                if (WordwallApp.TheEditor != null)
                {
                    WordwallApp.TheEditor.OnEditSort(SortEnum.ReverseNumerically);
                }
            };

            RandomSortMenu.Click += delegate (object sender, RoutedEventArgs e)
            {
                if (WordwallApp.TheEditor != null)
                {
                    WordwallApp.TheEditor.OnEditSort(SortEnum.Random);
                }
            };

            EditSwapMenu.Click += delegate (object sender, RoutedEventArgs e)
            {
                if (WordwallApp.TheEditor != null)
                {
                    WordwallApp.TheEditor.OnEditSwap();
                }
            };

            // The drop button opens the same popup as a right click, through LaunchContextMenu.
            DropButton.PreviewMouseLeftButtonUp += delegate (object s, MouseButtonEventArgs e)
            {
                LaunchContextMenu();
            };

            NumberBox.CaretIndex = 1;
        }

        /// <summary>
        /// Inserts one character at the caret of the rich text box and returns focus there. It
        /// writes into the current run, so formatting comes from the surrounding text.
        /// </summary>
        public void InsertChar(char c)
        {
            TextBox.CaretPosition = TextBox.CaretPosition.GetPositionAtOffset(0, LogicalDirection.Forward);
            TextBox.CaretPosition.InsertTextInRun(c.ToString());
            TextBox.Focus();
        }

        public void OnIsSpellCheckEnabledChanged(bool isEnabled)
        {
            TextBox.SpellCheck.IsEnabled = isEnabled;
        }

        /// <summary>
        /// Moves focus into the first visible editor, checked in the order text, equation, number,
        /// and registers this box with the editor as the current target before raising Focussed.
        /// </summary>
        public void OnGotFocus()
        {
            if (TextBox.IsVisible && !TextBox.IsFocused)
            {
                TextBox.Focus();
            }
            else if (EquationBox.IsVisible && !EquationBox.IsFocused)
            {
                EquationBox.Focus();
            }
            else if (NumberBox.IsVisible && !NumberBox.IsFocused)
            {
                NumberBox.Focus();
            }

            if (WordwallApp.TheEditor != null)
            {
                WordwallApp.TheEditor.BindTextBox(this);
            }

            if (Focussed != null)
            {
                Focussed(this, System.EventArgs.Empty);
            }
        }

        /// <summary>
        /// Leaving the text box commits its contents into Text.
        /// </summary>
        void OnLostFocus()
        {
            RetreiveText();
        }

        /// <summary>
        /// Opens the popup menu by code rather than by right click. Drag-drop selection mode
        /// suppresses it. In single selection mode the visible editor is focused first, so editor
        /// commands apply to this box. OnContextMenuOpening is called with null arguments, which is
        /// why it checks e before use.
        /// </summary>
        public void LaunchContextMenu()
        {
            if (ParentContentBox.SelectionMode == SelectionEnum.DragDrop)
            {
                return;
            }

            if (ParentContentBox.SelectionMode == SelectionEnum.Single)
            {
                if (TextBox.IsVisible && !IsFocused)
                {
                    TextBox.Focus();
                }

                if (EquationBox.IsVisible && !IsFocused)
                {
                    EquationBox.Focus();
                }
            }

            PopupMenu.PlacementTarget = this;
            PopupMenu.IsOpen = true;
            OnContextMenuOpening(null, null);
        }

        /// <summary>
        /// Refreshes the popup before it shows. Enabled states come from the editor, and the
        /// extended-menu flag shows or hides undo, renderer, sort and swap items. Renderer items
        /// are enabled by EntryMode and checked by which editor is visible. Spelling suggestions
        /// for the word at the caret replace the previous ones at the top of the menu.
        /// </summary>
        void OnContextMenuOpening(object sender, ContextMenuEventArgs e)
        {
            // In drag-drop mode or without an editor the menu is cancelled when an event exists.
            // When called from LaunchContextMenu there is no event to cancel.
            if (ParentContentBox.SelectionMode == SelectionEnum.DragDrop || WordwallApp.TheEditor == null)
            {
                if (e != null) { e.Handled = true; }
                return;
            }

            DeleteEditMenu.IsEnabled = WordwallApp.TheEditor == null ? false : WordwallApp.TheEditor.IsEnabledEditDelete;
            DeleteImageEditMenu.IsEnabled = WordwallApp.TheEditor == null ? false : WordwallApp.TheEditor.IsEnabledEditDeleteImage;
            EditSortMenu.IsEnabled = WordwallApp.TheEditor == null ? false : WordwallApp.TheEditor.IsEnabledEditSort;
            EditSwapMenu.IsEnabled = WordwallApp.TheEditor == null ? false : WordwallApp.TheEditor.IsEnabledEditSwap;
            CopyEditMenu.IsEnabled = WordwallApp.TheEditor == null ? false : WordwallApp.TheEditor.IsEnabledEditCopy;
            CutEditMenu.IsEnabled = WordwallApp.TheEditor == null ? false : WordwallApp.TheEditor.IsEnabledEditCut;
            PasteEditMenu.IsEnabled = WordwallApp.TheEditor == null ? false : WordwallApp.TheEditor.IsEnabledEditPaste;
            UndoEditMenu.IsEnabled = WordwallApp.TheEditor == null ? false : WordwallApp.TheEditor.IsEnabledEditUndo;
            RedoEditMenu.IsEnabled = WordwallApp.TheEditor == null ? false : WordwallApp.TheEditor.IsEnabledEditRedo;

            Visibility isExtendedMenu = WordwallApp.TheEditor != null && WordwallApp.TheEditor.IsExtendedMenu ? Visibility.Visible : Visibility.Collapsed;

            UndoEditMenu.Visibility = isExtendedMenu;
            RedoEditMenu.Visibility = isExtendedMenu;
            StandardEditMenu.Visibility = isExtendedMenu;
            EquationEditMenu.Visibility = isExtendedMenu;
            NumberEditMenu.Visibility = isExtendedMenu;
            Separator1Menu.Visibility = isExtendedMenu;
            Separator4Menu.Visibility = isExtendedMenu;

            EditSortMenu.Visibility = isExtendedMenu;
            EditSwapMenu.Visibility = isExtendedMenu;

            // Standard is allowed when either text or image entry is allowed. Number is allowed
            // when either integer or float entry is allowed.
            StandardEditMenu.IsEnabled = EntryModeHelper.IsTextAllowed(EntryMode) || EntryModeHelper.IsImageAllowed(EntryMode);
            EquationEditMenu.IsEnabled = EntryModeHelper.IsEquationAllowed(EntryMode);
            NumberEditMenu.IsEnabled = EntryModeHelper.IsIntegerAllowed(EntryMode) || EntryModeHelper.IsFloatAllowed(EntryMode);

            StandardEditMenu.IsChecked = TextBox.IsVisible;
            EquationEditMenu.IsChecked = EquationBox.IsVisible;
            NumberEditMenu.IsChecked = NumberBox.IsVisible;

            IList<System.Windows.UIElement> spellingSuggestions = GetSpellingSuggestions();

            // Old suggestions are removed by reference, so only the items this method added leave
            // the menu.
            if (previousSpellingMenuItems != null)
            {
                foreach (UIElement item in previousSpellingMenuItems)
                {
                    PopupMenu.Items.Remove(item);
                }
            }

            // Suggestions are inserted at indexes 0, 1, 2 and so on, keeping their order above the
            // fixed items. For example, suggestions "cat" and "cot" become the first two entries.
            if (spellingSuggestions != null)
            {
                int ticker = 0;
  
                foreach (UIElement item in spellingSuggestions)
                {
                    PopupMenu.Items.Insert(ticker++, item);
                }
            }

            previousSpellingMenuItems = spellingSuggestions;
        }

        /// <summary>
        /// Returns null when the caret is not on a misspelled word. Otherwise it returns one bold
        /// item per suggestion, possibly none. Each item runs CorrectSpellingError on TextBox with
        /// its suggestion as the replacement.
        /// </summary>
        IList<UIElement> GetSpellingSuggestions()
        {
            SpellingError spellingError = TextBox.GetSpellingError(TextBox.CaretPosition);
            if (spellingError == null)
            {
                return null;
            }

            List<UIElement> replacementMenuItems = new List<UIElement>();
            foreach (string suggestion in spellingError.Suggestions)
            {
                MenuItem item = new MenuItem();
                item.Header = suggestion;
                item.FontWeight = FontWeights.Bold;
                item.Command = EditingCommands.CorrectSpellingError;
                item.CommandParameter = suggestion;
                item.CommandTarget = TextBox;
                replacementMenuItems.Add(item);
            }

            return replacementMenuItems;
        }

        /// <summary>
        /// Set true by the first user edit in any editor and never cleared here.
        /// </summary>
        public bool IsModified { get; set; }

        /// <summary>
        /// EmptyChanged fires from UpdateIsEmpty when IsEmpty flips. The Focus* events fire from
        /// key handlers after the text is committed. Delete fires from KeyUp, Focussed from
        /// OnGotFocus, and Modified on the first edit.
        /// </summary>
        public event System.EventHandler EmptyChanged;
        public event System.EventHandler FocusUp;
        public event System.EventHandler FocusDown;
        public event System.EventHandler FocusRight;
        public event System.EventHandler FocusLeft;
        public event System.EventHandler Delete;
        public event System.EventHandler Focussed;
        public event System.EventHandler Modified;

        /// <summary>
        /// Selects which editor is shown. The default is Text, and changes go through
        /// OnRendererChanged.
        /// </summary>
        public static readonly DependencyProperty RendererProperty = DependencyProperty.Register("Renderer", typeof(RendererEnum), typeof(RichSubitemBox), new FrameworkPropertyMetadata(RendererEnum.Text, OnRendererChanged));

        public RendererEnum Renderer
        {
            get { return (RendererEnum)GetValue(RendererProperty); }
            set { SetValue(RendererProperty, value); }
        }

        private static void OnRendererChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            RichSubitemBox source = (RichSubitemBox)d;

            source.OnRendererChanged((RendererEnum)e.OldValue, (RendererEnum)e.NewValue);
        }

        /// <summary>
        /// Shows only the panel for the current renderer and focuses its editor. Integer and Float
        /// share the number panel. Any other renderer, such as Tally, Marks or Unknown, hides all
        /// three panels and focuses nothing.
        /// </summary>
        private void OnRendererChanged(RendererEnum oldValue, RendererEnum newValue)
        {
            StandardRenderer.Visibility = Renderer == RendererEnum.Text ? Visibility.Visible : Visibility.Collapsed;
            EquationRenderer.Visibility = Renderer == RendererEnum.Equation ? Visibility.Visible : Visibility.Collapsed;
            NumberRenderer.Visibility = Renderer == RendererEnum.Integer || Renderer == RendererEnum.Float ? Visibility.Visible : Visibility.Collapsed;

            if (Renderer == RendererEnum.Text)
            {
                TextBox.Focus();
            }

            if (Renderer == RendererEnum.Equation)
            {
                EquationBox.Focus();
            }

            if (Renderer == RendererEnum.Integer || Renderer == RendererEnum.Float)
            {
                NumberBox.Focus();
            }
        }

        /// <summary>
        /// Moves the image to grid column 2 when true and column 0 when false.
        /// OnIsTextAllowedChanged also sets this column, so whichever change comes last decides it.
        /// </summary>
        public static readonly DependencyProperty IsImageOnRightProperty = DependencyProperty.Register("IsImageOnRight", typeof(bool), typeof(RichSubitemBox), new FrameworkPropertyMetadata(false, OnIsImageOnRightChanged));

        public bool IsImageOnRight
        {
            get { return (bool)GetValue(IsImageOnRightProperty); }
            set { SetValue(IsImageOnRightProperty, value); }
        }

        private static void OnIsImageOnRightChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            RichSubitemBox source = (RichSubitemBox)d;
            source.ImageRoot.SetValue(Grid.ColumnProperty, (bool)e.NewValue ? 2 : 0);
        }

        /// <summary>
        /// Restricts what the cell accepts. The default is EquationOrTextAndImage, and changes go
        /// through OnEntryModeChanged.
        /// </summary>
        public static readonly DependencyProperty EntryModeProperty = DependencyProperty.Register("EntryMode", typeof(EntryModeEnum), typeof(RichSubitemBox), new FrameworkPropertyMetadata(EntryModeEnum.EquationOrTextAndImage, OnEntryModeChanged));

        public EntryModeEnum EntryMode
        {
            get { return (EntryModeEnum)GetValue(EntryModeProperty); }
            set { SetValue(EntryModeProperty, value); }
        }

        /// <summary>
        /// The image area and a 46 row height are used when images are allowed, otherwise the row
        /// is 32. Integer and Float modes force their renderer first, so the compatibility check
        /// then sees the forced value. Any other mode keeps the current renderer unless it is
        /// incompatible, in which case the mode's default renderer is chosen.
        /// </summary>
        private static void OnEntryModeChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            RichSubitemBox source = (RichSubitemBox)d;

            EntryModeEnum newValue = (EntryModeEnum)e.NewValue;

            bool isImageAllowed = EntryModeHelper.IsImageAllowed(newValue);

            source.ImageRoot.Visibility = isImageAllowed ? Visibility.Visible : Visibility.Collapsed;

            source.Row.Height = new GridLength(isImageAllowed ? 46 : 32);

            if (newValue == EntryModeEnum.Integer)
            {
                source.Renderer = RendererEnum.Integer;
            }

            if (newValue == EntryModeEnum.Float)
            {
                source.Renderer = RendererEnum.Float;
            }

            if (!EntryModeHelper.IsCompatibleWith(newValue, source.Renderer))
            {
                source.Renderer = EntryModeHelper.GetDefaultRenderer(newValue);
            }
        }

        public bool IsTextAllowed
        {
            get { return (bool)GetValue(IsTextAllowedProperty); }
            set { SetValue(IsTextAllowedProperty, value); }
        }

        public static readonly DependencyProperty IsTextAllowedProperty = DependencyProperty.Register("IsTextAllowed", typeof(bool), typeof(RichSubitemBox), new FrameworkPropertyMetadata(true, OnIsTextAllowedChanged));

        /// <summary>
        /// When true, the text box shows beside a thumbnail capped at 67 by 50 in column 0 with a
        /// row height of 56. When false, text is hidden and the image moves to column 1, grows to
        /// 320 by 240 and the row becomes 246. This overwrites the column and row height set by
        /// IsImageOnRight and EntryMode.
        /// </summary>
        private static void OnIsTextAllowedChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            RichSubitemBox source = (RichSubitemBox)d;

            if ((bool)e.NewValue)
            {
                source.ImageRoot.SetValue(Grid.ColumnProperty, 0);
                source.TextBox.Visibility = Visibility.Visible;
                source.ImageElement.MaxWidth = 67;
                source.ImageElement.MaxHeight = 50;
                source.Row.Height = new GridLength(46 + 10);
            }
            else
            {
                source.ImageRoot.SetValue(Grid.ColumnProperty, 1);
                source.TextBox.Visibility = Visibility.Collapsed;
                source.ImageElement.MaxWidth = 320;
                source.ImageElement.MaxHeight = 240;
                source.Row.Height = new GridLength(246);
            }
        }

        /// <summary>
        /// True only when there is no image and the cached text emptiness is true. The cache
        /// changes only through CalculateIsTextBoxEmpty, so reads between edits see the last
        /// computed value.
        /// </summary>
        public bool IsEmpty
        {
            get
            {
                return this.IsImageEmpty && this.isTextBoxEmpty;
            }
        }

        /// <summary>
        /// Recomputes text emptiness and raises EmptyChanged only on a transition. For example,
        /// going from empty to one character raises it once, and typing a second character does
        /// not.
        /// </summary>
        void UpdateIsEmpty()
        {
            CalculateIsTextBoxEmpty();

            if (lastIsEmpty != IsEmpty)
            {
                if (EmptyChanged != null)
                {
                    EmptyChanged(this, EventArgs.Empty);
                }
                lastIsEmpty = IsEmpty;
            }
        }

        /// <summary>
        /// Each renderer has its own empty test. Renderers not listed leave the previous value in
        /// place.
        /// </summary>
        void CalculateIsTextBoxEmpty()
        {
            switch (Renderer)
            {
                case RendererEnum.Text:
                    // A document with no blocks is empty. Otherwise, if the first insertion
                    // position forward from the start equals the first one backward from the end,
                    // there is nothing between them, as with a single empty paragraph. Remaining
                    // cases count as empty when the text is only whitespace.
                    if (this.TextBox.Document.Blocks.Count == 0)
                    {
                        this.isTextBoxEmpty = true;
                    }
                    else
                    {
                        TextPointer contentStart = this.TextBox.Document.ContentStart.GetNextInsertionPosition(LogicalDirection.Forward);
                        TextPointer contentEnd = this.TextBox.Document.ContentEnd.GetNextInsertionPosition(LogicalDirection.Backward);

                        if (contentStart.CompareTo(contentEnd) == 0)
                        {
                            this.isTextBoxEmpty = true;
                        }
                        else
                        {
                            TextRange content = new TextRange(TextBox.Document.ContentStart,
                                TextBox.Document.ContentEnd);
                            this.isTextBoxEmpty = string.IsNullOrWhiteSpace(content.Text);
                        }
                    }
                    break;

                case RendererEnum.Integer:
                case RendererEnum.Float:
                case RendererEnum.Tally:
                case RendererEnum.Marks:
                    this.isTextBoxEmpty = this.NumberBox.Text.Length == 0;
                    break;

                case RendererEnum.Equation:
                    this.isTextBoxEmpty = this.EquationBox.Text.Length == 0;
                    break;
            }
        }

        /// <summary>
        /// Cached result of CalculateIsTextBoxEmpty, starting true to match a new, blank cell.
        /// </summary>
        bool isTextBoxEmpty = true;

        /// <summary>
        /// Copies the visible editor's content into Text. The isRetreivingText flag makes
        /// OnTextChanged return early, so the editor is not rebuilt from its own output and the
        /// caret stays put. Unknown or other renderers leave Text unchanged.
        /// </summary>
        public void RetreiveText()
        {
            switch (Renderer)
            {
                case RendererEnum.Text:
                    // With auto strip tags the stored value is the trimmed plain text. Otherwise
                    // the flow document is serialised to Wordwall XML, keeping its formatting.
                    if (ParentContentBox.IsAutoStripTags)
                    {
                        TextRange content = new TextRange(TextBox.Document.ContentStart, TextBox.Document.ContentEnd);
                        string text = content.Text.Trim();
                        this.isRetreivingText = true;
                        this.Text = text;
                        this.isRetreivingText = false;
                    }
                    else
                    {
                        string wordwallXML = WordwallXml.ToWordwallXml(TextBox.Document);
                        this.isRetreivingText = true;
                        this.Text = wordwallXML;
                        this.isRetreivingText = false;
                    }
                    break;

                // The preview already holds the wrapped form built in the EquationBox handler.
                case RendererEnum.Equation:
                    this.isRetreivingText = true;
                    this.Text = this.EquationPreview.Text;
                    this.isRetreivingText = false;
                    break;

                // Tally and Marks are stored as integers, since they share the number box with
                // Integer.
                case RendererEnum.Integer:
                case RendererEnum.Tally:
                case RendererEnum.Marks:
                    this.isRetreivingText = true;
                    this.Text = WordwallXmlHelper.ConvertIntegerToWordwallXml(NumberBox.Text);
                    this.isRetreivingText = false;
                    break;

                case RendererEnum.Float:
                    this.isRetreivingText = true;
                    this.Text = WordwallXmlHelper.ConvertFloatToWordwallXml(NumberBox.Text);
                    this.isRetreivingText = false;
                    break;

                default:
                    break;
            }
        }

        /// <summary>
        /// The cell's stored value in Wordwall XML form. The default is an empty string, and
        /// changes go through OnTextChanged.
        /// </summary>
        public static readonly DependencyProperty TextProperty = DependencyProperty.Register("Text", typeof(string), typeof(RichSubitemBox), new FrameworkPropertyMetadata(string.Empty, OnTextChanged));

        public string Text
        {
            get { return (string)GetValue(TextProperty); }
            set { SetValue(TextProperty, value); }
        }

        bool isRetreivingText;
        bool isUpdatingText;

        /// <summary>
        /// Loads a new Text value into the editors unless it came from RetreiveText. The renderer
        /// is taken from the value itself. An unrecognised value keeps the current renderer, and
        /// Unknown falls back to Text. Changing Renderer here also runs OnRendererChanged, which
        /// moves focus. isUpdatingText stays set while the editors are filled so the TextBox
        /// handler does not count it as a user edit.
        /// </summary>
        private void OnTextChanged(string newValue)
        {
            if (this.isRetreivingText)
            {
                return;
            }

            this.isUpdatingText = true;

            RendererEnum rendererType = RendererHelper.GetRendererType(newValue);

            if (rendererType == RendererEnum.Unknown)
            {
                if (Renderer == RendererEnum.Unknown)
                {
                    Renderer = RendererEnum.Text;
                }
            }
            else if (Renderer != rendererType)
            {
                Renderer = rendererType;
            }

            switch (Renderer)
            {
                case RendererEnum.Text:
                    // The document is rebuilt as a single paragraph: a plain run when tags are
                    // auto-stripped, otherwise one parsed from Wordwall XML. Only this branch
                    // refreshes emptiness directly.
                    if (ParentContentBox.IsAutoStripTags)
                    {
                        Paragraph paragraph = new Paragraph(new System.Windows.Documents.Run(newValue));
                        TextBox.Document.Blocks.Clear();
                        TextBox.Document.Blocks.Add(paragraph);
                    }
                    else
                    {
                        Paragraph paragraph = WordwallXml.ToFlowParagraph(newValue);
                        TextBox.Document.Blocks.Clear();
                        TextBox.Document.Blocks.Add(paragraph);
                    }
                    UpdateIsEmpty();
                    break;

                case RendererEnum.Equation:
                    // Strips the 3-character opening <e> and 4-character closing </e>. For
                    // example, <e>x+1</e> has length 10, Substring(3, 3) gives x+1. Values of 7
                    // characters or fewer give an empty box.
                    EquationBox.Text = (newValue != null && newValue.Length > 7) ? newValue.Substring(3, newValue.Length - 7) : string.Empty;
                    break;

                case RendererEnum.Integer:
                case RendererEnum.Float:
                    // Numbers are stored with markup, so tags are stripped before display. A null
                    // value gives an empty box.
                    NumberBox.Text = newValue == null ? string.Empty : newValue.StripTags();
                    break;

                default:
                    break;
            }

            this.isUpdatingText = false;
        }

        static void OnTextChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            RichSubitemBox source = (RichSubitemBox)d;
            source.OnTextChanged((string)e.NewValue);
        }

        /// <summary>
        /// Any command routed to this handler reports that it cannot execute, and Handled stops the
        /// query from travelling further.
        /// </summary>
        void BlockTheCommand(object sender, CanExecuteRoutedEventArgs e)
        {
            e.CanExecute = false;
            e.Handled = true;
        }

        /// <summary>
        /// Character limit enforced only by PasteText, with a default of 250.
        /// </summary>
        public static readonly DependencyProperty MaxCharsProperty = DependencyProperty.Register("MaxChars", typeof(int), typeof(RichSubitemBox), new FrameworkPropertyMetadata(250));

        public int MaxChars
        {
            get { return (int)GetValue(MaxCharsProperty); }
            set { SetValue(MaxCharsProperty, value); }
        }

        bool IsImageEmpty
        {
            get
            {
                return Image == null;
            }
        }

        /// <summary>
        /// Optional image for the cell. Null means no image, and changes go through OnImageChanged.
        /// </summary>
        public static readonly DependencyProperty ImageProperty = DependencyProperty.Register("Image", typeof(ImageResource), typeof(RichSubitemBox), new FrameworkPropertyMetadata(null, OnImageChanged));

        public IImageResource Image
        {
            get { return (IImageResource)GetValue(ImageProperty); }
            set { SetValue(ImageProperty, value); }
        }

        /// <summary>
        /// Shows the thumbnail when there is an image, otherwise the placeholder frame. The frame
        /// and button use Hidden rather than Collapsed, so they keep their layout space. Emptiness
        /// is rechecked because IsEmpty depends on Image.
        /// </summary>
        private void OnImageChanged(IImageResource imageHolder)
        {
            System.Windows.Media.Imaging.BitmapSource bitmap = null;

            if (imageHolder != null)
            {
                bitmap = ((ImageResource)imageHolder).ThumbnailBitmapSource;
            }

            ImageElement.Source = bitmap;
            ImageElement.Visibility = bitmap == null ? Visibility.Collapsed : Visibility.Visible;
            ImageBorder.Visibility = bitmap == null ? Visibility.Collapsed : Visibility.Visible;
            NoImageFrame.Visibility = bitmap == null ? Visibility.Visible : Visibility.Hidden;
            ImageButton.Visibility = bitmap == null ? Visibility.Hidden : Visibility.Visible;

            UpdateIsEmpty();
        }

        static void OnImageChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            RichSubitemBox source = (RichSubitemBox)d;
            source.OnImageChanged((IImageResource)e.NewValue);
        }

        /// <summary>
        /// Drag state: where the button went down, relative to the drag layer, and whether the
        /// current press has turned into a drag.
        /// </summary>
        System.Windows.Point mouseDownPosition;
        bool isImageDragging;

        /// <summary>
        /// Records the press point and clears the drag flag. Nothing happens when there is no
        /// editor and so no drag layer.
        /// </summary>
        private void OnImageMouseDown(object sender, MouseEventArgs e)
        {
            if (GetDragLayer() == null) { return; }

            this.isImageDragging = false;
            this.mouseDownPosition = e.GetPosition(GetDragLayer());
        }

        /// <summary>
        /// A release after a drag drops the image through the layer. A plain click opens the
        /// editor's image dialog and stores whatever it returns as the new Image.
        /// </summary>
        private void OnImageMouseUp(object sender, MouseEventArgs e)
        {
            if (GetDragLayer() == null) { return; }

            if (this.isImageDragging)
            {
                GetDragLayer().DropImage();
            }
            else
            {
                if (WordwallApp.TheEditor != null)
                {
                    Image = WordwallApp.TheEditor.OnEditImage(Image);
                }
            }
        }

        private MILATOR.Wordwall.View.Edit.Document.EnterContent.ContentDragLayer GetDragLayer()
        {
            if (WordwallApp.TheEditor == null)
            {
                return null;
            }

            return WordwallApp.TheEditor.DragLayer;
        }

        /// <summary>
        /// A drag starts only after the pointer moves past the system's minimum drag distance on
        /// either axis. For example, with a minimum of 4, a 5-pixel horizontal move starts it.
        /// Later moves only update the drag position. Releasing the button outside the handler
        /// clears the flag.
        /// </summary>
        private void OnImageMouseMove(object sender, MouseEventArgs e)
        {
            if (e.LeftButton == MouseButtonState.Pressed && GetDragLayer() != null)
            {
                if (this.isImageDragging)
                {
                    if (Image is ImageResource)
                    {
                        GetDragLayer().Drag(e.GetPosition(GetDragLayer()));
                    }
                }
                else
                {
                    Vector diff = e.GetPosition(GetDragLayer()) - this.mouseDownPosition;

                    if ((Math.Abs(diff.X) > SystemParameters.MinimumHorizontalDragDistance ||
                        Math.Abs(diff.Y) > SystemParameters.MinimumVerticalDragDistance))
                    {
                        if (Image is ImageResource)
                        {
                            // Registers this box as the drag source along with every drop target
                            // the editor reports.
                            GetDragLayer().Add(e.GetPosition(GetDragLayer()), Image as ImageResource, this, WordwallApp.TheEditor.GetImageDropTargets());

                            this.isImageDragging = true;
                        }
                    }
                }
            }
            else
            {
                this.isImageDragging = false;
            }
        }

        /// <summary>
        /// Previews an image being dragged over this box without changing Image. Null restores the
        /// display from the real Image.
        /// </summary>
        public ImageResource DragOverImage
        {
            set
            {
                if (value == null)
                {
                    OnImageChanged(Image);
                }
                else
                {
                    ImageElement.Source = value.ThumbnailBitmapSource;
                    ImageElement.Visibility = Visibility.Visible;
                    ImageBorder.Visibility = Visibility.Visible;
                    NoImageFrame.Visibility = Visibility.Hidden;
                    ImageButton.Visibility = Visibility.Visible;
                }
            }
        }

        /// <summary>
        /// Returns whether an image was present. Clearing it updates the display and emptiness
        /// through OnImageChanged.
        /// </summary>
        public bool RemoveImage()
        {
            if (Image == null)
            {
                return false;
            }
            else
            {
                Image = null;
                return true;
            }
        }

        /// <summary>
        /// Drop target entry point. The dropped image replaces any current one and is always
        /// accepted.
        /// </summary>
        public bool DropImage(ImageResource image)
        {
            Image = image;

            return true;
        }

        /// <summary>
        /// True when the mouse is within this control's bounds, edges included, measured in its own
        /// coordinates.
        /// </summary>
        public bool IsDragOver
        {
            get
            {
                System.Windows.Point position = Mouse.GetPosition(this);

                return position.X >= 0 && position.Y >= 0 && position.X <= ActualWidth && position.Y <= ActualHeight;
            }
        }

        /// <summary>
        /// Owning content box. Its selection mode and auto-strip setting are read without a null
        /// check by the menu, RetreiveText and OnTextChanged, so it must be set before they run.
        /// </summary>
        public ContentBox ParentContentBox { get; set; }

        /// <summary>
        /// Replaces the selection with the pasted text and puts the caret after it. If the whole
        /// document then exceeds MaxChars, Undo is called to roll the paste back. For example, with
        /// MaxChars 250, pasting 10 characters into 245 gives 255 and triggers Undo.
        /// </summary>
        public void PasteText(string text)
        {
            string selectedText = TextBox.Selection.Text;

            if (selectedText.Length != 0)
            {
                var selEnd = TextBox.Selection.Start;
                selEnd.DeleteTextInRun(selectedText.Length);
                TextBox.CaretPosition = selEnd;
            }

            TextBox.CaretPosition.InsertTextInRun(text);

            TextPointer updatedPosition = TextBox.CaretPosition.GetPositionAtOffset(text.Length);
            if (updatedPosition != null)
            {
                TextBox.CaretPosition = updatedPosition;
            }

            TextRange textRange = new TextRange(TextBox.Document.ContentStart, TextBox.Document.ContentEnd);
            if (textRange.Text.Length > MaxChars)
            {
                TextBox.Undo();
            }
        }

        /// <summary>
        /// Standard editing commands on the text box are forwarded to the editor and marked
        /// handled, so the RichTextBox never applies them itself. Other commands pass through.
        /// </summary>
        private void OnPreviewExecuted(object sender, ExecutedRoutedEventArgs e)
        {
            if (WordwallApp.TheEditor == null)
            {
                return;
            }

            if (e.Command == ApplicationCommands.Undo)
            {
                WordwallApp.TheEditor.OnEditUndo();
                e.Handled = true;
            }
            else if (e.Command == ApplicationCommands.Redo)
            {
                WordwallApp.TheEditor.OnEditRedo();
                e.Handled = true;
            }
            else if (e.Command == ApplicationCommands.Copy)
            {
                WordwallApp.TheEditor.OnEditCopy();
                e.Handled = true;
            }
            else if (e.Command == ApplicationCommands.Paste)
            {
                WordwallApp.TheEditor.OnEditPaste();
                e.Handled = true;
            }
            else if (e.Command == ApplicationCommands.Cut)
            {
                WordwallApp.TheEditor.OnEditCut();
                e.Handled = true;
            }
        }

        /// <summary>
        /// Allows digit keys from both rows, arrow keys, Delete, Back and Shift. The period and
        /// decimal keys are allowed only for floats. Every other key returns false and is blocked
        /// by the caller.
        /// </summary>
        private static bool IsAllowedInNumberBox(Key key, bool isFloating)
        {
            if (key >= Key.NumPad0 && key <= Key.NumPad9)
            {
                return true;
            }

            if (isFloating)
            {
                if (key == Key.OemPeriod || key == Key.Decimal)
                {
                    return true;
                }
            }

            if (key >= Key.D0 && key <= Key.D9)
            {
                return true;
            }

            if (key == Key.Left || key == Key.Right || key == Key.Down || key == Key.Up)
            {
                return true;
            }

            if (key == Key.Delete || key == Key.Back)
            {
                return true;
            }

            if (key == Key.LeftShift || key == Key.RightShift)
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Enter or Down commits the equation and asks to move focus down, and Up moves it up. The
        /// key is marked handled so the caret does not move inside the box.
        /// </summary>
        private void ProcessPreviewKeyDown_Equation(System.Windows.Input.KeyEventArgs e)
        {
            if (e.Key == Key.Return || e.Key == System.Windows.Input.Key.Down || e.Key == Key.Enter)
            {
                e.Handled = true;
                RetreiveText();

                if (FocusDown != null)
                {
                    FocusDown(this, EventArgs.Empty);
                }
            }
            else if (e.Key == System.Windows.Input.Key.Up)
            {
                e.Handled = true;
                RetreiveText();

                if (FocusUp != null)
                {
                    FocusUp(this, EventArgs.Empty);
                }
            }
        }

        /// <summary>
        /// Only exactly Ctrl matches, so Ctrl+Shift combinations skip the shortcut branch. Without
        /// Ctrl, Enter or Down and Up commit the text and raise FocusDown or FocusUp, with the key
        /// swallowed.
        /// </summary>
        private void ProcessPreviewKeyDown(System.Windows.Input.KeyEventArgs e)
        {
            if (e.KeyboardDevice.Modifiers == ModifierKeys.Control && WordwallApp.TheEditor != null)
            {
                if (e.Key == Key.Z)
                {
                    WordwallApp.TheEditor.OnEditUndo();
                    e.Handled = true;
                }
                else if (e.Key == Key.Y)
                {
                    WordwallApp.TheEditor.OnEditRedo();
                    e.Handled = true;
                }
                else if (e.Key == Key.C)
                {
                    WordwallApp.TheEditor.OnEditCopy();
                    e.Handled = true;
                }
                else if (e.Key == Key.X)
                {
                    WordwallApp.TheEditor.OnEditCut();
                    e.Handled = true;
                }
                else if (e.Key == Key.V)
                {
                    WordwallApp.TheEditor.OnEditPaste();
                    e.Handled = true;
                }
            }
            else if (e.Key == Key.Return || e.Key == Key.Down || e.Key == Key.Enter)
            {
                e.Handled = true;
                RetreiveText();

                if (FocusDown != null)
                {
                    FocusDown(this, EventArgs.Empty);
                }
            }
            else if (e.Key == Key.Up)
            {
                e.Handled = true;
                RetreiveText();

                if (FocusUp != null)
                {
                    FocusUp(this, EventArgs.Empty);
                }
            }
        }

        /// <summary>
        /// Called when Left is pressed at the editor's start. It commits the text and raises
        /// FocusLeft, swallowing the key.
        /// </summary>
        void ProcessPreviewKeyLeftDownAtStart(System.Windows.Input.KeyEventArgs e)
        {
            e.Handled = true;
            RetreiveText();

            if (FocusLeft != null)
            {
                FocusLeft(this, EventArgs.Empty);
            }
        }

        /// <summary>
        /// Called when Right is pressed at the editor's end. It commits the text and raises
        /// FocusRight, swallowing the key.
        /// </summary>
        void ProcessPreviewKeyRightDownAtEnd(System.Windows.Input.KeyEventArgs e)
        {
            e.Handled = true;
            RetreiveText();


            if (FocusRight != null)
            {
                FocusRight(this, EventArgs.Empty);
            }
        }
    }
}
