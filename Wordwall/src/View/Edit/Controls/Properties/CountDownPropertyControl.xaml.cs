/*
 * Edits a countdown length, stored in seconds, as a minutes/seconds pair with up/down buttons. The
 * constructor loads the stored value into the fields and text blocks. Each button then goes
 * through the Minutes or Seconds setter, which clamps or wraps the value, refreshes its two-digit
 * text and writes the total back through UpdateControlToProperty. That method raises a total of 0
 * to 5 seconds.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using MILATOR.Wordwall.Core.GameOptions;
using MILATOR.Wordwall.Core.ContentDatas;

namespace MILATOR.Wordwall.View.Edit.Controls.Properties
{
    /// <summary>
    /// Interaction logic for CountDownPropertyControl.xaml
    /// </summary>
    public partial class CountDownPropertyControl : PropertyControl
    {
        private int minutes = 0;
        private int seconds = 0;

        public CountdownGameOption Property { get; private set; }

        public override GameOption UntypedProperty => this.Property;

        public CountDownPropertyControl(CountdownGameOption property)
        {
            InitializeComponent();

            // The localized caption is split around its "{0}" placeholder, and the spinners sit
            // between the two halves. The 3 added to the index skips the placeholder itself, and
            // the second label is set only if text follows it.
            if (Localization.Resources.OptionCountDown.Contains("{0}"))
            {
                var content = Localization.Resources.OptionCountDown;
                var placeholderIndex = content.IndexOf("{0}");
                CountDownLabel1.Text = content.Substring(0, placeholderIndex);
                if ((placeholderIndex + 3) < content.Length)
                {
                    CountDownLabel2.Text = content.Substring(placeholderIndex + 3);
                }
            }
            else
            {
                CountDownLabel1.Text = Localization.Resources.OptionCountDown;
            }

            this.Property = property;

            this.UpdatePropertyToControl();

            // Minutes stop at 99 here, and the setter floors them at 0. Seconds move in steps of 5
            // and wrap inside the setter.
            MinutesButton.UpButton.Click += (sender, e) => { if (this.Minutes < 99) { this.Minutes++; } };
            MinutesButton.DownButton.Click += (sender, e) => { this.Minutes--; };
            SecondsButton.UpButton.Click += (sender, e) => { this.Seconds += 5; };
            SecondsButton.DownButton.Click += (sender, e) => { this.Seconds -= 5; };
        }

        public override bool IsTimeOption
        {
            get
            {
                return true;
            }
        }

        public bool IsZero
        {
            get { return this.Seconds == 0 && this.Minutes == 0; }
        }

        public int Minutes
        {
            get { return this.minutes; }
            set
            {
                this.minutes = value;
                if (this.minutes < 0) { this.minutes = 0; }
                this.MinutesText.Text = this.minutes < 10 ? "0" + this.minutes.ToString() : this.minutes.ToString();
                UpdateControlToProperty();
            }
        }

        public int Seconds
        {
            get { return this.seconds; }
            set
            {
                this.seconds = value;
                // Wraps into 0..59 without carrying into minutes: 0 - 5 gives 55, and 55 + 5 gives
                // 60, which becomes 0.
                this.seconds = (this.seconds + 60) % 60;
                this.SecondsText.Text = this.seconds < 10 ? "0" + this.seconds.ToString() : this.seconds.ToString();
                UpdateControlToProperty();
            }
        }


        protected override void UpdatePropertyToControl()
        {
            // Writes the fields directly, not through the setters, so loading does not write back
            // to Property. For example, 125 gives minutes 2 and seconds (125 + 60) % 60 = 5.
            var seconds = this.Property.Value;
            this.seconds = (seconds + 60) % 60;
            this.minutes = seconds / 60;
            this.MinutesText.Text = this.minutes < 10 ? "0" + this.minutes.ToString() : this.minutes.ToString();
            this.SecondsText.Text = this.seconds < 10 ? "0" + this.seconds.ToString() : this.seconds.ToString();
        }

        protected override void UpdateControlToProperty()
        {
            // A 00:00 total becomes 5 seconds. The Seconds setter calls this method again, which
            // stores 5, and then the outer call stores 5 + 0 * 60 = 5 as well.
            if (this.Minutes == 0 && this.Seconds == 0) { this.Seconds = 5; }
            this.Property.Value = Seconds + Minutes * 60;
        }
    }
}
