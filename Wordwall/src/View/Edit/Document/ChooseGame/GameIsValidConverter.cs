/*
 * Two one-way WPF value converters turn a WordwallGame into display values for a game list. One
 * returns an opacity and the other a message. They test the same conditions in the same order, so
 * a faded game gets a matching explanation. The conditions are: not available, not valid, or a
 * Wordpad-mode game while the Wordpad manager exists but reports unavailable.
 */
using System;
using System.Windows.Data;
using MILATOR.Wordwall.Application;
using MILATOR.Wordwall.Core.Games;
using MILATOR.Wordwall.Core.Registers;
using MILATOR.Wordwall.Localization;

namespace MILATOR.Wordwall.View.Edit.Document.ChooseGame
{
    public class GameIsValidConverter : IValueConverter
    {
        /// <summary>
        /// The opacity of a grayed (ie faded) item.
        /// </summary>
        private const double _fadedOpacity = 0.3;

        /// <summary>
        /// The opacity of a 'normal', ie un-faded, item.
        /// </summary>
        private const double _normalOpacity = 1.0;

        #region IValueConverter Members

        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // A value that is not a WordwallGame makes this cast throw, and a null value fails at
            // the first property read.
            WordwallGame game = (WordwallGame)value;
            if (
                !game.IsAvailable
                || !game.IsValid
                )
                return _fadedOpacity;

            // If it's desktop mode, but the desktop receiver or wordpad object isn't available, then gray it out too

            if (
                game.PlayerMode == PlayerModeEnum.Wordpad
                && WordwallApp.TheWordpadManager != null
                && !WordwallApp.TheWordpadManager.IsAvailable
                )
                return _fadedOpacity;

            // Full opacity is returned only when every fading check above has passed.
            return _normalOpacity;
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // Binding back from opacity to a game is not supported, so this converter suits only
            // one-way bindings.
            throw new NotImplementedException();
        }
        #endregion
    }

    public class GameValidityErrorConverter : IValueConverter
    {
        #region IValueConverter Members

        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            WordwallGame game = (WordwallGame)value;

            // Availability is tested before validity, so an unavailable game that is also invalid
            // shows the licence warning rather than its ValidityError.
            if (!game.IsAvailable)
            {
                return Resources.MessageFileLicenceWarning;
            }
            if (!game.IsValid)
            {
                return game.ValidityError;
            }

            // When TheWordpadManager is null this check is skipped, so a Wordpad game falls
            // through to its ordinary description.
            if (
                game.PlayerMode == PlayerModeEnum.Wordpad
                && WordwallApp.TheWordpadManager != null
                && !WordwallApp.TheWordpadManager.IsAvailable
                )
                return Resources.MessageWordpadReceiverMissingBody;

            return game.ReadableDescription;
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotImplementedException();
        }
        #endregion
    }
}
