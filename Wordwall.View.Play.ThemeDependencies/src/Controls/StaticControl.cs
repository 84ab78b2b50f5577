/*
 * Shows a fixed graphic whose StaticEnum value is copied from StaticData at construction into a
 * dependency property, so templates can bind to it. The static constructor makes default style
 * lookup use this type, and OnApplyTemplate records when the template has been applied.
 */
using System.Windows;
using MILATOR.Wordwall.Core.ObjectDatas.Object.Entities;
using MILATOR.Wordwall.Core.ObjectDatas.Static;

namespace MILATOR.Wordwall.View.Play.Controls
{
    public class StaticControl : ObjectControl
    {
        public static readonly DependencyProperty GraphicProperty = DependencyProperty.Register("Graphic", typeof(StaticEnum), typeof(StaticControl));

        #region Private methods
        static StaticControl()
        {
            // Without this override, the control would take its template from the base type's
            // default style.
            DefaultStyleKeyProperty.OverrideMetadata(typeof(StaticControl), new FrameworkPropertyMetadata(typeof(StaticControl)));
        }

        #endregion

        public StaticControl(StaticData data)
            : base(data)
        {
            Graphic = data.Graphic;
        }

        public override void OnApplyTemplate()
        {
            base.OnApplyTemplate();

            this.IsTemplateApplied = true;
        }

        public StaticEnum Graphic
        {
            get { return (StaticEnum)GetValue(GraphicProperty); }
            set { SetValue(GraphicProperty, value); }
        }

        /// <summary>
        /// Returns the largest int value, so this control ranks above any other object that reports
        /// a lower intrinsic z-order.
        /// </summary>
        public override int IntrinsicZOrder
        {
            get
            {
                return int.MaxValue;
            }
        }
    }
}
