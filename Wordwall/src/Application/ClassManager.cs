using System;
using System.Collections.Specialized;
using MILATOR.Response.Core;
using MILATOR.Webgames.Shared;
using MILATOR.Wordwall.Application.Documents;
using MILATOR.Wordwall.Core.Registers;
using MILATOR.Wordwall.Localization;

namespace MILATOR.Wordwall.Application
{
    /// <summary>
    /// The class: the one register of players (Wordpad handsets, web game and web feed players) and
    /// names that every game and setup page shares. Picking a name from the class list is possible
    /// once the list holds a name, and is then the default way in.
    /// </summary>
    public static class ClassManager
    {
        private static bool isPickNameAvailable;

        static ClassManager()
        {
            Register = new Register();
            Register.Identities.CollectionChanged += delegate(object sender, NotifyCollectionChangedEventArgs e)
            {
                UpdatePickName();
            };
        }

        public static Register Register { get; private set; }

        /// <summary>
        /// Raised when IsPickNameAvailable changes.
        /// </summary>
        public static event EventHandler PickNameAvailabilityChanged;

        /// <summary>
        /// Raised when IsPickNameDefault changes.
        /// </summary>
        public static event EventHandler PickNameDefaultChanged;

        /// <summary>
        /// Whether players can pick their name from the class list: it holds at least one name.
        /// </summary>
        public static bool IsPickNameAvailable
        {
            get { return isPickNameAvailable; }
        }

        /// <summary>
        /// Whether picking a name is the default log-in method: whenever the class list holds a name.
        /// </summary>
        public static bool IsPickNameDefault
        {
            get { return isPickNameAvailable; }
        }

        /// <summary>
        /// The log-in method chosen, shown on the Wordpad stage button.
        /// </summary>
        public static string Achievement
        {
            get
            {
                switch (Register.NameEntryMode)
                {
                    case NameModeEnum.Text:
                        return Resources.WordpadNameModeTextTitle;
                    case NameModeEnum.Pick:
                        return Resources.WordpadNameModePickTitle;
                    default:
                        return Resources.WordpadNameModeAnonTitle;
                }
            }
        }

        /// <summary>
        /// Makes the register hand out the players of the current game's kind (Wordpad, web game or web feed).
        /// </summary>
        public static void SetPlayerModeFromGame()
        {
            if (DocumentManager.TheDocument != null && DocumentManager.TheDocument.TheGame != null)
            {
                Register.PlayerMode = DocumentManager.TheDocument.TheGame.PlayerMode;
            }
            UpdatePickName();
        }

        private static void UpdatePickName()
        {
            bool isAvailable = false;
            foreach (PlayerIdentity identity in Register.Identities)
            {
                if (!string.IsNullOrWhiteSpace(identity.Forename) || !string.IsNullOrWhiteSpace(identity.Surname))
                {
                    isAvailable = true;
                    break;
                }
            }

            if (isAvailable != isPickNameAvailable)
            {
                isPickNameAvailable = isAvailable;
                if (PickNameAvailabilityChanged != null)
                {
                    PickNameAvailabilityChanged(null, EventArgs.Empty);
                }
                if (PickNameDefaultChanged != null)
                {
                    PickNameDefaultChanged(null, EventArgs.Empty);
                }
            }
        }
    }
}
