/*
 * Edits one question with up to six answers as a single content box: Part_Content1 holds the
 * question, and Part_Content2 to Part_Content7 hold the answers, each paired with Part_CheckBox1
 * to Part_CheckBox6. The constructor wires the seven RichSubitemBox parts so that their Modified
 * and Focussed events come out as this box's own events. Their FocusUp and FocusDown requests move
 * focus one part at a time, and leave the box only at the question or the last answer.
 * SubitemIndex records which part (0 to 6) was last used, so focus on the box returns to that
 * part. Data comes in through the Text, Image and IsChecked dependency properties, whose change
 * callbacks push values into the parts, and goes back out when RetrieveData copies the parts'
 * current state into those same properties.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System;
using System.Collections.Generic;
using MILATOR.Wordwall.Core.ContentDatas;
using MILATOR.Wordwall.Core.Renderer;
using MILATOR.Response.Wordpad.Interface.Font;

namespace MILATOR.Wordwall.View.Edit.Controls.ItemBoxes
{
    public partial class QuestionBox : ContentBox
    {
        /// <summary>
        /// Raised when the question part asks to move above this box, so the container can move
        /// focus to whatever comes before it.
        /// </summary>
        public event EventHandler FocusUp;
        /// <summary>
        /// Raised when the last answer part asks to move below this box; the other answer parts
        /// handle their own downward moves inside the box.
        /// </summary>
        public event EventHandler FocusDown;
        /// <summary>
        /// Raised with this box as sender when any of the seven parts gains focus, and also when a
        /// checkbox is toggled by a left click.
        /// </summary>
        public event EventHandler Focussed;
        /// <summary>
        /// Raised with this box as sender when any of the seven parts reports an edit, and also
        /// when a checkbox is toggled by a left click.
        /// </summary>
        public event EventHandler Modified;

        /// <summary>
        /// Backing field for SubitemIndex: 0 means the question part, and 1 to 6 mean Part_Content2
        /// to Part_Content7.
        /// </summary>
        int subitemIndex;
        public QuestionBox()
        {
            InitializeComponent();

            // The six labels take the first six characters of FontHelper.PollAlphabet, in order,
            // so PollAlphabet must hold at least six characters or this indexing throws.
            Letter1.Text = FontHelper.PollAlphabet[0].ToString();
            Letter2.Text = FontHelper.PollAlphabet[1].ToString();
            Letter3.Text = FontHelper.PollAlphabet[2].ToString();
            Letter4.Text = FontHelper.PollAlphabet[3].ToString();
            Letter5.Text = FontHelper.PollAlphabet[4].ToString();
            Letter6.Text = FontHelper.PollAlphabet[5].ToString();
            
            AllowDrop = true;

            // A new box starts with the question part as the place where focus resumes.
            SubitemIndex = 0;
            Part_Content1.ParentContentBox = this;
            Part_Content2.ParentContentBox = this;
            Part_Content3.ParentContentBox = this;
            Part_Content4.ParentContentBox = this;
            Part_Content5.ParentContentBox = this;
            Part_Content6.ParentContentBox = this;
            Part_Content7.ParentContentBox = this;
            // When the box itself gets keyboard focus, the part named by SubitemIndex is told it
            // gained focus, so returning to the box resumes in the last part used. Index 0, and
            // any value outside 1 to 6, falls to the question part.
            GotFocus += (sender, e) =>
            {
                switch (SubitemIndex)
                {
                    case 1:
                        Part_Content2.OnGotFocus();
                        break;
                    case 2:
                        Part_Content3.OnGotFocus();
                        break;
                    case 3:
                        Part_Content4.OnGotFocus();
                        break;
                    case 4:
                        Part_Content5.OnGotFocus();
                        break;
                    case 5:
                        Part_Content6.OnGotFocus();
                        break;
                    case 6:
                        Part_Content7.OnGotFocus();
                        break;
                    default:
                        Part_Content1.OnGotFocus();
                        break;
                }
            };
            // Edits to the question are re-raised with this box as sender, so listeners see one
            // source for the whole question and its answers.
            Part_Content1.Modified +=
                (sender, e) =>
                {
                    if (Modified != null)
                        Modified(this, e);
                };

            // Only the answer parts drive a checkbox, and the pairing is offset by one:
            // Part_Content2 goes with Part_CheckBox1, up to Part_Content7 with Part_CheckBox6. The
            // question part has no checkbox, so it has no EmptyChanged handler.
            Part_Content2.EmptyChanged +=
                (sender, e) =>
                {
                    OnEmptyChanged(Part_Content2, Part_CheckBox1);
                };
            Part_Content3.EmptyChanged +=
                (sender, e) =>
                {
                    OnEmptyChanged(Part_Content3, Part_CheckBox2);
                };
            Part_Content4.EmptyChanged +=
                (sender, e) =>
                {
                    OnEmptyChanged(Part_Content4, Part_CheckBox3);
                };
            Part_Content5.EmptyChanged +=
                (sender, e) =>
                {
                    OnEmptyChanged(Part_Content5, Part_CheckBox4);
                };
            Part_Content6.EmptyChanged +=
                (sender, e) =>
                {
                    OnEmptyChanged(Part_Content6, Part_CheckBox5);
                };
            Part_Content7.EmptyChanged +=
                (sender, e) =>
                {
                    OnEmptyChanged(Part_Content7, Part_CheckBox6);
                };

            // Answer edits are forwarded the same way as question edits, so a change in any of the
            // seven parts produces one Modified from this box.
            Part_Content2.Modified += (sender, e) =>
            {
                if (Modified != null)
                    Modified(this, e);
            };
            Part_Content3.Modified += (sender, e) =>
            {
                if (Modified != null)
                    Modified(this, e);
            };
            Part_Content4.Modified += (sender, e) =>
            {
                if (Modified != null)
                    Modified(this, e);
            };
            Part_Content5.Modified += (sender, e) =>
            {
                if (Modified != null)
                    Modified(this, e);
            };
            Part_Content6.Modified += (sender, e) =>
            {
                if (Modified != null)
                    Modified(this, e);
            };
            Part_Content7.Modified += (sender, e) =>
            {
                if (Modified != null)
                    Modified(this, e);
            };

            // A click on the background area always sends focus to the question part and resets
            // the resume point to 0.
            Part_BackgroundButton.Click +=
                (sender, e) =>
                {
                    Part_Content1.Focus();
                    SubitemIndex = 0;
                };

            // Each part's Focussed handler records that part's index (0 for the question, 1 to 6
            // for the answers) and then re-raises Focussed from this box. The index update sits
            // inside the subscriber check, so it happens only while something listens to Focussed.
            Part_Content1.Focussed +=
                (sender, e) =>
                {
                    if (Focussed != null)
                    {
                        SubitemIndex = 0;
                        Focussed(this, e);
                    }
                };

            Part_Content2.Focussed +=
                (sender, e) =>
                {
                    if (Focussed != null)
                    {
                        SubitemIndex = 1;
                        Focussed(this, e);
                    }
                };

            Part_Content3.Focussed +=
                (sender, e) =>
                {
                    if (Focussed != null)
                    {
                        SubitemIndex = 2;
                        Focussed(this, e);
                    }
                };

            Part_Content4.Focussed +=
                (sender, e) =>
                {
                    if (Focussed != null)
                    {
                        SubitemIndex = 3;
                        Focussed(this, e);
                    }
                };
            Part_Content5.Focussed +=
                (sender, e) =>
                {
                    if (Focussed != null)
                    {
                        SubitemIndex = 4;
                        Focussed(this, e);
                    }
                };

            Part_Content6.Focussed +=
                (sender, e) =>
                {
                    if (Focussed != null)
                    {
                        SubitemIndex = 5;
                        Focussed(this, e);
                    }
                };

            Part_Content7.Focussed +=
                (sender, e) =>
                {
                    if (Focussed != null)
                    {
                        SubitemIndex = 6;
                        Focussed(this, e);
                    }
                };

            // Downward moves step to the next part. SubitemIndex is set before Focus is called
            // because the part's GotFocus bubbles up to this box's GotFocus handler. That handler
            // calls OnGotFocus on the part that SubitemIndex names, so setting it afterwards would
            // notify the part that was just left.
            Part_Content1.FocusDown +=
                (sender, e) =>
                {
                    SubitemIndex = 1;
                    Part_Content2.Focus();
                };
            Part_Content2.FocusDown +=
                (sender, e) =>
                {
                    SubitemIndex = 2;
                    Part_Content3.Focus();
                };
            Part_Content3.FocusDown +=
                (sender, e) =>
                {
                    SubitemIndex = 3;
                    Part_Content4.Focus();
                };
            Part_Content4.FocusDown +=
                (sender, e) =>
                {
                    SubitemIndex = 4;
                    Part_Content5.Focus();
                };
            Part_Content5.FocusDown +=
                (sender, e) =>
                {
                    SubitemIndex = 5;
                    Part_Content6.Focus();
                };
            Part_Content6.FocusDown +=
                (sender, e) =>
                {
                    SubitemIndex = 6;
                    Part_Content7.Focus();
                };

            // A downward move from the last answer leaves the box through FocusDown and leaves
            // SubitemIndex at 6.
            Part_Content7.FocusDown +=
                (sender, e) =>
                {
                    FocusDown(this, e);
                };

            // An upward move from the question leaves the box through FocusUp instead of stepping
            // to another part.
            Part_Content1.FocusUp +=
                (sender, e) =>
                {
                    FocusUp(this, e);
                };
            // Upward moves mirror the downward ones: each answer steps back one index, setting the
            // index before Focus for the same GotFocus reason. For example, moving up from
            // Part_Content3 sets 1 and focuses Part_Content2.
            Part_Content2.FocusUp +=
                (sender, e) =>
                {
                    SubitemIndex = 0;
                    Part_Content1.Focus();
                };
            Part_Content3.FocusUp +=
                (sender, e) =>
                {
                    SubitemIndex = 1;
                    Part_Content2.Focus();
                };
            Part_Content4.FocusUp +=
                (sender, e) =>
                {
                    SubitemIndex = 2;
                    Part_Content3.Focus();
                };
            Part_Content5.FocusUp +=
                (sender, e) =>
                {
                    SubitemIndex = 3;
                    Part_Content4.Focus();
                };
            Part_Content6.FocusUp +=
                (sender, e) =>
                {
                    SubitemIndex = 4;
                    Part_Content5.Focus();
                };
            Part_Content7.FocusUp +=
                (sender, e) =>
                {
                    SubitemIndex = 5;
                    Part_Content6.Focus();
                };

            // Mouse input is taken in the tunnelling preview phase, so this box sees a click
            // before its parts and checkboxes do. Only OnMouseLeftDown is overridden in this
            // class.
            PreviewMouseLeftButtonDown += (sender, e) => OnMouseLeftDown(e);
            PreviewMouseLeftButtonUp += (sender, e) => OnMouseLeftUp(e);
            PreviewMouseMove += (sender, e) => OnMouseMove(e);
            PreviewMouseRightButtonDown += (sender, e) => OnMouseRightDown(e);
            PreviewMouseRightButtonUp += (sender, e) => OnMouseRightUp(e);
        }

        /// <summary>
        /// Reports one renderer when all seven parts agree, and -1 cast to RendererEnum when any
        /// part differs. For example, a question on one renderer with a single answer on another
        /// gives -1. Comparing every part with Part_Content1 is enough, because equality with the
        /// first part means all of them are equal.
        /// </summary>
        public override RendererEnum Renderer
        {
            get
            {
                if (Part_Content1.Renderer != Part_Content2.Renderer ||
                    Part_Content1.Renderer != Part_Content3.Renderer ||
                    Part_Content1.Renderer != Part_Content4.Renderer ||
                    Part_Content1.Renderer != Part_Content5.Renderer ||
                    Part_Content1.Renderer != Part_Content6.Renderer ||
                    Part_Content1.Renderer != Part_Content7.Renderer)
                    return (RendererEnum)(-1);
                else
                    return Part_Content1.Renderer;
            }
            // Writes the same value into all seven parts, so the getter reports that value
            // afterwards rather than -1.
            set
            {
                Part_Content1.Renderer = value;
                Part_Content2.Renderer = value;
                Part_Content3.Renderer = value;
                Part_Content4.Renderer = value;
                Part_Content5.Renderer = value;
                Part_Content6.Renderer = value;
                Part_Content7.Renderer = value;
            }
        }

        /// <summary>
        /// Builds a new list on each call, in part order: the question first, then the six answers.
        /// Callers can change the list without affecting the box.
        /// </summary>
        public override List<IImageDropTarget> GetImageDropTargets()
        {
            return new List<IImageDropTarget>
			{
				Part_Content1,
				Part_Content2,
				Part_Content3,
				Part_Content4,
				Part_Content5,
				Part_Content6,
				Part_Content7,
			};
        }

        /// <summary>
        /// An empty answer cannot be marked: its checkbox is disabled and cleared. Clearing the
        /// control does not touch the matching IsCheckedN property, which catches up only when
        /// RetrieveData reads the checkbox back. When the answer gets content again, the checkbox
        /// is only re-enabled and stays unchecked.
        /// </summary>
        void OnEmptyChanged(RichSubitemBox box, CheckBox check)
        {
            if (box.IsEmpty)
            {
                check.IsEnabled = false;
                check.IsChecked = false;
            }
            else
            {
                check.IsEnabled = true;
            }
        }

        /// <summary>
        /// True when the pointer is over any of the seven parts. The checkboxes, letter labels and
        /// background button are not counted.
        /// </summary>
        protected override bool IsContentMouseOver
        {
            get
            {
                return Part_Content1.IsMouseOver ||
                    Part_Content2.IsMouseOver ||
                    Part_Content3.IsMouseOver ||
                    Part_Content4.IsMouseOver ||
                    Part_Content5.IsMouseOver ||
                    Part_Content6.IsMouseOver ||
                    Part_Content7.IsMouseOver;
            }
        }

        /// <summary>
        /// Maps a point in this box to a part by treating the box as four rows of equal height. Row
        /// 0 spans the full width and holds the question. Rows 1 to 3 are split at half the width:
        /// the left half holds answers 1 to 3 and the right half answers 4 to 6.
        /// </summary>
        protected override RichSubitemBox GetContentPart(Point position)
        {
            // Example: with ActualHeight 200, Y = 120 gives 4 * 120 / 200 = 2.4, so i = 2. With
            // ActualWidth 300, X = 100 is below 150, so left is true and Part_Content3 is
            // returned; X = 200 would return Part_Content6.
            int i = (int)(4 * position.Y / ActualHeight);
            bool left = position.X < ActualWidth / 2;
            // Clamping keeps points outside the box in range. Y = -5 gives i = 0, and Y =
            // ActualHeight gives exactly 4, which becomes row 3.
            if (i < 0)
                i = 0;
            if (i > 3)
                i = 3;
            // The question row ignores X, so any point in the top quarter resolves to
            // Part_Content1.
            if (i == 0)
                return Part_Content1;
            // Left-column rows 1, 2 and 3 map to Part_Content2, 3 and 4.
            if (left)
            {
                if (i == 1)
                    return Part_Content2;
                else if (i == 2)
                    return Part_Content3;
                else if (i == 3)
                    return Part_Content4;
            }
            else
            {
                // Right-column rows 1, 2 and 3 map to Part_Content5, 6 and 7.
                if (i == 1)
                    return Part_Content5;
                else if (i == 2)
                    return Part_Content6;
                else if (i == 3)
                    return Part_Content7;
            }
            // After clamping, every value of i from 0 to 3 returns above, so this line marks a
            // case the clamping rules out.
            throw new InvalidOperationException();
        }

        /// <summary>
        /// Public so the container can set where focus resumes. The value is not range-checked, and
        /// any value outside 1 to 6 makes GotFocus fall back to the question.
        /// </summary>
        public int SubitemIndex
        {
            get { return subitemIndex; }
            set { subitemIndex = value; }
        }

        /// <summary>
        /// Turns a left press over a checkbox into a toggle of the matching IsCheckedN property; a
        /// press anywhere else goes to the base class.
        /// </summary>
        protected override void OnMouseLeftDown(MouseButtonEventArgs e)
        {
            // Looks up the checkboxes by name, Part_CheckBox1 to Part_CheckBox6, and stops at the
            // first name that does not resolve.
            for (int i = 1; i <= 6; i++)
            {
                CheckBox check = FindName("Part_CheckBox" + i) as CheckBox;
                if (check == null)
                    break;
                // The toggle reads the dependency property, not the checkbox, and its change
                // callback pushes the new state into the control. The property and the control can
                // differ after OnEmptyChanged clears a checkbox, so the new state follows the
                // property.
                if (check.IsMouseOver)
                {
                    switch (i)
                    {
                        case 1:
                            IsChecked1 = !IsChecked1;
                            break;
                        case 2:
                            IsChecked2 = !IsChecked2;
                            break;
                        case 3:
                            IsChecked3 = !IsChecked3;
                            break;
                        case 4:
                            IsChecked4 = !IsChecked4;
                            break;
                        case 5:
                            IsChecked5 = !IsChecked5;
                            break;
                        case 6:
                            IsChecked6 = !IsChecked6;
                            break;
                    }
                    // Raises both Modified and Focussed, so the container treats the click like an
                    // edit in this box. SubitemIndex is left unchanged.
                    if (Modified != null)
                        Modified(this, e);
                    if (Focussed != null)
                        Focussed(this, e);
                    // Marking the preview event handled and returning early means the press is not
                    // passed to the base OnMouseLeftDown.
                    e.Handled = true;
                    return;
                }
            }

            // Presses that are not over any checkbox fall through to the base class's left-press
            // handling.
            base.OnMouseLeftDown(e);
        }

        /// <summary>
        /// True only when all seven parts are empty. A question with text but no answers is not
        /// empty, and checkbox states are ignored.
        /// </summary>
        public override bool IsEmpty
        {
            get
            {
                return Part_Content1.IsEmpty &&
                    Part_Content2.IsEmpty &&
                    Part_Content3.IsEmpty &&
                    Part_Content4.IsEmpty &&
                    Part_Content5.IsEmpty &&
                    Part_Content6.IsEmpty &&
                    Part_Content7.IsEmpty;
            }
        }

        /// <summary>
        /// Copies the current part contents and checkbox states into the dependency properties, so
        /// the values can be read from Text, Image and IsChecked after editing.
        /// </summary>
        public override void RetrieveData()
        {
            // Each part refreshes its own Text and Image first. The reads below depend on that
            // refresh, or they would return the part's earlier values.
            Part_Content1.RetreiveText();
            Part_Content2.RetreiveText();
            Part_Content3.RetreiveText();
            Part_Content4.RetreiveText();
            Part_Content5.RetreiveText();
            Part_Content6.RetreiveText();
            Part_Content7.RetreiveText();
            // Setting Text fires OnTextChanged, which writes the value back into Part_Content1.
            // Because the value was just read from that part, the write-back carries the same
            // text.
            Text = Part_Content1.Text;
            // The image is kept only when the text's renderer type is not Tally. For Tally text
            // the property becomes null, and its change callback also clears the part's image.
            Image = RendererHelper.GetRendererType(Text) != RendererEnum.Tally ? Part_Content1.Image : null;
            Text1 = Part_Content2.Text;
            Image1 = RendererHelper.GetRendererType(Text1) != RendererEnum.Tally ? Part_Content2.Image : null;
            Text2 = Part_Content3.Text;
            Image2 = RendererHelper.GetRendererType(Text2) != RendererEnum.Tally ? Part_Content3.Image : null;
            Text3 = Part_Content4.Text;
            Image3 = RendererHelper.GetRendererType(Text3) != RendererEnum.Tally ? Part_Content4.Image : null;
            Text4 = Part_Content5.Text;
            Image4 = RendererHelper.GetRendererType(Text4) != RendererEnum.Tally ? Part_Content5.Image : null;
            Text5 = Part_Content6.Text;
            Image5 = RendererHelper.GetRendererType(Text5) != RendererEnum.Tally ? Part_Content6.Image : null;
            Text6 = Part_Content7.Text;
            Image6 = RendererHelper.GetRendererType(Text6) != RendererEnum.Tally ? Part_Content7.Image : null;
            // CheckBox.IsChecked is a nullable bool, so comparing with true turns both null and
            // false into false.
            IsChecked1 = Part_CheckBox1.IsChecked == true;
            IsChecked2 = Part_CheckBox2.IsChecked == true;
            IsChecked3 = Part_CheckBox3.IsChecked == true;
            IsChecked4 = Part_CheckBox4.IsChecked == true;
            IsChecked5 = Part_CheckBox5.IsChecked == true;
            IsChecked6 = Part_CheckBox6.IsChecked == true;
        }

        /// <summary>
        /// Sets one answer's text by zero-based index. Indexes 0 to 5 set Text1 to Text6, which the
        /// change callbacks push into Part_Content2 to Part_Content7; any other index is ignored.
        /// For example, SetAnswer(2, "x") sets Text3, which lands in Part_Content4.
        /// </summary>
        public void SetAnswer(int answerIndex, string text)
        {
            switch (answerIndex)
            {
                case 0:
                    Text1 = text;
                    break;
                case 1:
                    Text2 = text;
                    break;
                case 2:
                    Text3 = text;
                    break;
                case 3:
                    Text4 = text;
                    break;
                case 4:
                    Text5 = text;
                    break;
                case 5:
                    Text6 = text;
                    break;
            }
        }

        #region Text Dependency Property

        /// <summary>
        /// Question text, empty by default. The change callback pushes it into Part_Content1, and
        /// WPF calls the callback only when the value actually changes, so setting the same string
        /// again does not rewrite the part.
        /// </summary>
        public static readonly DependencyProperty TextProperty = DependencyProperty.Register(
            "Text",
            typeof(string),
            typeof(QuestionBox),
            new FrameworkPropertyMetadata(
                string.Empty,
                OnTextChanged));

        public string Text
        {
            get { return (string)GetValue(TextProperty); }
            set { SetValue(TextProperty, value); }
        }

        /// <summary>
        /// Instance side of the callback; it is the only place this property reaches the question
        /// part.
        /// </summary>
        void OnTextChanged(string newValue)
        {
            Part_Content1.Text = newValue;
        }

        /// <summary>
        /// WPF calls this static callback with the changed object. The cast holds because the
        /// property is registered on QuestionBox.
        /// </summary>
        static void OnTextChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            ((QuestionBox)d).OnTextChanged((string)e.NewValue);
        }

        #endregion

        #region Image Dependency Property

        /// <summary>
        /// Question image, null by default, pushed into Part_Content1. RetrieveData sets it to null
        /// when the question text uses the Tally renderer.
        /// </summary>
        public static readonly DependencyProperty ImageProperty = DependencyProperty.Register(
            "Image",
            typeof(IImageResource),
            typeof(QuestionBox),
            new FrameworkPropertyMetadata(
                null,
                OnImageChanged));

        public IImageResource Image
        {
            get { return (IImageResource)GetValue(ImageProperty); }
            set { SetValue(ImageProperty, value); }
        }

        /// <summary>
        /// Passing null clears the image shown in the question part.
        /// </summary>
        void OnImageChanged(IImageResource newValue)
        {
            Part_Content1.Image = newValue;
        }

        static void OnImageChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            ((QuestionBox)d).OnImageChanged((IImageResource)e.NewValue);
        }

        #endregion

        #region Text1 Dependency Property

        /// <summary>
        /// First answer's text, shown in Part_Content2, which GetContentPart places in the left
        /// column, row 1. Its checkbox is Part_CheckBox1.
        /// </summary>
        public static readonly DependencyProperty Text1Property = DependencyProperty.Register(
            "Text1",
            typeof(string),
            typeof(QuestionBox),
            new FrameworkPropertyMetadata(
                string.Empty,
                OnText1Changed));

        public string Text1
        {
            get { return (string)GetValue(Text1Property); }
            set { SetValue(Text1Property, value); }
        }

        /// <summary>
        /// Writing here can raise the part's EmptyChanged, which then enables or disables
        /// Part_CheckBox1.
        /// </summary>
        void OnText1Changed(string newValue)
        {
            Part_Content2.Text = newValue;
        }

        static void OnText1Changed(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            ((QuestionBox)d).OnText1Changed((string)e.NewValue);
        }

        #endregion

        #region Image1 Dependency Property

        /// <summary>
        /// Image for the first answer, pushed into Part_Content2. RetrieveData sets it to null when
        /// Text1 uses the Tally renderer.
        /// </summary>
        public static readonly DependencyProperty Image1Property = DependencyProperty.Register(
            "Image1",
            typeof(IImageResource),
            typeof(QuestionBox),
            new FrameworkPropertyMetadata(
                null,
                OnImage1Changed));

        public IImageResource Image1
        {
            get { return (IImageResource)GetValue(Image1Property); }
            set { SetValue(Image1Property, value); }
        }

        void OnImage1Changed(IImageResource newValue)
        {
            Part_Content2.Image = newValue;
        }

        static void OnImage1Changed(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            ((QuestionBox)d).OnImage1Changed((IImageResource)e.NewValue);
        }

        #endregion

        #region Text2 Dependency Property

        /// <summary>
        /// Second answer's text, shown in Part_Content3 (left column, row 2), paired with
        /// Part_CheckBox2.
        /// </summary>
        public static readonly DependencyProperty Text2Property = DependencyProperty.Register(
            "Text2",
            typeof(string),
            typeof(QuestionBox),
            new FrameworkPropertyMetadata(
                string.Empty,
                OnText2Changed));

        public string Text2
        {
            get { return (string)GetValue(Text2Property); }
            set { SetValue(Text2Property, value); }
        }

        /// <summary>
        /// A change here can raise the part's EmptyChanged, which then updates Part_CheckBox2's
        /// enabled state.
        /// </summary>
        void OnText2Changed(string newValue)
        {
            Part_Content3.Text = newValue;
        }

        static void OnText2Changed(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            ((QuestionBox)d).OnText2Changed((string)e.NewValue);
        }

        #endregion

        #region Image2 Dependency Property

        /// <summary>
        /// Image for the second answer, pushed into Part_Content3. It is nulled by RetrieveData for
        /// Tally text.
        /// </summary>
        public static readonly DependencyProperty Image2Property = DependencyProperty.Register(
            "Image2",
            typeof(IImageResource),
            typeof(QuestionBox),
            new FrameworkPropertyMetadata(
                null,
                OnImage2Changed));

        public IImageResource Image2
        {
            get { return (IImageResource)GetValue(Image2Property); }
            set { SetValue(Image2Property, value); }
        }

        void OnImage2Changed(IImageResource newValue)
        {
            Part_Content3.Image = newValue;
        }

        static void OnImage2Changed(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            ((QuestionBox)d).OnImage2Changed((IImageResource)e.NewValue);
        }

        #endregion

        #region Text3 Dependency Property

        /// <summary>
        /// Third answer's text, shown in Part_Content4 (left column, row 3), paired with
        /// Part_CheckBox3.
        /// </summary>
        public static readonly DependencyProperty Text3Property = DependencyProperty.Register(
            "Text3",
            typeof(string),
            typeof(QuestionBox),
            new FrameworkPropertyMetadata(
                string.Empty,
                OnText3Changed));

        public string Text3
        {
            get { return (string)GetValue(Text3Property); }
            set { SetValue(Text3Property, value); }
        }

        /// <summary>
        /// Pushes the text into the part; the part's EmptyChanged then keeps Part_CheckBox3's
        /// enabled state in step.
        /// </summary>
        void OnText3Changed(string newValue)
        {
            Part_Content4.Text = newValue;
        }

        static void OnText3Changed(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            ((QuestionBox)d).OnText3Changed((string)e.NewValue);
        }

        #endregion

        #region Image3 Dependency Property

        /// <summary>
        /// Image for the third answer, pushed into Part_Content4. It is nulled by RetrieveData for
        /// Tally text.
        /// </summary>
        public static readonly DependencyProperty Image3Property = DependencyProperty.Register(
            "Image3",
            typeof(IImageResource),
            typeof(QuestionBox),
            new FrameworkPropertyMetadata(
                null,
                OnImage3Changed));

        public IImageResource Image3
        {
            get { return (IImageResource)GetValue(Image3Property); }
            set { SetValue(Image3Property, value); }
        }

        void OnImage3Changed(IImageResource newValue)
        {
            Part_Content4.Image = newValue;
        }

        static void OnImage3Changed(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            ((QuestionBox)d).OnImage3Changed((IImageResource)e.NewValue);
        }

        #endregion

        #region Text4 Dependency Property

        /// <summary>
        /// Fourth answer's text, shown in Part_Content5, the first right-hand row in
        /// GetContentPart, paired with Part_CheckBox4.
        /// </summary>
        public static readonly DependencyProperty Text4Property = DependencyProperty.Register(
            "Text4",
            typeof(string),
            typeof(QuestionBox),
            new FrameworkPropertyMetadata(
                string.Empty,
                OnText4Changed));

        public string Text4
        {
            get { return (string)GetValue(Text4Property); }
            set { SetValue(Text4Property, value); }
        }

        /// <summary>
        /// Pushes the text into the part; the part's EmptyChanged then keeps Part_CheckBox4's
        /// enabled state in step.
        /// </summary>
        void OnText4Changed(string newValue)
        {
            Part_Content5.Text = newValue;
        }

        static void OnText4Changed(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            ((QuestionBox)d).OnText4Changed((string)e.NewValue);
        }

        #endregion

        #region Image4 Dependency Property

        /// <summary>
        /// Image for the fourth answer, pushed into Part_Content5. It is nulled by RetrieveData for
        /// Tally text.
        /// </summary>
        public static readonly DependencyProperty Image4Property = DependencyProperty.Register(
            "Image4",
            typeof(IImageResource),
            typeof(QuestionBox),
            new FrameworkPropertyMetadata(
                null,
                OnImage4Changed));

        public IImageResource Image4
        {
            get { return (IImageResource)GetValue(Image4Property); }
            set { SetValue(Image4Property, value); }
        }

        void OnImage4Changed(IImageResource newValue)
        {
            Part_Content5.Image = newValue;
        }

        static void OnImage4Changed(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            ((QuestionBox)d).OnImage4Changed((IImageResource)e.NewValue);
        }

        #endregion

        #region Text5 Dependency Property

        /// <summary>
        /// Fifth answer's text, shown in Part_Content6 (right column, row 2), paired with
        /// Part_CheckBox5.
        /// </summary>
        public static readonly DependencyProperty Text5Property = DependencyProperty.Register(
            "Text5",
            typeof(string),
            typeof(QuestionBox),
            new FrameworkPropertyMetadata(
                string.Empty,
                OnText5Changed));

        public string Text5
        {
            get { return (string)GetValue(Text5Property); }
            set { SetValue(Text5Property, value); }
        }

        /// <summary>
        /// Pushes the text into the part; the part's EmptyChanged then keeps Part_CheckBox5's
        /// enabled state in step.
        /// </summary>
        void OnText5Changed(string newValue)
        {
            Part_Content6.Text = newValue;
        }

        static void OnText5Changed(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            ((QuestionBox)d).OnText5Changed((string)e.NewValue);
        }

        #endregion

        #region Image5 Dependency Property

        /// <summary>
        /// Image for the fifth answer, pushed into Part_Content6. It is nulled by RetrieveData for
        /// Tally text.
        /// </summary>
        public static readonly DependencyProperty Image5Property = DependencyProperty.Register(
            "Image5",
            typeof(IImageResource),
            typeof(QuestionBox),
            new FrameworkPropertyMetadata(
                null,
                OnImage5Changed));

        public IImageResource Image5
        {
            get { return (IImageResource)GetValue(Image5Property); }
            set { SetValue(Image5Property, value); }
        }

        void OnImage5Changed(IImageResource newValue)
        {
            Part_Content6.Image = newValue;
        }

        static void OnImage5Changed(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            ((QuestionBox)d).OnImage5Changed((IImageResource)e.NewValue);
        }

        #endregion

        #region Text6 Dependency Property

        /// <summary>
        /// Sixth and last answer's text, shown in Part_Content7 (right column, row 3), paired with
        /// Part_CheckBox6. Its part is the one whose downward move leaves the box.
        /// </summary>
        public static readonly DependencyProperty Text6Property = DependencyProperty.Register(
            "Text6",
            typeof(string),
            typeof(QuestionBox),
            new FrameworkPropertyMetadata(
                string.Empty,
                OnText6Changed));

        public string Text6
        {
            get { return (string)GetValue(Text6Property); }
            set { SetValue(Text6Property, value); }
        }

        /// <summary>
        /// Pushes the text into the part; the part's EmptyChanged then keeps Part_CheckBox6's
        /// enabled state in step.
        /// </summary>
        void OnText6Changed(string newValue)
        {
            Part_Content7.Text = newValue;
        }

        static void OnText6Changed(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            ((QuestionBox)d).OnText6Changed((string)e.NewValue);
        }

        #endregion

        #region Image6 Dependency Property

        /// <summary>
        /// Image for the sixth answer, pushed into Part_Content7. It is nulled by RetrieveData for
        /// Tally text.
        /// </summary>
        public static readonly DependencyProperty Image6Property = DependencyProperty.Register(
            "Image6",
            typeof(IImageResource),
            typeof(QuestionBox),
            new FrameworkPropertyMetadata(
                null,
                OnImage6Changed));

        public IImageResource Image6
        {
            get { return (IImageResource)GetValue(Image6Property); }
            set { SetValue(Image6Property, value); }
        }

        void OnImage6Changed(IImageResource newValue)
        {
            Part_Content7.Image = newValue;
        }

        static void OnImage6Changed(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            ((QuestionBox)d).OnImage6Changed((IImageResource)e.NewValue);
        }

        #endregion

        #region IsChecked1 Dependency Property

        /// <summary>
        /// Mark on the first answer, false by default. It is shown by Part_CheckBox1, toggled by
        /// OnMouseLeftDown and refreshed from the control by RetrieveData.
        /// </summary>
        public static readonly DependencyProperty IsChecked1Property = DependencyProperty.Register(
            "IsChecked1",
            typeof(bool),
            typeof(QuestionBox),
            new FrameworkPropertyMetadata(
                false,
                OnIsChecked1Changed));

        public bool IsChecked1
        {
            get { return (bool)GetValue(IsChecked1Property); }
            set { SetValue(IsChecked1Property, value); }
        }

        /// <summary>
        /// Pushes the value into the control. Because the callback runs only on a real change,
        /// setting the value it already holds does not re-check a box that OnEmptyChanged cleared.
        /// </summary>
        void OnIsChecked1Changed(bool newValue)
        {
            Part_CheckBox1.IsChecked = newValue;
        }

        static void OnIsChecked1Changed(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            ((QuestionBox)d).OnIsChecked1Changed((bool)e.NewValue);
        }

        #endregion

        #region IsChecked2 Dependency Property

        /// <summary>
        /// Mark on the second answer, shown by Part_CheckBox2, which is paired with Part_Content3.
        /// </summary>
        public static readonly DependencyProperty IsChecked2Property = DependencyProperty.Register(
            "IsChecked2",
            typeof(bool),
            typeof(QuestionBox),
            new FrameworkPropertyMetadata(
                false,
                OnIsChecked2Changed));

        public bool IsChecked2
        {
            get { return (bool)GetValue(IsChecked2Property); }
            set { SetValue(IsChecked2Property, value); }
        }

        /// <summary>
        /// Only path from this property to the control; the control's own clicks are intercepted by
        /// OnMouseLeftDown.
        /// </summary>
        void OnIsChecked2Changed(bool newValue)
        {
            Part_CheckBox2.IsChecked = newValue;
        }

        static void OnIsChecked2Changed(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            ((QuestionBox)d).OnIsChecked2Changed((bool)e.NewValue);
        }

        #endregion

        #region IsChecked3 Dependency Property

        /// <summary>
        /// Mark on the third answer, shown by Part_CheckBox3, which is paired with Part_Content4.
        /// </summary>
        public static readonly DependencyProperty IsChecked3Property = DependencyProperty.Register(
            "IsChecked3",
            typeof(bool),
            typeof(QuestionBox),
            new FrameworkPropertyMetadata(
                false,
                OnIsChecked3Changed));

        public bool IsChecked3
        {
            get { return (bool)GetValue(IsChecked3Property); }
            set { SetValue(IsChecked3Property, value); }
        }

        /// <summary>
        /// Pushes the value into the control only when the property changes.
        /// </summary>
        void OnIsChecked3Changed(bool newValue)
        {
            Part_CheckBox3.IsChecked = newValue;
        }

        static void OnIsChecked3Changed(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            ((QuestionBox)d).OnIsChecked3Changed((bool)e.NewValue);
        }

        #endregion

        #region IsChecked4 Dependency Property

        /// <summary>
        /// Mark on the fourth answer, shown by Part_CheckBox4, which is paired with Part_Content5.
        /// </summary>
        public static readonly DependencyProperty IsChecked4Property = DependencyProperty.Register(
            "IsChecked4",
            typeof(bool),
            typeof(QuestionBox),
            new FrameworkPropertyMetadata(
                false,
                OnIsChecked4Changed));

        public bool IsChecked4
        {
            get { return (bool)GetValue(IsChecked4Property); }
            set { SetValue(IsChecked4Property, value); }
        }

        /// <summary>
        /// Pushes the value into the control only when the property changes.
        /// </summary>
        void OnIsChecked4Changed(bool newValue)
        {
            Part_CheckBox4.IsChecked = newValue;
        }

        static void OnIsChecked4Changed(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            ((QuestionBox)d).OnIsChecked4Changed((bool)e.NewValue);
        }

        #endregion

        #region IsChecked5 Dependency Property

        /// <summary>
        /// Mark on the fifth answer, shown by Part_CheckBox5, which is paired with Part_Content6.
        /// </summary>
        public static readonly DependencyProperty IsChecked5Property = DependencyProperty.Register(
            "IsChecked5",
            typeof(bool),
            typeof(QuestionBox),
            new FrameworkPropertyMetadata(
                false,
                OnIsChecked5Changed));

        public bool IsChecked5
        {
            get { return (bool)GetValue(IsChecked5Property); }
            set { SetValue(IsChecked5Property, value); }
        }

        /// <summary>
        /// Pushes the value into the control only when the property changes.
        /// </summary>
        void OnIsChecked5Changed(bool newValue)
        {
            Part_CheckBox5.IsChecked = newValue;
        }

        static void OnIsChecked5Changed(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            ((QuestionBox)d).OnIsChecked5Changed((bool)e.NewValue);
        }

        #endregion

        #region IsChecked6 Dependency Property

        /// <summary>
        /// Mark on the sixth answer, shown by Part_CheckBox6, which is paired with Part_Content7.
        /// </summary>
        public static readonly DependencyProperty IsChecked6Property = DependencyProperty.Register(
            "IsChecked6",
            typeof(bool),
            typeof(QuestionBox),
            new FrameworkPropertyMetadata(
                false,
                OnIsChecked6Changed));

        public bool IsChecked6
        {
            get { return (bool)GetValue(IsChecked6Property); }
            set { SetValue(IsChecked6Property, value); }
        }

        /// <summary>
        /// Pushes the value into the control only when the property changes; RetrieveData reads the
        /// control back into this property.
        /// </summary>
        void OnIsChecked6Changed(bool newValue)
        {
            Part_CheckBox6.IsChecked = newValue;
        }

        static void OnIsChecked6Changed(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            ((QuestionBox)d).OnIsChecked6Changed((bool)e.NewValue);
        }

        #endregion
    }
}
