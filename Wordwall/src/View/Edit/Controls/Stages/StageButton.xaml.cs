/*
 * A radio button for one stage that holds extra display state as dependency properties, so
 * templates and bindings can read them. Setting Text or Number rebuilds TextAndNumber as the
 * number, a dot and a space, then the text. Setting IsLink or IsSkipped recomputes
 * IsHitTestVisible, so only a linked stage that is not skipped reacts to the mouse. The other
 * properties have no change callbacks and only store their values.
 */
using System.Windows;
using System.Windows.Controls;

namespace MILATOR.Wordwall.View.Edit.Controls.Stages
{
    public class StageButton : RadioButton
    {
        #region achievement property
        public static readonly DependencyProperty AchievementProperty = DependencyProperty.Register("Achievement", typeof(string), typeof(StageButton));
        public string Achievement
        {
            get { return (string)GetValue(AchievementProperty); }
            set { SetValue(AchievementProperty, value); }
        }
        #endregion achievement property

        #region is link property
        /// <summary>
        /// Shares OnHitTestChanged with IsSkipped, so a change to either flag reruns the same
        /// hit-test rule.
        /// </summary>
        public static readonly DependencyProperty IsLinkProperty = DependencyProperty.Register("IsLink", typeof(bool), typeof(StageButton), new PropertyMetadata(OnHitTestChanged));
        public bool IsLink
        {
            get { return (bool)GetValue(IsLinkProperty); }
            set { SetValue(IsLinkProperty, value); }
        }
        #endregion is link property

        #region Is furthest stage property
        public static readonly DependencyProperty IsFurthestStageProperty = DependencyProperty.Register("IsFurthestStage", typeof(bool), typeof(StageButton));
        public bool IsFurthestStage
        {
            get { return (bool)GetValue(IsFurthestStageProperty); }
            set { SetValue(IsFurthestStageProperty, value); }
        }
        #endregion

        #region Text and Number property
        public static readonly DependencyProperty TextAndNumberProperty = DependencyProperty.Register("TextAndNumber", typeof(string), typeof(StageButton));
        public string TextAndNumber
        {
            get { return (string)GetValue(TextAndNumberProperty); }
            set { SetValue(TextAndNumberProperty, value); }
        }

        /// <summary>
        /// Example: Number 3 and Text "Intro" give "3. Intro", and a null Text concatenates as
        /// empty, giving "3. ". Both properties trigger this, so setting Text first briefly yields
        /// "0. Intro" from Number's default of 0 until Number is set.
        /// </summary>
        private void OnTextOrNumberChanged()
        {
            TextAndNumber = Number.ToString() + ". " + Text;
        }

        /// <summary>
        /// Static bridge required by the metadata; the property is registered with StageButton as
        /// owner, so d is a StageButton and the cast holds.
        /// </summary>
        private static void OnTextOrNumberChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            ((StageButton)d).OnTextOrNumberChanged();
        }
        #endregion

        #region Text property
        public static readonly DependencyProperty TextProperty = DependencyProperty.Register("Text", typeof(string), typeof(StageButton), new FrameworkPropertyMetadata(OnTextOrNumberChanged));
        public string Text
        {
            get { return (string)GetValue(TextProperty); }
            set { SetValue(TextProperty, value); }
        }
        #endregion

        #region Number property
        /// <summary>
        /// The callback runs only when the value actually changes, so assigning 0, the default, to
        /// a fresh button does not build TextAndNumber; it stays null until Text or Number takes a
        /// new value.
        /// </summary>
        public static readonly DependencyProperty NumberProperty = DependencyProperty.Register("Number", typeof(int), typeof(StageButton), new FrameworkPropertyMetadata(OnTextOrNumberChanged));
        public int Number
        {
            get { return (int)GetValue(NumberProperty); }
            set { SetValue(NumberProperty, value); }
        }
        #endregion

        #region Skipped property
        public static readonly DependencyProperty IsSkippedProperty = DependencyProperty.Register("IsSkipped", typeof(bool), typeof(StageButton), new PropertyMetadata(OnHitTestChanged));
        public bool IsSkipped
        {
            get { return (bool)GetValue(IsSkippedProperty); }
            set { SetValue(IsSkippedProperty, value); }
        }

        /// <summary>
        /// IsLink true with IsSkipped false gives a clickable button, and a skipped stage or a
        /// stage that is not a link ignores hit testing, so clicks pass through it. This runs only
        /// on a change to one of the two flags, so until then IsHitTestVisible keeps its prior
        /// value.
        /// </summary>
        private void OnHitTestChanged()
        {
            IsHitTestVisible = !IsSkipped && IsLink;
        }

        private static void OnHitTestChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            ((StageButton)d).OnHitTestChanged();
        }
        #endregion

        #region is large property

        public static readonly DependencyProperty IsLargeProperty = DependencyProperty.Register("IsLarge", typeof(bool), typeof(StageButton));
        public bool IsLarge { 
            get { return (bool)GetValue(IsLargeProperty); }
            set { SetValue(IsLargeProperty, value); }
        }

        #endregion is large property

        #region connecttype property
        public static readonly DependencyProperty ConnectTypeProperty = DependencyProperty.Register("ConnectType", typeof(StageButtonConnectEnum), typeof(StageButton));

        public StageButtonConnectEnum ConnectType
        {
            get { return (StageButtonConnectEnum)GetValue(ConnectTypeProperty); }
            set { SetValue(ConnectTypeProperty, value); }
        }
        #endregion connecttype property
    }
}
