/*
 * Signals a failure while building a game; the text is kept in ErrorMessage, because neither
 * constructor passes it to the base Exception message.
 */
using System;

namespace MILATOR.Wordwall.Core.Exceptions
{
    public class WordwallGameBuildException : Exception
    {
        public WordwallGameBuildException()
        {
            ErrorMessage = null;
        }

        public WordwallGameBuildException(string errorMessage)
        {
            ErrorMessage = errorMessage;
        }

        public string ErrorMessage { get; private set; }
    }
}
