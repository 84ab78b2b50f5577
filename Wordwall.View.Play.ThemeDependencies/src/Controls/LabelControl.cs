using System.Windows;
using MILATOR.Wordwall.Core.ObjectDatas.Label;
using MILATOR.Wordwall.View.Toolbox.UI;

namespace MILATOR.Wordwall.View.Play.Controls
{
    /// <summary>
    /// A text label of a game (titles, headings, questions). Its template shows TextContent through
    /// a DisplayText, aligned by Alignment, turned a quarter left when IsVertical.
    /// </summary>
    public class LabelControl : ObjectControl
    {
        /// <summary>
        /// The largest font size a label takes unless UnlimitedFontSize is set.
        /// </summary>
        private const double LimitedFontSize = 48;

        public LabelControl(LabelData data)
            : base(data)
        {
            TextContent = data.Text;
        }

        public static readonly DependencyProperty TextContentProperty =
            DependencyProperty.Register("TextContent", typeof(string), typeof(LabelControl));

        public string TextContent
        {
            get { return (string)GetValue(TextContentProperty); }
            set { SetValue(TextContentProperty, value); }
        }

        public static readonly DependencyProperty AlignmentProperty =
            DependencyProperty.Register("Alignment", typeof(TextAlignment), typeof(LabelControl), new PropertyMetadata(TextAlignment.Center));

        public TextAlignment Alignment
        {
            get { return (TextAlignment)GetValue(AlignmentProperty); }
            set { SetValue(AlignmentProperty, value); }
        }

        public static readonly DependencyProperty IsVerticalProperty =
            DependencyProperty.Register("IsVertical", typeof(bool), typeof(LabelControl));

        public bool IsVertical
        {
            get { return (bool)GetValue(IsVerticalProperty); }
            set { SetValue(IsVerticalProperty, value); }
        }

        public static readonly DependencyProperty MaxTextSizeProperty =
            DependencyProperty.Register("MaxTextSize", typeof(double), typeof(LabelControl), new PropertyMetadata(LimitedFontSize));

        /// <summary>
        /// The largest font size the template's DisplayText may take.
        /// </summary>
        public double MaxTextSize
        {
            get { return (double)GetValue(MaxTextSizeProperty); }
            set { SetValue(MaxTextSizeProperty, value); }
        }

        /// <summary>
        /// Lets the text grow to fill the label, not just to the usual limit.
        /// </summary>
        public bool UnlimitedFontSize
        {
            get { return MaxTextSize > LimitedFontSize; }
            set { MaxTextSize = value ? 1000 : LimitedFontSize; }
        }

        /// <summary>
        /// Lays out and draws TextContent anew, after it changed.
        /// </summary>
        public void ResetText()
        {
            foreach (DisplayText text in this.FindAllChildren<DisplayText>())
            {
                text.ResetRenderer();
            }
        }
    }
}
