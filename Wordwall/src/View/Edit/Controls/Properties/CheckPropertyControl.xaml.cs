/*
 * Binds one boolean game option to a check box. The constructor copies the option's label and
 * value into the control. Each user click then writes the box state back to the option, marks the
 * open document as majorly modified and raises Changed.
 */
using System;
using System.Windows;
using MILATOR.Wordwall.Application.Documents;
using MILATOR.Wordwall.Core.GameOptions;

namespace MILATOR.Wordwall.View.Edit.Controls.Properties
{
    public partial class CheckPropertyControl : PropertyControl
    {
        public override GameOption UntypedProperty
        {
            get { return Property; }
        }
        public CheckGameOption Property { get; private set; }

        public CheckPropertyControl(CheckGameOption property)
        {
            InitializeComponent();

            Property = property;
            UpdatePropertyToControl();
            CheckText.Text = property.Label;
            Value = property.Value;
            #region Event wiring
            // Wire up events      
            CheckBox.Click += (sender, e) =>
            {
                // The option is updated before Changed is raised, so listeners already see the new
                // value.
                UpdateControlToProperty();
                if (Changed != null)
                {
                    Changed(this, EventArgs.Empty);
                }
            };
            #endregion
        }
        protected override void UpdateControlToProperty()
        {
            Property.Value = Value;
            DocumentManager.TheDocument.SetMajorModification();
        }
        protected override void UpdatePropertyToControl()
        {
            Value = Property.Value;
        }

        public bool Value
        {
            // IsChecked is a nullable bool and only true counts as checked, so an indeterminate
            // (null) state reads as false.
            get { return CheckBox.IsChecked == true; }
            set { CheckBox.IsChecked = value; }
        }
    }
}
