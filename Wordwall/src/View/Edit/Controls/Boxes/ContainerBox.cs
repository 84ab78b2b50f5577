/*
 * A concrete PopOutBox whose static constructor points WPF at its own default style key, so its
 * look comes from a style keyed on ContainerBox.
 */
using System.Windows;
using System.Windows.Controls;

namespace MILATOR.Wordwall.View.Edit.Controls.Boxes
{
    public class ContainerBox : PopOutBox
    {
        static ContainerBox()
        {
            DefaultStyleKeyProperty.OverrideMetadata(typeof(ContainerBox), new FrameworkPropertyMetadata(typeof(ContainerBox)));
        }

        public override void OnApplyTemplate()
        {
            base.OnApplyTemplate();
        }
    }
}
