/*
 * Toggles superscript or subscript on a RichTextBox selection by reading the selection's baseline
 * alignment and then setting alignment and font size together. Turning either effect on shrinks
 * the text to 10, and turning it off sets it to 16, whatever size it had before.
 */
namespace MILATOR.Wordwall.View.Toolbox.Document
{
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Documents;

    public static class RichTextBoxExtensions
    {
        public static void ToggleSelectionSuperscript(this RichTextBox richTextBox)
        {
            // A selection whose runs have different alignments does not yield a BaselineAlignment
            // value, so it falls to the else branch. For example, a selection that is half
            // superscript becomes fully superscript.
            object value = richTextBox.Selection.GetPropertyValue(Inline.BaselineAlignmentProperty);

            if (value is BaselineAlignment && (BaselineAlignment)value == BaselineAlignment.Top)
            {
                richTextBox.Selection.ApplyPropertyValue(Inline.BaselineAlignmentProperty, BaselineAlignment.Baseline);
                richTextBox.Selection.ApplyPropertyValue(TextElement.FontSizeProperty, 16.0);
            }
            else
            {
                richTextBox.Selection.ApplyPropertyValue(Inline.BaselineAlignmentProperty, BaselineAlignment.Top);
                richTextBox.Selection.ApplyPropertyValue(TextElement.FontSizeProperty, 10.0);
            }
        }

        public static void ToggleSelectionSubscript(this RichTextBox richTextBox)
        {
            object value = richTextBox.Selection.GetPropertyValue(Inline.BaselineAlignmentProperty);

            // Only Bottom counts as on here, so superscript text (Top) is switched straight to
            // subscript rather than back to normal.
            if (value is BaselineAlignment && (BaselineAlignment)value == BaselineAlignment.Bottom)
            {
                richTextBox.Selection.ApplyPropertyValue(Inline.BaselineAlignmentProperty, BaselineAlignment.Baseline);
                richTextBox.Selection.ApplyPropertyValue(TextElement.FontSizeProperty, 16.0);
            }
            else
            {
                richTextBox.Selection.ApplyPropertyValue(Inline.BaselineAlignmentProperty, BaselineAlignment.Bottom);
                richTextBox.Selection.ApplyPropertyValue(TextElement.FontSizeProperty, 10.0);
            }
        }
    }
}
