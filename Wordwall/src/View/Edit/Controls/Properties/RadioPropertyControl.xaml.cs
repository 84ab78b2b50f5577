/*
 * Edits a two-choice RadioGameOption with a pair of check boxes that act as radio buttons,
 * labelled from the option's first two labels. An option Value of 0 selects the first box and 1
 * selects the second. A click on either box forces the pair into one state, writes Value back to
 * the option, marks the document as majorly modified and raises Changed.
 */
using System;
using System.Windows;
using System.Windows.Controls;

using MILATOR.Wordwall.Core.GameOptions;
using MILATOR.Wordwall.Application.Documents;

namespace MILATOR.Wordwall.View.Edit.Controls.Properties
{
    /// <summary>
    /// Interaction logic for RadioPropertyControl.xaml
    /// </summary>
    public partial class RadioPropertyControl : PropertyControl
    {
        // ------------- Construction ---------------

        public RadioGameOption Property { get; private set; }
        public override GameOption UntypedProperty { get { return Property; } }

        public RadioPropertyControl(RadioGameOption property)
        {
            InitializeComponent();
            Property = property;
            UpdatePropertyToControl();

            // Labels must hold at least two entries, or indexing throws here.
            CheckText1.Text = property.Labels[0];
            CheckText2.Text = property.Labels[1];
            Value = property.Value;

            CheckBox1.Click += (sender, e) =>
            {
                // A click toggles the box it hits, so both states are set explicitly. Clicking an
                // already checked box therefore keeps it checked instead of clearing it.
                CheckBox1.IsChecked = true;
                CheckBox2.IsChecked = false;
                UpdateControlToProperty();
                if (Changed != null)
                    Changed(this, EventArgs.Empty);
            };

            CheckBox2.Click += (sender, e) =>
            {
                CheckBox1.IsChecked = false;
                CheckBox2.IsChecked = true;
                UpdateControlToProperty();
                if (Changed != null)
                    Changed(this, EventArgs.Empty);
            };
        }

        // ------------------- Control Event Handlers -------------------

        protected override void UpdateControlToProperty()
        {
            Property.Value = Value;
            DocumentManager.TheDocument.SetMajorModification();
        }

        protected override void UpdatePropertyToControl()
        {
            Value = Property.Value;
        }

        // --------------------- Utilities ---------------------

        public int Value
        {
            // Only CheckBox1 is read: a set value of 0 checks box 1 and 1 checks box 2. Any other
            // value, say 2, clears both boxes and then reads back as 1.
            get { return (CheckBox1.IsChecked == true) ? 0 : 1; }
            set { CheckBox1.IsChecked = (value == 0); CheckBox2.IsChecked = (value == 1); }
        }
    }
}
