/*
 * Abstract base for user controls that edit one GameOption, with a Changed handler and abstract
 * syncing from control to option and from option to control.
 */
using System.Windows.Controls;
using MILATOR.Wordwall.Core.GameOptions;
using System;

namespace MILATOR.Wordwall.View.Edit.Controls.Properties
{
    public abstract class PropertyControl : UserControl
    {
        public EventHandler Changed;

        protected abstract void UpdateControlToProperty();

        protected abstract void UpdatePropertyToControl();

        public abstract GameOption UntypedProperty { get; }

        public virtual bool IsTimeOption
        {
            get { return false; }
        }
    }
}
