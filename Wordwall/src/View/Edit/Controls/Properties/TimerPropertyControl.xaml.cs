/*
 * Edits a timer option whose stored integer selects the mode: -1 means counting up, 0 means no
 * timer, and a positive number is a countdown length in seconds. Three radio buttons pick the
 * mode, and minute/second spinners set the length. UpdateControlToProperty turns the radios and
 * fields into that integer, and UpdatePropertyToControl does the reverse. Spinner clicks resync
 * the radios, so a nonzero time selects countdown and 00:00 selects no timer.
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
    /// Interaction logic for TimerPropertyControl.xaml
    /// </summary>
    public partial class TimerPropertyControl : PropertyControl
    {
        private int minutes = 0;
        private int seconds = 0;

        public TimerGameOption Property { get; private set; }

        public override GameOption UntypedProperty => this.Property;

        public TimerPropertyControl(TimerGameOption property)
        {
            InitializeComponent();

            // Uses the same OptionCountDown caption as the countdown control, split around "{0}"
            // into the text before and after the spinners.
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
            // Preset to 05:00 so the spinners show a usable length when the stored mode is no
            // timer or count up.
            this.minutes = 5;
            this.seconds = 0;

            this.UpdatePropertyToControl();

            // Setting the radios here fires their Checked handlers. A click handled in count-up
            // mode therefore ends in countdown, or in no-timer mode if the time reached 00:00.
            MinutesButton.UpButton.Click += (sender, e) => { if (this.Minutes < 99) { this.Minutes++; CountDownRadio.IsChecked = !IsZero; NoCountRadio.IsChecked = IsZero; } };
            MinutesButton.DownButton.Click += (sender, e) => { this.Minutes--; CountDownRadio.IsChecked = !IsZero; NoCountRadio.IsChecked = IsZero; };
            SecondsButton.UpButton.Click += (sender, e) => { this.Seconds += 5; CountDownRadio.IsChecked = !IsZero; NoCountRadio.IsChecked = IsZero; };
            SecondsButton.DownButton.Click += (sender, e) => { this.Seconds -= 5; CountDownRadio.IsChecked = !IsZero; NoCountRadio.IsChecked = IsZero; };

            NoCountRadio.Checked += (sender, e) => { UpdateControlToProperty(); };
            CountUpRadio.Checked += (sender, e) => { UpdateControlToProperty(); };
            // Choosing countdown while the time is 00:00 resets the option to 300 seconds, shown
            // as 05:00.
            CountDownRadio.Checked += (sender, e) => 
                { 
                    UpdateControlToProperty();
                    if (IsZero)
                    {
                        SetToDefault();
                    }
                };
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

        /// <summary>
        /// 300 seconds loads as 300 % 60 = 0 seconds and 300 / 60 = 5 minutes.
        /// </summary>
        private void SetToDefault()
        {
            this.Property.Value = 300;
            this.UpdatePropertyToControl();
        }

        public int Seconds 
        {
            get { return this.seconds; }
            set
            {
                this.seconds = value;
                this.seconds = (this.seconds + 60) % 60;
                this.SecondsText.Text = this.seconds < 10 ? "0" + this.seconds.ToString() : this.seconds.ToString();
                UpdateControlToProperty();
            }
        }


        protected override void UpdatePropertyToControl()
        {
            // The value is read into a local first, because each setter below writes the option
            // back. After Seconds is set, the option briefly holds the new seconds with the old
            // minutes.
            var seconds = this.Property.Value;
            if (seconds > 0)
            {
                this.CountDownRadio.IsChecked = true;
                this.Seconds = seconds % 60;
                this.Minutes = seconds / 60;
            }
            else if (seconds == 0)
            {
                this.NoCountRadio.IsChecked = true;
                // Assigning the fields their current values refreshes the text. The radio is set
                // first, so the write-back from the setters keeps 0 rather than a time.
                this.Seconds = this.Seconds;
                this.Minutes = this.Minutes;
            }
            else
            {
                this.CountUpRadio.IsChecked = true;
                this.Seconds = this.Seconds;
                this.Minutes = this.Minutes;
            }

        }

        protected override void UpdateControlToProperty()
        {
            // Count up is checked before no timer, and both return before the time fields are
            // read.
            if (this.CountUpRadio.IsChecked == true)
            {
                this.Property.Value = -1;
                return;
            }
            if (this.NoCountRadio.IsChecked == true)
            {
                this.Property.Value = 0;
                return;
            }

            this.Property.Value = Seconds + Minutes * 60;
        }
    }
}
